/*
 * Exercises the Oracle command's design-time support through a FormsDesigner host. Each test
 * builds a form with oracleConnection1 and oracleCommand1 on a freshly created schema, drives a
 * verb or property editor by filling in named controls and pressing buttons inside callbacks, then
 * asserts what was written back to the command. The Designer helper has to come first, since the
 * schema and the connection string come from it. Further tests cover parameter derivation from
 * stored procedures and from command text, the preview and fill verbs, generated code, and the
 * array parameter editor form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JallaRel.Common.Design;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;
using Xunit;

namespace JallaRel.Tests
{
    public class CommandDesignTests
    {
        /// <summary>A form with oracleConnection1 on a fresh database (EMP, RAISE_SALARY) and oracleCommand1 on it.</summary>
        static FormsDesigner Designer(string text, out OracleCommand command)
        {
            FormsDesigner designer = new FormsDesigner();
            OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
            // The setup connection is used only to create the schema and to hand over its
            // connection string; the using block closes it before the command is added.
            using (OracleConnection setup = Database.Open())
            {
                CommandDesignJob.CreateSchema(setup);
                connection.ConnectionString = setup.ConnectionString;
            }
            command = designer.Add<OracleCommand>("oracleCommand1");
            command.Connection = connection;
            command.CommandText = text;
            return designer;
        }

        /// <summary>
        /// Runs the Preview Data verb and returns what CommandDesignJob.Shown reported for the form
        /// it opened; the result stays null if the callback never ran.
        /// </summary>
        static string Preview(FormsDesigner designer, OracleCommand command)
        {
            string shown = null;
            designer.RunVerb(command, "Preview Data...", form => shown = CommandDesignJob.Shown(form));
            return shown;
        }

        [Fact]
        public void EditVerbWritesTheTextBackAndRemovingTheConnectionClearsIt()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("SELECT 1 FROM DUAL", out command))
            {
                // The command's designer is expected to offer three verbs; these tests use Edit
                // Command, Preview Data and Fill DataSet.
                Assert.Equal(3, designer.DesignerOf(command).Verbs.Count);
                designer.RunVerb(command, "Edit Command...", form =>
                {
                    CommandDesignJob.Find(form, "edCommandText").Text = "SELECT ENAME FROM EMP";
                    Press(form, "btOK");
                });
                Assert.Equal("SELECT ENAME FROM EMP", command.CommandText);
                Assert.NotNull(command.Connection);
                // Destroying the connection through the designer host must clear the command's
                // Connection, which the next assertion checks.
                designer.Host.DestroyComponent(command.Connection);
                Assert.Null(command.Connection);
            }
        }

        /// <summary>
        /// Looks up a control by name and clicks it from code; the cast throws if that control is
        /// not a Button.
        /// </summary>
        static void Press(Control form, string button)
        {
            ((Button)CommandDesignJob.Find(form, button)).PerformClick();
        }

        [Fact]
        public void EditorsWriteTextParametersAndSelectCommandBackAndCancelKeepsThem()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("SELECT 1 FROM DUAL", out command))
            {
                const string text = "SELECT ENAME FROM EMP WHERE EMPNO = :empno";
                // The CommandText and Parameters editors open the same form on different tabs,
                // which the first assertion in each callback checks.
                designer.EditProperty(command, "CommandText", form =>
                {
                    Assert.Equal("Command Text", ((TabControl)CommandDesignJob.Find(form, "tabControl")).SelectedTab.Text);
                    CommandDesignJob.Find(form, "edCommandText").Text = text;
                    Press(form, "btOK");
                });
                designer.EditProperty(command, "Parameters", form =>
                {
                    Assert.Equal("Parameters", ((TabControl)CommandDesignJob.Find(form, "tabControl")).SelectedTab.Text);
                    // Describe derives the single parameter empno from the :empno placeholder;
                    // btValue opens a nested value dialog where 7499 is typed and confirmed,
                    // giving "empno Varchar2 Input = 7499".
                    Press(form, "btDescribe");
                    CommandDesignJob.Click(form, "btValue", value =>
                    {
                        CommandDesignJob.Find(value, "edValue").Text = "7499";
                        Press(value, "btOK");
                    });
                    Press(form, "btOK");
                });
                Assert.Equal(text, command.CommandText);
                Assert.Equal("empno Varchar2 Input = 7499", CommandDesignJob.Describe(command.Parameters));
                // Cancel must leave the text confirmed earlier with OK in place.
                designer.EditProperty(command, "CommandText", form =>
                {
                    CommandDesignJob.Find(form, "edCommandText").Text = "SELECT 2 FROM DUAL";
                    Press(form, "btCancel");
                });
                Assert.Equal(text, command.CommandText);

                OracleDataAdapter adapter = designer.Add<OracleDataAdapter>("oracleDataAdapter1");
                // Picking node 1 in the SelectCommand tree editor must assign this same command
                // instance to the adapter.
                designer.EditProperty(adapter, "SelectCommand", tree => ((TreeViewControl)tree).Pick(((TreeViewControl)tree).Nodes[1]));
                Assert.Same(command, adapter.SelectCommand);
            }
        }

        [Fact]
        public void DescribeFillsAStoredProceduresArgumentsAndTextPlaceholdersInOrder()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("RAISE_SALARY", out command))
            {
                command.CommandType = CommandType.StoredProcedure;
                CommandDesigner commandDesigner = (CommandDesigner)designer.DesignerOf(command);
                // For a stored procedure, describing reads the procedure's arguments in declared
                // order, including the output argument NEW_SAL.
                commandDesigner.DescribeCommand(command);
                Assert.Equal("EMP_NO Number Input, PERCENT Number Input, NEW_SAL Number Output", CommandDesignJob.Describe(command.Parameters));
            }
            // ':x' sits inside a string literal and :c inside a line comment, so neither becomes a
            // parameter; :b appears twice but is added once, at its first position, which gives b
            // and then a.
            OracleCommand text = new OracleCommand("SELECT :b, ':x' FROM DUAL WHERE :a = :b -- :c");
            OracleCommandBuilder.DeriveParameters(text);
            Assert.Equal("b Varchar2 Input, a Varchar2 Input", CommandDesignJob.Describe(text.Parameters));
        }

        [Fact]
        public void PreviewShowsRowsOrSaysWhyThereAreNone()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("SELECT ENAME FROM EMP ORDER BY EMPNO", out command))
            {
                // Rows come back in EMPNO order, SMITH and then ALLEN; a query with no rows and a
                // statement that is not a query each show their own message instead of a table.
                Assert.Equal("Preview Data: Table, (SMITH) (ALLEN)", Preview(designer, command));
                command.CommandText = "SELECT ENAME FROM EMP WHERE 1 = 0";
                Assert.Equal("message \"Command returned no result set\"", Preview(designer, command));
                command.CommandText = "UPDATE EMP SET SAL = 0 WHERE 1 = 0";
                Assert.Equal("message \"Command execution complete.\"", Preview(designer, command));
            }
        }

        [Fact]
        public void FillDataSetFillsADataSetOnTheForm()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("SELECT ENAME FROM EMP", out command))
            {
                string shown = null;
                designer.RunVerb(command, "Fill DataSet...", form => shown = CommandDesignJob.Shown(form));
                // With no DataSet on the form the verb only shows a message; once dataSet1 is
                // added, OK fills a table named Table with the two EMP rows.
                Assert.Equal("message \"There are no datasets on the form to fill.\"", shown);
                DataSet dataSet = designer.Add<DataSet>("dataSet1");
                designer.RunVerb(command, "Fill DataSet...", form => ((Button)CommandDesignJob.Find(form, "btOK")).PerformClick());
                Assert.Equal(2, dataSet.Tables["Table"].Rows.Count);
            }
        }

        [Fact]
        public void SerializingWritesTheConnectionOnceAsAReference()
        {
            OracleCommand command;
            using (FormsDesigner designer = Designer("SELECT 1 FROM DUAL", out command))
            {
                string code = designer.Serialize(command);
                Assert.Contains("this.oracleCommand1.CommandText = \"SELECT 1 FROM DUAL\";", code);
                // Assert.Single checks that the connection assignment appears on exactly one line
                // of the generated code.
                Assert.Single(code.Split('\n'), line => line.Contains("this.oracleCommand1.Connection = this.oracleConnection1;"));
            }
        }

        /// <summary>Opens the array editor on the parameter; edit plays the user at its rows, then OK.</summary>
        static void EditArray(OracleParameter parameter, Action<DataView> edit)
        {
            // The form is disposed after the dialog returns; while it is open the edit callback
            // gets the grid's DataView, and OK then saves the rows into the parameter.
            using (ArrayParameterEditorForm form = new ArrayParameterEditorForm(parameter))
                Dialogs.CloseWhenOpen(() => form.ShowDialog(), open =>
                {
                    edit((DataView)((DataGrid)form.EditorControl).DataSource);
                    ((Button)CommandDesignJob.Find(form, "btOK")).PerformClick();
                });
        }

        [Fact]
        public void ArrayElementsAreEditedOneARowAndAValueNotOfTheTypeIsRefused()
        {
            OracleParameter parameter = new OracleParameter("empnos", OracleDbType.Number);
            parameter.ArrayLength = 3;
            parameter.Value = new object[] { 1m, 2m, 3m };
            string message = null;
            EditArray(parameter, rows =>
            {
                // Row 2 takes "30", stored back as 30m; typing "two" into row 1 brings up a
                // message box, captured in message, and the cell goes back to "2".
                rows[2]["String Value"] = "30";
                Dialogs.CloseWhenOpen(() => rows[1]["String Value"] = "two", box => message = FormsDesigner.MessageOf(box));
                Assert.Equal("2", rows[1]["String Value"]);
            });
            Assert.NotNull(message);
            Assert.Equal(new object[] { 1m, 2m, 30m }, (object[])parameter.Value);
        }

        [Fact]
        public void SavingKeepsANullArrayNullAndArrayLengthFollowsTheRows()
        {
            // With Value never set, OK must keep Value null and ArrayLength at 3.
            OracleParameter untouched = new OracleParameter("a", OracleDbType.Number);
            untouched.ArrayLength = 3;
            EditArray(untouched, rows => { });
            Assert.Null(untouched.Value);
            Assert.Equal(3, untouched.ArrayLength);

            OracleParameter list = new OracleParameter("names", OracleDbType.Array);
            list.ArrayLength = 1;
            list.Value = new object[] { "a" };
            // A row added with AddNew and EndEdit grows the array, so ArrayLength goes from 1 to 2
            // and Value becomes { "a", "b" }.
            EditArray(list, rows =>
            {
                DataRowView added = rows.AddNew();
                added["String Value"] = "b";
                added.EndEdit();
            });
            Assert.Equal(2, list.ArrayLength);
            Assert.Equal(new object[] { "a", "b" }, (object[])list.Value);
        }
    }
}
