/*
 * Drives the forms designer for an Oracle command component against a freshly created database
 * holding an EMP table and a RAISE_SALARY procedure, and writes each observation to the given
 * writer. Run builds the schema over a separate setup connection, then places connection, command,
 * data set and adapter components on a FormsDesigner. It works each verb and property editor
 * through callbacks that receive the opened dialog and fill its controls by name. The steps share
 * the command objects, so later steps see whatever earlier dialogs left in CommandText and
 * Parameters.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Windows.Forms;
using JallaRel.Common.Design;
using JallaRel.Oracle;

namespace JallaRel.Example
{
    /// <summary>Plays the forms designer and its user for an OracleCommand on a form.</summary>
    public static class CommandDesignJob
    {
        /// <summary>SCOTT's EMP table with two rows, and the procedure RAISE_SALARY, whose arguments the dictionary lists.</summary>
        public static void CreateSchema(OracleConnection connection)
        {
            // Statements run in the order given, so EMP exists before the procedure that updates
            // it. RAISE_SALARY multiplies SAL by (1 + PERCENT / 100) and returns the result
            // through NEW_SAL: PERCENT 10 for employee 7369 turns 800 into 880.
            Program.Execute(connection,
                "CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10), SAL NUMBER(7,2))",
                "INSERT INTO EMP VALUES (7369, 'SMITH', 800)",
                "INSERT INTO EMP VALUES (7499, 'ALLEN', 1600)",
                "CREATE PROCEDURE RAISE_SALARY (EMP_NO IN NUMBER, PERCENT IN NUMBER, NEW_SAL OUT NUMBER) IS BEGIN " +
                    "UPDATE EMP SET SAL = SAL * (1 + PERCENT / 100) WHERE EMPNO = EMP_NO RETURNING SAL INTO NEW_SAL; END;");
        }

        public static Control Find(Control form, string name)
        {
            // Searches all nested controls and takes the first match; a name with no match throws
            // IndexOutOfRangeException instead of returning null.
            return form.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks the button; if that opens a dialog, whileOpen plays the user there.</summary>
        public static void Click(Control form, string button, Action<Form> whileOpen)
        {
            // With no callback the click happens directly; otherwise the click is handed to
            // Dialogs.CloseWhenOpen together with whileOpen, which gets the dialog the click
            // opens.
            if (whileOpen == null)
                ((Button)Find(form, button)).PerformClick();
            else
                Dialogs.CloseWhenOpen(() => ((Button)Find(form, button)).PerformClick(), whileOpen);
        }

        public static string Describe(IDataParameterCollection parameters)
        {
            string text = "";
            // Each parameter becomes "name type direction", plus " = value" when Value is not
            // null. With ArrayLength above zero, Value is cast to object[] and joined in braces,
            // so the decimals 7369, 7499 and 7521 print as {7369, 7499, 7521}. Entries are
            // separated by ", ", and an empty collection gives an empty string.
            foreach (OracleParameter parameter in parameters)
                text += (text.Length > 0 ? ", " : "") + parameter.ParameterName + " " + parameter.OracleDbType + " " + parameter.Direction +
                    (parameter.Value == null ? "" : " = " + (parameter.ArrayLength > 0 ? "{" + string.Join(", ", (object[])parameter.Value) + "}" : parameter.Value));
            return text;
        }

        /// <summary>What a verb's dialog shows: a message box's text, or each result grid's rows.</summary>
        public static string Shown(Form form)
        {
            // Message boxes are recognized by type name. Any other form must hold a DataGridView
            // named dataGrid that is bound to a DataTable, or the casts throw. The result reads
            // "title: TABLE, (a, b) (c, d)" and ends at the comma when the table has no rows.
            if (form.GetType().Name == "MessageBoxForm")
                return "message \"" + FormsDesigner.MessageOf(form) + "\"";
            DataGridView grid = (DataGridView)Find(form, "dataGrid");
            DataTable table = (DataTable)grid.DataSource;
            string text = form.Text + ": " + table.TableName + ",";
            foreach (DataRow row in table.Rows)
                text += " (" + string.Join(", ", row.ItemArray) + ")";
            return text;
        }

        [Job("designer command")]
        public static void Run(TextWriter output)
        {
            // The schema goes in over its own connection, which is disposed before the designer is
            // created; the designer's oracleConnection1 gets the same connection string but is a
            // separate connection object.
            string connectionString = Program.CreateDatabase();
            using (OracleConnection setup = new OracleConnection(connectionString))
            {
                setup.Open();
                CreateSchema(setup);
            }
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
                connection.ConnectionString = connectionString;
                OracleCommand command = designer.Add<OracleCommand>("oracleCommand1");
                command.Connection = connection;
                command.CommandText = "SELECT EMPNO, ENAME FROM EMP";
                output.WriteLine("Designer of oracleCommand1: " + designer.DesignerOf(command).GetType().Name);

                output.WriteLine("Verbs:");
                foreach (DesignerVerb verb in designer.DesignerOf(command).Verbs)
                    output.WriteLine("  " + verb.Text);
                // The callback plays the user in the Edit Command dialog: it lists what the
                // connection combo box offers, replaces the text with a query that binds :min_sal,
                // and presses OK. The next line reports what that left in CommandText and
                // Parameters.
                designer.RunVerb(command, "Edit Command...", form =>
                {
                    ComboBox connections = (ComboBox)Find(form, "cbConnection");
                    string offered = "";
                    foreach (object item in connections.Items)
                        offered += (offered.Length > 0 ? ", " : "") + item;
                    output.WriteLine("  Edit Command... opens \"" + form.Text + "\"; connections offered: " + offered + " (" + connections.Text + " chosen)");
                    output.WriteLine("    typed a WHERE clause, OK");
                    Find(form, "edCommandText").Text = "SELECT EMPNO, ENAME FROM EMP WHERE SAL > :min_sal";
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                output.WriteLine("    CommandText now: " + command.CommandText + "; parameters: " + Describe(command.Parameters));
                // Switches back to the plain query, so the previews and fills below run without
                // the :min_sal bind that the editor step added.
                command.CommandText = "SELECT EMPNO, ENAME FROM EMP";
                designer.RunVerb(command, "Preview Data...", form => output.WriteLine("  Preview Data... shows " + Shown(form)));
                // This verb runs once before any DataSet is on the form and once after dataSet1 is
                // added, so the two outputs show how it behaves with and without a data set
                // present.
                designer.RunVerb(command, "Fill DataSet...", form => output.WriteLine("  Fill DataSet... shows " + Shown(form)));
                DataSet dataSet = designer.Add<DataSet>("dataSet1");
                designer.RunVerb(command, "Fill DataSet...", form =>
                {
                    output.WriteLine("  Fill DataSet... (with dataSet1 on the form) opens \"" + form.Text + "\"; table name EMP, Fill");
                    Find(form, "edTableName").Text = "EMP";
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                foreach (DataRow row in dataSet.Tables["EMP"].Rows)
                    output.WriteLine("    dataSet1.EMP: " + string.Join(", ", row.ItemArray));

                OracleDataAdapter adapter = designer.Add<OracleDataAdapter>("oracleDataAdapter1");
                designer.EditProperty(adapter, "SelectCommand", control =>
                {
                    TreeViewControl tree = (TreeViewControl)control;
                    string nodes = "";
                    foreach (TreeNode node in tree.Nodes)
                        nodes += (nodes.Length > 0 ? ", " : "") + node.Text;
                    output.WriteLine("SelectCommand of oracleDataAdapter1 through its drop-down: " + nodes + "; oracleCommand1 picked");
                    // Nodes[1] is the second top-level node of the drop-down tree, which this job
                    // picks as oracleCommand1. The adapter is destroyed right after, so it takes
                    // no part in later steps.
                    tree.Pick(tree.Nodes[1]);
                });
                output.WriteLine("  SelectCommand: " + adapter.SelectCommand.Site.Name);
                designer.Host.DestroyComponent(adapter);

                output.WriteLine("CommandText through its editor (text tab):");
                designer.EditProperty(command, "CommandText", form =>
                {
                    output.WriteLine("  opens \"" + form.Text + "\" on " + ((TabControl)Find(form, "tabControl")).SelectedTab.Text);
                    // The second colon sits inside a string literal, so the printed CommandText
                    // and the later parameter list show whether it is taken for a bind variable.
                    Find(form, "edCommandText").Text = "SELECT ENAME, SAL FROM EMP WHERE EMPNO = :empno AND ENAME <> ':not_a_parameter'";
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                output.WriteLine("  CommandText: " + command.CommandText);
                output.WriteLine("Parameters through their editor (parameters tab): Describe, then a value");
                designer.EditProperty(command, "Parameters", form =>
                {
                    output.WriteLine("  opens on " + ((TabControl)Find(form, "tabControl")).SelectedTab.Text);
                    // Describe is clicked without waiting for a dialog. btValue opens a value
                    // form, where 7499 is typed and confirmed, and only then does the outer
                    // editor's OK apply the parameters.
                    Click(form, "btDescribe", null);
                    Click(form, "btValue", valueForm =>
                    {
                        Find(valueForm, "edValue").Text = "7499";
                        ((Button)Find(valueForm, "btOK")).PerformClick();
                    });
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                output.WriteLine("  Parameters: " + Describe(command.Parameters));
                designer.RunVerb(command, "Preview Data...", form => output.WriteLine("  Preview Data... shows " + Shown(form)));

                OracleCommand procedure = designer.Add<OracleCommand>("oracleCommand2");
                procedure.Connection = connection;
                // With StoredProcedure, CommandText holds just the procedure name. Its arguments
                // are EMP_NO, PERCENT (IN) and NEW_SAL (OUT), which is what the editor's Describe
                // has to work from.
                procedure.CommandType = CommandType.StoredProcedure;
                procedure.CommandText = "RAISE_SALARY";
                output.WriteLine("Describe the stored procedure RAISE_SALARY (oracleCommand2):");
                designer.EditProperty(procedure, "Parameters", form =>
                {
                    Click(form, "btDescribe", null);
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                output.WriteLine("  Parameters: " + Describe(procedure.Parameters));

                OracleCommand update = designer.Add<OracleCommand>("oracleCommand3");
                update.Connection = connection;
                // WHERE 1 = 0 matches no row, so neither statement changes data. The first shows
                // what preview does with a non-query, and the second shows a query that returns an
                // empty table.
                update.CommandText = "UPDATE EMP SET SAL = SAL + 1 WHERE 1 = 0";
                designer.RunVerb(update, "Preview Data...", form => output.WriteLine("Preview of a statement (oracleCommand3) shows " + Shown(form)));
                update.CommandText = "SELECT * FROM EMP WHERE 1 = 0";
                designer.RunVerb(update, "Preview Data...", form => output.WriteLine("Preview of a query with no rows shows " + Shown(form)));

                output.WriteLine("Code that serializing oracleCommand1 writes:");
                output.Write(designer.Serialize(command));

                OracleCommand array = designer.Add<OracleCommand>("oracleCommand4");
                array.CommandText = "UPDATE EMP SET SAL = SAL * 1.1 WHERE EMPNO = :empnos";
                OracleParameter empnos = array.Parameters.Add("empnos", OracleDbType.Number);
                // ArrayLength 3 matches the three decimals in Value; because ArrayLength is above
                // zero, Describe casts Value to object[].
                empnos.ArrayLength = 3;
                empnos.Value = new object[] { 7369m, 7499m, 7521m };
                output.WriteLine("Array parameter of oracleCommand4: " + Describe(array.Parameters));
                designer.EditProperty(array, "Parameters", form =>
                {
                    Click(form, "btValue", valueForm =>
                    {
                        // The value form's grid is bound to a DataView, reached through the casts
                        // to ParameterValueEditorForm and DataGrid; rows[2] is the third array
                        // element, hence "element 3" in the output.
                        DataView rows = (DataView)((DataGrid)((ParameterValueEditorForm)valueForm).EditorControl).DataSource;
                        output.WriteLine("  \"" + valueForm.Text + "\" opens with " + rows.Count + " rows");
                        rows[2]["String Value"] = "7566";
                        output.WriteLine("  element 3 typed as 7566");
                        // Text that is not numeric goes into a Number element inside
                        // CloseWhenOpen, so a message box it raises is handled by the callback;
                        // the line after prints what the cell holds once the box is gone.
                        Dialogs.CloseWhenOpen(() => rows[1]["String Value"] = "ALLEN",
                            box => output.Write("  element 2 typed as ALLEN: message \"" + FormsDesigner.MessageOf(box) + "\""));
                        output.WriteLine(", text kept " + rows[1]["String Value"] + "; OK");
                        ((Button)Find(valueForm, "btOK")).PerformClick();
                    });
                    ((Button)Find(form, "btOK")).PerformClick();
                });
                output.WriteLine("  Parameters: " + Describe(array.Parameters));

                // Destroying the connection component shows whether the designer clears the
                // reference that oracleCommand1 still holds to it.
                designer.Host.DestroyComponent(connection);
                output.WriteLine("oracleConnection1 removed from the form: oracleCommand1.Connection is " + (command.Connection == null ? "null" : "kept"));
            }
        }
    }
}
