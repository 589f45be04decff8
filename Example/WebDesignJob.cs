using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using JallaRel.Common.Design;
using JallaRel.Oracle;
using JallaRel.Oracle.Web;

namespace JallaRel.Example
{
    /// <summary>
    /// Plays the web forms designer: a page on the design surface with an OracleDataSource and a
    /// SqlDataSource, the data source's editor run from its verb and its command text edited as the
    /// property grid edits it.
    /// </summary>
    public static class WebDesignJob
    {
        public const string Query = "SELECT ENAME, SAL FROM EMP WHERE DEPTNO = :deptno AND SAL > :min_sal";

        /// <summary>The page's root designer, as the web forms designer gives one; it shows no view here.</summary>
        sealed class PageDesigner : ComponentDesigner, IRootDesigner
        {
            public ViewTechnology[] SupportedTechnologies
            {
                get { return new ViewTechnology[] { ViewTechnology.Default }; }
            }

            public object GetView(ViewTechnology technology)
            {
                return null;
            }
        }

        static WebDesignJob()
        {
            TypeDescriptor.AddAttributes(typeof(Page), new DesignerAttribute(typeof(PageDesigner), typeof(IRootDesigner)));
        }

        /// <summary>
        /// A page on the design surface with OracleDataSource1 on the connection string and
        /// SqlDataSource1. This runtime's web designers (SqlDataSource's among them) cannot be
        /// constructed, so the page designs the SqlDataSource with a plain component designer.
        /// </summary>
        public static FormsDesigner Open(string connectionString)
        {
            FormsDesigner designer = new FormsDesigner(typeof(Page));
            designer.Add<OracleDataSource>("OracleDataSource1").ConnectionString = connectionString;
            SqlDataSource sql = new SqlDataSource("JallaRel.Oracle", connectionString, "SELECT ENAME FROM EMP");
            TypeDescriptor.AddAttributes(sql, new DesignerAttribute(typeof(ComponentDesigner)));
            designer.Host.Container.Add(sql, "SqlDataSource1");
            return designer;
        }

        /// <summary>Runs "Configure Data Source...": the query typed, its parameters derived and given values, OK. Returns the editor's title.</summary>
        public static string Configure(FormsDesigner designer, IComponent dataSource, string query, params object[] values)
        {
            string title = null;
            designer.RunVerb(dataSource, "Configure Data Source...", form =>
            {
                title = form.Text;
                CommandDesignJob.Find(form, "edCommandText").Text = query;
                ((Button)CommandDesignJob.Find(form, "btDerive")).PerformClick();
                IDbCommand select = ((DataAdapterEditorForm)form).DataAdapter.SelectCommand;
                for (int i = 0; i < values.Length; i++)
                    ((IDataParameter)select.Parameters[i]).Value = values[i];
                ((Button)CommandDesignJob.Find(form, "btOK")).PerformClick();
            });
            return title;
        }

        /// <summary>
        /// Edits the data source's SelectCommand through its editor: the text typed, the parameters
        /// given values, OK. Returns the editor's title and the tab it opened on.
        /// </summary>
        public static string EditSelectCommand(FormsDesigner designer, IComponent dataSource, string query, params object[] values)
        {
            string opened = null;
            designer.EditProperty(dataSource, "SelectCommand", form =>
            {
                opened = form.Text + " on " + ((TabControl)CommandDesignJob.Find(form, "tabControl")).SelectedTab.Text;
                CommandDesignJob.Find(form, "edCommandText").Text = query;
                IDbCommand command = ((CommandEditorForm)form).Command;
                for (int i = 0; i < values.Length; i++)
                    ((IDataParameter)command.Parameters[i]).Value = values[i];
                ((Button)CommandDesignJob.Find(form, "btOK")).PerformClick();
            });
            return opened;
        }

        /// <summary>The data source's select command, its type, its parameters (name=default) and, where the designer keeps them, the design-time values.</summary>
        public static string Describe(SqlDataSource dataSource)
        {
            string parameters = "";
            foreach (Parameter parameter in dataSource.SelectParameters)
                parameters += " " + parameter.Name + "=" + parameter.DefaultValue + " (" + parameter.DbType + ")";
            string values = "";
            DesignTimeParameterService service = (DesignTimeParameterService)((IDictionaryService)dataSource.Site).GetValue(typeof(DesignTimeParameterService));
            if (service != null)
            {
                List<string> names = new List<string>();
                foreach (string name in service.Names)
                    names.Add(name);
                names.Sort();
                foreach (string name in names)
                    values += " " + name + "=" + service[name];
            }
            return dataSource.SelectCommandType + ": " + dataSource.SelectCommand + "; parameters:" + parameters +
                (service == null ? "" : "; design-time values:" + values);
        }

        /// <summary>The host's change notifications, as "component.member" ("component" alone: the whole component changed).</summary>
        public static List<string> WatchChanges(FormsDesigner designer)
        {
            List<string> changes = new List<string>();
            ((IComponentChangeService)designer.Host.GetService(typeof(IComponentChangeService))).ComponentChanged += (sender, e) =>
                changes.Add(((IComponent)e.Component).Site.Name + (e.Member == null ? "" : "." + e.Member.Name));
            return changes;
        }

        [Job("designer web")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection connection = new OracleConnection(connectionString))
            {
                connection.Open();
                ReportJob.CreateTables(connection);
            }
            using (FormsDesigner designer = Open(connectionString))
            {
                OracleDataSource oracle = (OracleDataSource)designer.Host.Container.Components["OracleDataSource1"];
                SqlDataSource sql = (SqlDataSource)designer.Host.Container.Components["SqlDataSource1"];
                List<string> changes = WatchChanges(designer);
                output.WriteLine("Page with OracleDataSource1 (designer " + designer.DesignerOf(oracle).GetType().Name +
                    ") and SqlDataSource1 (designer " + designer.DesignerOf(sql).GetType().Name + ")");
                foreach (IComponent dataSource in new IComponent[] { oracle, sql })
                {
                    UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties(dataSource)["SelectCommand"].GetEditor(typeof(UITypeEditor));
                    output.WriteLine("  " + dataSource.Site.Name + ".SelectCommand edited by " + (editor == null ? "(no editor)" : editor.GetType().Name));
                }

                output.WriteLine("Configure Data Source... on OracleDataSource1:");
                output.WriteLine("  opens \"" + Configure(designer, oracle, Query, 10, 3000) + "\"; typed " + Query +
                    ", Derive Parameters, values 10 and 3000, OK");
                output.WriteLine("  OracleDataSource1 holds " + Describe(oracle));
                output.WriteLine("  changes raised: " + string.Join(", ", changes));
                changes.Clear();

                output.WriteLine("SelectCommand through its editor:");
                output.WriteLine("  opens \"" + EditSelectCommand(designer, oracle, Query + " ORDER BY ENAME", 10, 2000) +
                    "\"; ORDER BY ENAME typed, min_sal 2000, OK");
                output.WriteLine("  OracleDataSource1 holds " + Describe(oracle));
                output.WriteLine("  changes raised: " + string.Join(", ", changes));
                output.WriteLine("SqlDataSource1 holds " + Describe(sql));
                output.WriteLine("OracleDataSource1 at run time:");
                foreach (DataRowView row in oracle.Select(DataSourceSelectArguments.Empty))
                    output.WriteLine("  " + row["ENAME"] + " " + row["SAL"]);
            }
        }
    }
}
