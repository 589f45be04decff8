using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using JallaRel.Oracle;
using Microsoft.CSharp;

namespace JallaRel.Example
{
    /// <summary>
    /// Plays the forms designer for the provider's other components (loader, alerter, script, data
    /// table, package, command builder, monitor) and the DataSet wizard that uses the DataSet
    /// wizard helper service.
    /// </summary>
    public static class ComponentsDesignJob
    {
        /// <summary>
        /// What the components work on: DEPT and EMP (a foreign key to DEPT, an index), a table whose
        /// name needs quotes, two packages (one INVALID) and procedures and functions returning
        /// cursors, standalone and packaged, in the dictionary.
        /// </summary>
        public static void CreateObjects(OracleConnection connection)
        {
            Program.Execute(connection,
                "CREATE TABLE DEPT (DEPTNO NUMBER(2) PRIMARY KEY, DNAME VARCHAR2(14))",
                "CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10) NOT NULL, DEPTNO NUMBER(2) REFERENCES DEPT (DEPTNO))",
                "CREATE INDEX EMP_ENAME ON EMP (ENAME)",
                "CREATE TABLE \"Bonus List\" (\"Name\" VARCHAR2(10))",
                "INSERT INTO DEPT VALUES (10, 'ACCOUNTING')",
                "INSERT INTO EMP VALUES (7782, 'CLARK', 10)",
                "INSERT INTO EMP VALUES (7839, 'KING', 10)",
                "INSERT INTO ALL_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE, STATUS) VALUES ('SCOTT', 'EMP_PKG', 'PACKAGE', 'VALID')",
                "INSERT INTO ALL_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE, STATUS) VALUES ('SCOTT', 'OLD_PKG', 'PACKAGE', 'INVALID')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'GET_EMPS', 'CUR', 1, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_CURSOR', NULL, 0, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, PACKAGE_NAME, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_PKG', 'LIST_EMPS', 'CUR', 1, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, PACKAGE_NAME, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_PKG', 'OPEN_EMPS', NULL, 0, 1, 'REF CURSOR', 'OUT')");
        }

        /// <summary>Puts a component on the form as the toolbox does: made on the form, then its designer initializes it as new.</summary>
        public static T Add<T>(FormsDesigner designer, string name) where T : IComponent
        {
            T component = designer.Add<T>(name);
            ((IComponentInitializer)designer.DesignerOf(component)).InitializeNewComponent(null);
            return component;
        }

        /// <summary>Runs the verb, a message box it opens answered Yes; returns the message, if any.</summary>
        public static string RunVerbAnsweringYes(FormsDesigner designer, IComponent component, string verb)
        {
            string message = null;
            designer.RunVerb(component, verb, box =>
            {
                message = FormsDesigner.MessageOf(box).Replace("\n", " ");
                box.DialogResult = DialogResult.Yes;
            });
            return message;
        }

        /// <summary>Opens a drop-down property editor and picks the item (none: picks nothing); returns the items listed.</summary>
        public static List<string> DropDown(FormsDesigner designer, IComponent component, string property, string item)
        {
            List<string> items = new List<string>();
            designer.EditProperty(component, property, control =>
            {
                ListBox list = (ListBox)control;
                foreach (object each in list.Items)
                    items.Add(each.ToString());
                if (item != null)
                    list.SelectedItem = item;
            });
            return items;
        }

