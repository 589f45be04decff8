/*
 * Places the provider's loader, alerter, script, package, data table, command builder and monitor
 * components on one FormsDesigner and works their verbs and property editors. It also drives the
 * DataSet wizard's adapter step and the Oracle helper service, writing every observation to the
 * given writer. Run creates the database objects over a separate connection, then adds one
 * designer connection, oracleConnection1, which every step shares. Package leaves that connection
 * closed, and Wizard opens it for its schema calls and closes it again, so the order of the steps
 * decides the connection state each one starts with. Dialog work happens in callbacks that set
 * controls by name, with Click, DropDown and RunVerbAnsweringYes as the common moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaRel.Common.Design.DataSetWizard;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;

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
            // The packages and cursor routines are not created with DDL. Their rows go straight
            // into ALL_OBJECTS and SYS.ALL_ARGUMENTS, so they exist only as dictionary entries for
            // the listing and describing calls to find. A row with POSITION 0 and no argument name
            // stands for a function's return value, so EMP_CURSOR and OPEN_EMPS are functions,
            // while GET_EMPS and LIST_EMPS are procedures with an OUT cursor.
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
            // After the designer creates the component, the component's designer is cast to
            // IComponentInitializer and told to initialize it as new, with null default values; a
            // designer without that interface makes the cast throw.
            T component = designer.Add<T>(name);
            ((IComponentInitializer)designer.DesignerOf(component)).InitializeNewComponent(null);
            return component;
        }

        /// <summary>Runs the verb, a message box it opens answered Yes; returns the message, if any.</summary>
        public static string RunVerbAnsweringYes(FormsDesigner designer, IComponent component, string verb)
        {
            string message = null;
            // message stays null when the verb opens no dialog. Newlines become spaces so the text
            // fits one output line, and setting DialogResult to Yes closes the modal box with that
            // answer.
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
            // The drop-down control must be a ListBox. Items are copied before any selection, so
            // the returned list is what the editor offered; a null item leaves the selection
            // untouched.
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

        /// <summary>Clicks the named button of an open form, bringing its tab to the front first.</summary>
        public static void Click(Control form, string button)
        {
            Button control = (Button)form.Controls.Find(button, true)[0];
            // Button.PerformClick raises Click only when the button can be selected, and a button
            // on a tab page that is not in front is hidden, so its page is brought forward first;
            // only the button's direct parent is checked.
            TabPage page = control.Parent as TabPage;
            if (page != null)
                ((TabControl)page.Parent).SelectedTab = page;
            control.PerformClick();
        }

        static void Print(TextWriter output, string title, IEnumerable<string> lines)
        {
            output.WriteLine(title);
            foreach (string line in lines)
                output.WriteLine("  " + line);
        }

        static IEnumerable<string> Lines(string text)
        {
            // TrimEnd drops the trailing line break, so the split yields no empty last line; blank
            // lines inside the text stay as empty strings.
            return text.TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        static string VerbList(FormsDesigner designer, IComponent component)
        {
            List<string> verbs = new List<string>();
            foreach (DesignerVerb verb in designer.DesignerOf(component).Verbs)
                verbs.Add(verb.Text);
            // Gives "site name (designer type name): verbs a, b", or "no verbs" when the designer
            // offers none.
            return component.Site.Name + " (" + designer.DesignerOf(component).GetType().Name + "): " +
                (verbs.Count == 0 ? "no verbs" : "verbs " + string.Join(", ", verbs));
        }

        static void Loader(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OracleLoader loader = Add<OracleLoader>(designer, "oracleLoader1");
            loader.Connection = connection;
            output.WriteLine(VerbList(designer, loader));
            Print(output, "TableName drop-down:", DropDown(designer, loader, "TableName", "EMP"));
            // The connection state is printed after the drop-down to show whether listing tables
            // left the connection open.
            output.WriteLine("  picked " + loader.TableName + ", connection " + connection.State);
            // The same verb runs three times: on an empty column list, again with columns present
            // and answered Yes, and after Connection is cleared; ?? turns a run that asked nothing
            // into "no question".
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
            // Only IComponent items whose site name equals the given name are selected; with no
            // match, the combo box keeps its current selection when OK is clicked.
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
            // The script gets no connection in code; Connection here is whatever the Edit Script
            // dialog selected, oracleConnection1.
            output.WriteLine("  script: " + script.ScriptText + " on " + script.Connection.Name);
            designer.EditProperty(script, "ScriptText", form => EditScript(form, "DELETE FROM EMP WHERE EMPNO = 7782;", "oracleConnection1"));
            output.WriteLine("ScriptText editor: " + script.ScriptText);
        }

        static void Package(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OraclePackage package = Add<OraclePackage>(designer, "oraclePackage1");
            package.Connection = connection;
            // Closed before the first drop-down, so the printed state shows what listing packages
            // does to a closed connection. The second listing starts open, and the connection is
            // closed again before the next step.
            connection.Close();
            Print(output, "PackageName drop-down (connection closed):", DropDown(designer, package, "PackageName", "SCOTT.EMP_PKG"));
            output.WriteLine("  picked " + package.PackageName + ", connection " + connection.State);
            connection.Open();
            DropDown(designer, package, "PackageName", null);
            output.WriteLine("  listed again with the connection open: connection " + connection.State);
            connection.Close();
        }

        static void PrintTable(TextWriter output, string title, DataTable table)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in table.Rows)
                rows.Add(string.Join(" | ", Array.ConvertAll(row.ItemArray, Convert.ToString)));
            Print(output, title, rows);
        }

        static IEnumerable<string> Commands(IDbDataAdapter adapter)
        {
            // Prints in select, insert, update, delete order; a missing command shows as "(none)",
            // and a command with parameters gets its count appended.
            foreach (IDbCommand command in new[] { adapter.SelectCommand, adapter.InsertCommand, adapter.UpdateCommand, adapter.DeleteCommand })
                yield return command == null ? "(none)" : command.CommandText + (command.Parameters.Count == 0 ? "" : "  [" + command.Parameters.Count + " parameters]");
        }

        static void Table(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OracleDataTable table = Add<OracleDataTable>(designer, "oracleDataTable1");
            table.TableName = "EMP";
            table.Connection = connection;
            table.SelectCommand.CommandText = "SELECT * FROM EMP";
            output.WriteLine(VerbList(designer, table));
            designer.RunVerb(table, "Table Editor...", form =>
            {
                output.WriteLine("  " + form.Text);
                Click(form, "btGenerate");
                // Each pair of line breaks becomes one before splitting, so single blank lines
                // between generated statements drop out of the output.
                Print(output, "  generated:", Lines(form.Controls.Find("edGenerated", true)[0].Text.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine)));
                Click(form, "btOK");
            });
            // An adapter is built only to pass the table's four commands to Commands, which prints
            // them in a fixed order.
            OracleDataAdapter saved = new OracleDataAdapter(table.SelectCommand);
            saved.InsertCommand = table.InsertCommand;
            saved.UpdateCommand = table.UpdateCommand;
            saved.DeleteCommand = table.DeleteCommand;
            Print(output, "  the table's commands after OK:", Commands(saved));
        }

        /// <summary>
        /// Plays the DataSet wizard at its adapter step: the helper's adapter form for EMP, with a
        /// select text typed in, its parameters derived, a preview, the update commands generated.
        /// </summary>
        public static DataSetWizard RunAdapterStep(OracleDswHelperService service, FormsDesigner designer, OracleConnection connection, TextWriter output)
        {
            // The wizard gets the service and the designer's host, with null as its last argument.
            // Its data set comes from the service and is given the shared connection before the
            // editor form opens.
            DataSetWizard wizard = new DataSetWizard(service, designer.Host, null);
            OracleDataSet data = (OracleDataSet)service.CreateDataSet();
            data.Connection = connection;
            wizard.DataSet = data;
            // ShowDialog blocks, so it runs inside CloseWhenOpen and the callback works the open
            // form; using disposes the form once the dialog returns.
            using (Form form = service.CreateDataAdapterEditorForm(wizard, "EMP", false))
                Dialogs.CloseWhenOpen(() => form.ShowDialog(), open =>
                {
                    output.WriteLine("  " + open.Text);
                    open.Controls.Find("edCommandText", true)[0].Text = "SELECT * FROM EMP WHERE DEPTNO = :deptno";
                    Click(open, "btDerive");
                    ListBox parameters = (ListBox)open.Controls.Find("lbParameters", true)[0];
                    // Items[0] is the parameter derived from :deptno; the value 10 matches
                    // department 10, where both inserted employees are.
                    output.WriteLine("  derived parameters: " + parameters.Items[0]);
                    ((IDataParameter)parameters.Items[0]).Value = 10;
                    // The preview opens a further dialog, so its click is wrapped in a
                    // CloseWhenOpen of its own, and that callback counts the grid's rows.
                    Dialogs.CloseWhenOpen(() => Click(open, "btPreview"), preview =>
                        output.WriteLine("  " + preview.Text + ": " + ((DataGridView)preview.Controls.Find("dataGrid", true)[0]).Rows.Count + " rows"));
                    Click(open, "btGenerate");
                    Click(open, "btOK");
                });
            return wizard;
        }

        static void Wizard(TextWriter output, FormsDesigner designer, OracleConnection connection)
        {
            OracleDswHelperService service = new OracleDswHelperService();
            output.WriteLine("DataSet wizard, adapter step (" + service + "):");
            DataSetWizard wizard = RunAdapterStep(service, designer, connection, output);
            List<string> made = new List<string>();
            foreach (IComponent component in wizard.Container.Components)
                made.Add(component.Site.Name + ": " + ((IDbCommand)component).CommandText);
            Print(output, "  commands made in the wizard's container:", made);

            // Opened here for the schema, parse and derive calls below, after the adapter step has
            // run, and closed at the end of this method.
            connection.Open();
            string[] scott = { "SCOTT" };
            PrintTable(output, "GetSchema Procedures:", service.GetSchema(connection, "Procedures", scott));
            PrintTable(output, "GetSchema Functions:", service.GetSchema(connection, "Functions", scott));
            PrintTable(output, "GetSchema IndexColumns (SCOTT, EMP, %):", service.GetSchema(connection, "IndexColumns", new[] { "SCOTT", "EMP", "%" }));
            PrintTable(output, "GetSchema ForeignKeyColumns (SCOTT, EMP):", service.GetSchema(connection, "ForeignKeyColumns", new[] { "SCOTT", "EMP" }));
            PrintTable(output, "ExpandConnectionNode:", service.ExpandConnectionNode(connection, false));
            string database, name;
            // One call passes a quoted, mixed-case table name with a different default owner, the
            // other a bare name with SCOTT as the default, so the output shows how each name is
            // split and cased.
            service.ParseName("scott.\"Bonus List\"", "OTHER", out database, out name);
            output.WriteLine("ParseName scott.\"Bonus List\": " + database + " / " + name);
            service.ParseName("emp", "SCOTT", out database, out name);
            output.WriteLine("ParseName emp (default SCOTT): " + database + " / " + name);
            output.WriteLine("IsDbCurrent scott: " + service.IsDbCurrent(connection, "scott") + ", OTHER: " + service.IsDbCurrent(connection, "OTHER"));
            output.WriteLine("QuoteName SCOTT.Bonus List: " + service.QuoteName("SCOTT.Bonus List"));
            // The second string is the same connection string, upper-cased and with its password
            // replaced, so the result shows whether the comparison looks past case and password.
            output.WriteLine("CompareConnectionStrings with another password and case: " +
                service.CompareConnectionStrings(connection.ConnectionString, connection.ConnectionString.ToUpperInvariant().Replace("TIGER", "lion")));
            output.WriteLine("RemovePassword: " + service.RemovePassword(connection.ConnectionString));

            OracleDataAdapter adapter = new OracleDataAdapter("SELECT * FROM DEPT", connection);
            adapter.DeleteCommand = new OracleCommand("DELETE FROM DEPT WHERE DEPTNO = :DEPTNO", connection);
            // The adapter already has a delete command, so the printed list shows whether
            // generation keeps it or replaces it.
            service.GenerateUpdateCommands(adapter, JallaRel.Common.RefreshRowMode.None);
            Print(output, "GenerateUpdateCommands (a delete command already set):", Commands(adapter));

            OracleCommand procedure = new OracleCommand("GET_EMPS", connection);
            procedure.CommandType = CommandType.StoredProcedure;
            service.DeriveParameters(procedure);
            output.WriteLine("DeriveParameters GET_EMPS: " + procedure.Parameters[0].ParameterName + " " + procedure.Parameters[0].Direction);
            // NO_SUCH_PROC has no dictionary rows, so the derive call can throw; the message is
            // printed and the job carries on.
            try
            {
                service.DeriveParameters(new OracleCommand("NO_SUCH_PROC", connection) { CommandType = CommandType.StoredProcedure });
            }
            catch (Exception e)
            {
                output.WriteLine("DeriveParameters NO_SUCH_PROC: " + e.Message);
            }
            OracleCommand direct = new OracleCommand("EMP", connection) { CommandType = CommandType.TableDirect };
            service.ConvertSelectCommand(direct);
            output.WriteLine("ConvertSelectCommand EMP (TableDirect): " + direct.CommandType + " " + direct.CommandText);
            // Only the type names of the created objects are printed, one per factory call, in the
            // order listed.
            output.WriteLine("Create*: " + string.Join(", ", new object[] { service.CreateConnection(), service.CreateCommand("", connection), service.CreateDataAdapter(null),
                service.CreateCommandBuilder(adapter), service.CreateDataSet(), service.CreateDataTable(), service.CreateConnectionEditorForm() }.Select(o => o.GetType().Name)));
            // Going by the messages given, 3113 is a lost connection and 942 a missing table, so
            // the pair shows which of them the service counts as fatal.
            output.WriteLine("IsFatalException ORA-03113: " + service.IsFatalException(new OracleException(3113, "end-of-file on communication channel")) +
                ", ORA-00942: " + service.IsFatalException(new OracleException(942, "table or view does not exist")));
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
                // One designer connection serves every step, and the steps run in this order
                // because each one leaves the connection and the form's components as the next one
                // finds them.
                OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
                connection.ConnectionString = connectionString;
                Loader(output, designer, connection);
                Alerter(output, designer, connection);
                Script(output, designer);
                Package(output, designer, connection);
                Table(output, designer, connection);
                Wizard(output, designer, connection);
                OracleCommandBuilder builder = Add<OracleCommandBuilder>(designer, "oracleCommandBuilder1");
                output.WriteLine(VerbList(designer, builder) + "; a new builder's ConflictOption: " + builder.ConflictOption);
                // The monitor is added without the Add helper, so its designer never gets
                // InitializeNewComponent; only its verb list is printed.
                output.WriteLine(VerbList(designer, designer.Add<OracleMonitor>("oracleMonitor1")));
            }
        }
    }
}
