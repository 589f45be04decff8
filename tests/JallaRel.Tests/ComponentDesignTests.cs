/*
 * Tests the design-time behaviour of the other Oracle components and of the DataSet wizard helper
 * service. Most component tests call Setup, which adds oracleConnection1 to the form, creates the
 * test objects through a separate connection and copies that connection's string. They use
 * ComponentsDesignJob to drive drop-down lists, verbs and editors, and they check confirmation
 * prompts, generated code, and what is or is not written back on OK. The helper-service tests call
 * OracleDswHelperService directly on an opened connection, covering schema queries, name quoting,
 * connection-string comparison and update-command generation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using JallaRel.Common.Design.DataSetWizard;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;
using Xunit;

namespace JallaRel.Tests
{
    public class ComponentDesignTests
    {
        static OracleConnection Setup(FormsDesigner designer)
        {
            OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
            // The setup connection only creates the objects and supplies the string; it is closed
            // before the form's connection is returned.
            using (OracleConnection setup = Database.Open())
            {
                ComponentsDesignJob.CreateObjects(setup);
                connection.ConnectionString = setup.ConnectionString;
            }
            return connection;
        }

        [Fact]
        public void LoaderCreatesColumnsAskingBeforeReplacingAndNeedsAConnection()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleLoader loader = ComponentsDesignJob.Add<OracleLoader>(designer, "oracleLoader1");
                loader.Connection = Setup(designer);
                // The third argument is the entry to pick, so the loader's table becomes "Bonus
                // List". The first Create Columns needs no confirmation, returns null, and yields
                // Name as the first column.
                Assert.Equal(new[] { "\"Bonus List\"", "DEPT", "EMP" }, ComponentsDesignJob.DropDown(designer, loader, "TableName", "\"Bonus List\""));
                Assert.Null(ComponentsDesignJob.RunVerbAnsweringYes(designer, loader, "Create Columns"));
                Assert.Equal("Name", loader.Columns[0].Name);
                loader.TableName = "EMP";
                // After switching to EMP with columns already defined, the verb asks for
                // confirmation; answering yes replaces them with EMP's three columns in table
                // order.
                Assert.StartsWith("There are already defined columns in oracleLoader1.", ComponentsDesignJob.RunVerbAnsweringYes(designer, loader, "Create Columns"));
                Assert.Equal(new[] { "EMPNO", "ENAME", "DEPTNO" }, new List<OracleLoaderColumn>(loader.Columns).ConvertAll(c => c.Name));
                // Each serialized column carries its name, type and size, here ENAME as Varchar2
                // of 10.
                Assert.Contains("this.oracleLoader1.Columns.Add(new JallaRel.Oracle.OracleLoaderColumn(\"ENAME\", JallaRel.Oracle.OracleDbType.Varchar2, 10));", designer.Serialize(loader));
                loader.Connection = null;
                // Without a connection the verb only reports the message, and the three existing
                // columns stay as they were.
                Assert.Equal("Connection property was not initialized.", ComponentsDesignJob.RunVerbAnsweringYes(designer, loader, "Create Columns"));
                Assert.Equal(3, loader.Columns.Count);
            }
        }

        [Fact]
        public void AlerterIsSavedWithItsConnectionAsTheFormsComponent()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleAlerter alerter = ComponentsDesignJob.Add<OracleAlerter>(designer, "oracleAlerter1");
                alerter.Connection = Setup(designer);
                // The alerter's designer offers no verbs, so only the connection reference in the
                // generated code is checked.
                Assert.Empty(designer.DesignerOf(alerter).Verbs);
                Assert.Contains("this.oracleAlerter1.Connection = this.oracleConnection1;", designer.Serialize(alerter));
            }
        }

        [Fact]
        public void ScriptEditorWritesTextAndConnectionBackOnOkOnly()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleConnection connection = Setup(designer);
                OracleScript script = ComponentsDesignJob.Add<OracleScript>(designer, "oracleScript1");
                // EditScript types the text and chooses the connection by its site name, and the
                // script must then hold that same connection instance.
                designer.RunVerb(script, "Edit Script...", form => ComponentsDesignJob.EditScript(form, "DROP TABLE EMP;", "oracleConnection1"));
                Assert.Equal("DROP TABLE EMP;", script.ScriptText);
                Assert.Same(connection, script.Connection);
                // The callback never presses OK, so the typed "cancelled" is dropped.
                designer.EditProperty(script, "ScriptText", form => form.Controls.Find("edScript", true)[0].Text = "cancelled");
                Assert.Equal("DROP TABLE EMP;", script.ScriptText);
            }
        }

        [Fact]
        public void PackageNamesListInvalidOnesAndLeaveTheConnectionAsFound()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OraclePackage package = ComponentsDesignJob.Add<OraclePackage>(designer, "oraclePackage1");
                package.Connection = Setup(designer);
                // A package with no connection gets an empty list rather than an error.
                Assert.Empty(ComponentsDesignJob.DropDown(designer, ComponentsDesignJob.Add<OraclePackage>(designer, "oraclePackage2"), "PackageName", null));
                // Invalid packages stay in the list with an " (INVALID)" suffix; a connection that
                // was closed before the listing is closed again afterwards.
                Assert.Equal(new[] { "SCOTT.EMP_PKG", "SCOTT.OLD_PKG (INVALID)" }, ComponentsDesignJob.DropDown(designer, package, "PackageName", "SCOTT.EMP_PKG"));
                Assert.Equal(ConnectionState.Closed, package.Connection.State);
                package.Connection.Open();
                // When the connection was already open, listing must leave it open.
                ComponentsDesignJob.DropDown(designer, package, "PackageName", null);
                Assert.Equal(ConnectionState.Open, package.Connection.State);
            }
        }

        [Fact]
        public void NewCommandBuilderOverwritesChangesAndTheMonitorHasItsDesigner()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                // A command builder added through the designer starts out with OverwriteChanges.
                Assert.Equal(ConflictOption.OverwriteChanges, ComponentsDesignJob.Add<OracleCommandBuilder>(designer, "oracleCommandBuilder1").ConflictOption);
                // The monitor's designer is checked by its type name only.
                Assert.Equal("OracleMonitorDesigner", designer.DesignerOf(designer.Add<OracleMonitor>("oracleMonitor1")).GetType().Name);
            }
        }

        [Fact]
        public void TableEditorGeneratesCommandsQuotedAsCheckedAndWritesThemBackOnOkOnly()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleDataTable table = ComponentsDesignJob.Add<OracleDataTable>(designer, "oracleDataTable1");
                table.Connection = Setup(designer);
                table.SelectCommand.CommandText = "SELECT * FROM DEPT";
                string generated = null;
                designer.RunVerb(table, "Table Editor...", form =>
                {
                    ((CheckBox)form.Controls.Find("chkQuoteNames", true)[0]).Checked = false;
                    ComponentsDesignJob.Click(form, "btGenerate");
                    generated = form.Controls.Find("edGenerated", true)[0].Text;
                });
                Assert.StartsWith("INSERT INTO DEPT (DEPTNO, DNAME) VALUES (:DEPTNO, :DNAME)", generated);
                Assert.Null(table.InsertCommand);
                designer.RunVerb(table, "Table Editor...", form =>
                {
                    // On this second run the checkbox is left alone and names come back quoted,
                    // while parameters stay unquoted; OK writes the insert, delete and update
                    // commands, and they share the table's connection.
                    ComponentsDesignJob.Click(form, "btGenerate");
                    ComponentsDesignJob.Click(form, "btOK");
                });
                Assert.Equal("INSERT INTO \"DEPT\" (\"DEPTNO\", \"DNAME\") VALUES (:DEPTNO, :DNAME)", table.InsertCommand.CommandText);
                Assert.StartsWith("DELETE FROM \"DEPT\"", table.DeleteCommand.CommandText);
                Assert.Same(table.Connection, table.UpdateCommand.Connection);
            }
        }

        [Fact]
        public void WizardAdapterStepMakesNamedCommandsWithDerivedParametersAndGeneratedUpdates()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleDswHelperService service = new OracleDswHelperService();
                // The adapter step puts a select command and its insert, update and delete
                // commands into the wizard's container, named in that order; the select gets the
                // derived parameter deptno and shares its connection with the generated commands.
                DataSetWizard wizard = ComponentsDesignJob.RunAdapterStep(service, designer, Setup(designer), new StringWriter());
                List<string> names = new List<string>();
                foreach (IComponent component in wizard.Container.Components)
                    names.Add(component.Site.Name);
                Assert.Equal(new[] { "oracleCommand1", "oracleCommandInsert1", "oracleCommandUpdate1", "oracleCommandDelete1" }, names);
                OracleCommand select = (OracleCommand)wizard.Container.Components[0];
                Assert.Equal("deptno", select.Parameters[0].ParameterName);
                OracleCommand insert = (OracleCommand)wizard.Container.Components[1];
                Assert.StartsWith("INSERT INTO \"EMP\"", insert.CommandText);
                Assert.Same(select.Connection, insert.Connection);

                // A name past the wizard's is taken on the form: the next select command skips it too.
                designer.Add<OracleCommand>("oracleCommand2");
                // Creating the editor form for EMP is enough to add a select command, and it is
                // still there after Dispose, under the name oracleCommand3.
                service.CreateDataAdapterEditorForm(wizard, "EMP", false).Dispose();
                Assert.NotNull(wizard.Container.Components["oracleCommand3"]);
            }
        }

        /// <summary>
        /// Turns each row into its values joined by "|", using Convert.ToString so that DBNull
        /// becomes an empty string, which makes a table comparable as a list of strings.
        /// </summary>
        static List<string> Rows(DataTable table)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in table.Rows)
                rows.Add(string.Join("|", Array.ConvertAll(row.ItemArray, Convert.ToString)));
            return rows;
        }

        [Fact]
        public void DswHelperReadsProceduresFunctionsIndexAndForeignKeyColumnsAndUsers()
        {
            OracleDswHelperService service = new OracleDswHelperService();
            using (OracleConnection connection = Database.Open())
            {
                ComponentsDesignJob.CreateObjects(connection);
                string[] scott = { "SCOTT" };
                // Procedures and Functions are restricted by owner only; package members come back
                // as PACKAGE.MEMBER in the same column as names without a dot.
                Assert.Equal(new[] { "SCOTT|EMP_PKG.LIST_EMPS", "SCOTT|GET_EMPS" }, Rows(service.GetSchema(connection, "Procedures", scott)));
                Assert.Equal(new[] { "SCOTT|EMP_CURSOR", "SCOTT|EMP_PKG.OPEN_EMPS" }, Rows(service.GetSchema(connection, "Functions", scott)));
                // The IndexColumns restriction is owner, table and index; the row reads owner,
                // index, table owner, table, column and position 1.
                Assert.Equal(new[] { "SCOTT|EMP_ENAME|SCOTT|EMP|ENAME|1" }, Rows(service.GetSchema(connection, "IndexColumns", new[] { "SCOTT", "EMP", "EMP_ENAME" })));
                DataTable keys = service.GetSchema(connection, "ForeignKeyColumns", new[] { "SCOTT", "EMP" });
                // ForeignKey and Name come first in the foreign-key columns table; EMP has one
                // key, EMP_FK1, on DEPTNO.
                Assert.Equal(new[] { "ForeignKey", "Name" }, new[] { keys.Columns[0].ColumnName, keys.Columns[1].ColumnName });
                Assert.Equal(new[] { "EMP_FK1|DEPTNO" }, Rows(keys));
                // Expanding the connection node lists the users, here only SCOTT.
                Assert.Equal(new[] { "SCOTT" }, Rows(service.ExpandConnectionNode(connection, false)));
            }
        }

        [Fact]
        public void DswHelperQuotesEachPartAndComparesConnectionStringsIgnoringCaseAndPassword()
        {
            OracleDswHelperService service = new OracleDswHelperService();
            // Each dot-separated part is quoted separately: SCOTT stays bare, while a part with a
            // space or lower case gets double quotes; a plain upper-case name comes back
            // unchanged.
            Assert.Equal("SCOTT.\"Bonus List\".\"lower\"", service.QuoteName("SCOTT.Bonus List.lower"));
            Assert.Equal("EMP", service.QuoteName("EMP"));
            // Keys and values are compared without regard to case and the password is ignored, but
            // a different server makes the strings differ.
            Assert.True(service.CompareConnectionStrings("User Id=scott;Password=tiger;Server=orcl", "USER ID=SCOTT;PASSWORD=LION;SERVER=ORCL"));
            Assert.False(service.CompareConnectionStrings("User Id=scott;Password=tiger;Server=orcl", "User Id=scott;Password=tiger;Server=other"));
            // RemovePassword drops the Password pair and lower-cases the rest.
            Assert.Equal("user id=scott;server=orcl", service.RemovePassword("User Id=scott;Password=tiger;Server=orcl"));
        }

        [Fact]
        public void GenerateUpdateCommandsKeepsCommandsAlreadySet()
        {
            OracleDswHelperService service = new OracleDswHelperService();
            using (OracleConnection connection = Database.Open())
            {
                ComponentsDesignJob.CreateObjects(connection);
                OracleDataAdapter adapter = new OracleDataAdapter("SELECT * FROM DEPT", connection);
                OracleCommand update = new OracleCommand("UPDATE DEPT SET DNAME = :DNAME WHERE DEPTNO = :DEPTNO", connection);
                adapter.UpdateCommand = update;
                // An update command already set on the adapter is kept as the same instance, and
                // only the missing insert and delete commands are generated.
                service.GenerateUpdateCommands(adapter, JallaRel.Common.RefreshRowMode.None);
                Assert.Same(update, adapter.UpdateCommand);
                Assert.StartsWith("INSERT INTO \"DEPT\"", adapter.InsertCommand.CommandText);
                Assert.StartsWith("DELETE FROM \"DEPT\"", adapter.DeleteCommand.CommandText);
            }
        }
    }
}