        /// <summary>Clicks the named button of an open form.</summary>
        public static void Click(Control form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        static void Print(TextWriter output, string title, IEnumerable<string> lines)
        {
            output.WriteLine(title);
            foreach (string line in lines)
                output.WriteLine("  " + line);
        }

        static IEnumerable<string> Lines(string text)
        {
            return text.TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        static string VerbList(FormsDesigner designer, IComponent component)
        {
            List<string> verbs = new List<string>();
            foreach (DesignerVerb verb in designer.DesignerOf(component).Verbs)
                verbs.Add(verb.Text);
            return component.Site.Name + " (" + designer.DesignerOf(component).GetType().Name + "): " +
                (verbs.Count == 0 ? "no verbs" : "verbs " + string.Join(", ", verbs));
        }

        static void Loader(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OracleLoader loader = Add<OracleLoader>(designer, "oracleLoader1");
            loader.Connection = connection;
            output.WriteLine(VerbList(designer, loader));
            Print(output, "TableName drop-down:", DropDown(designer, loader, "TableName", "EMP"));
            output.WriteLine("  picked " + loader.TableName + ", connection " + connection.State);
            output.WriteLine("Create Columns (no columns yet): " + (RunVerbAnsweringYes(designer, loader, "Create Columns") ?? "no question"));
            foreach (OracleLoaderColumn column in loader.Columns)
                output.WriteLine("  " + column.Name + " " + column.OracleDbType + " " + column.Size);
            output.WriteLine("Create Columns again: " + RunVerbAnsweringYes(designer, loader, "Create Columns") + " Yes: " + loader.Columns.Count + " columns");
            Print(output, "oracleLoader1 serialized:", Lines(designer.Serialize(loader)));
            loader.Connection = null;
            output.WriteLine("Create Columns without a connection: " + RunVerbAnsweringYes(designer, loader, "Create Columns"));
        }

        static void Alerter(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OracleAlerter alerter = Add<OracleAlerter>(designer, "oracleAlerter1");
            alerter.Connection = connection;
            output.WriteLine(VerbList(designer, alerter));
            Print(output, "oracleAlerter1 serialized:", Lines(designer.Serialize(alerter)));
        }

        /// <summary>Types the script and picks the connection in the open script editor, then clicks OK.</summary>
        public static void EditScript(Control form, string text, string connection)
        {
            form.Controls.Find("edScript", true)[0].Text = text;
            ComboBox connections = (ComboBox)form.Controls.Find("cbConnection", true)[0];
            foreach (object item in connections.Items)
                if (item is IComponent && ((IComponent)item).Site.Name == connection)
                    connections.SelectedItem = item;
            Click(form, "btOK");
        }

        static void Script(TextWriter output, FormsDesigner designer)
        {
            OracleScript script = Add<OracleScript>(designer, "oracleScript1");
            output.WriteLine(VerbList(designer, script));
            designer.RunVerb(script, "Edit Script...", form =>
            {
                output.WriteLine("  " + form.Text + ": connections " + ((ComboBox)form.Controls.Find("cbConnection", true)[0]).Items.Count);
                EditScript(form, "UPDATE EMP SET ENAME = 'KING' WHERE EMPNO = 7839;", "oracleConnection1");
            });
            output.WriteLine("  script: " + script.ScriptText + " on " + script.Connection.Name);
            designer.EditProperty(script, "ScriptText", form => EditScript(form, "DELETE FROM EMP WHERE EMPNO = 7782;", "oracleConnection1"));
            output.WriteLine("ScriptText editor: " + script.ScriptText);
        }

        static void Package(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OraclePackage package = Add<OraclePackage>(designer, "oraclePackage1");
            package.Connection = connection;
            connection.Close();
            Print(output, "PackageName drop-down (connection closed):", DropDown(designer, package, "PackageName", "SCOTT.EMP_PKG"));
            output.WriteLine("  picked " + package.PackageName + ", connection " + connection.State);
            connection.Open();
            DropDown(designer, package, "PackageName", null);
            output.WriteLine("  listed again with the connection open: connection " + connection.State);
            connection.Close();
        }

        [Job("designer components")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection setup = new OracleConnection(connectionString))
            {
                setup.Open();
                CreateObjects(setup);
            }
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
                connection.ConnectionString = connectionString;
                Loader(output, designer, connection);
                Alerter(output, designer, connection);
                Script(output, designer);
                Package(output, designer, connection);
                OracleCommandBuilder builder = Add<OracleCommandBuilder>(designer, "oracleCommandBuilder1");
                output.WriteLine(VerbList(designer, builder) + "; a new builder's ConflictOption: " + builder.ConflictOption);
                output.WriteLine(VerbList(designer, designer.Add<OracleMonitor>("oracleMonitor1")));
            }
        }
    }
}
