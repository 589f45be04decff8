using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class ComponentDesignTests
    {
        static OracleConnection Setup(FormsDesigner designer)
        {
            OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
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
                Assert.Equal(new[] { "\"Bonus List\"", "DEPT", "EMP" }, ComponentsDesignJob.DropDown(designer, loader, "TableName", "\"Bonus List\""));
                Assert.Null(ComponentsDesignJob.RunVerbAnsweringYes(designer, loader, "Create Columns"));
                Assert.Equal("Name", loader.Columns[0].Name);
                loader.TableName = "EMP";
                Assert.StartsWith("There are already defined columns in oracleLoader1.", ComponentsDesignJob.RunVerbAnsweringYes(designer, loader, "Create Columns"));
                Assert.Equal(new[] { "EMPNO", "ENAME", "DEPTNO" }, new List<OracleLoaderColumn>(loader.Columns).ConvertAll(c => c.Name));
                Assert.Contains("this.oracleLoader1.Columns.Add(new JallaRel.Oracle.OracleLoaderColumn(\"ENAME\", JallaRel.Oracle.OracleDbType.VarChar, 10));", designer.Serialize(loader));
                loader.Connection = null;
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
                designer.RunVerb(script, "Edit Script...", form => ComponentsDesignJob.EditScript(form, "DROP TABLE EMP;", "oracleConnection1"));
                Assert.Equal("DROP TABLE EMP;", script.ScriptText);
                Assert.Same(connection, script.Connection);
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
                Assert.Empty(ComponentsDesignJob.DropDown(designer, ComponentsDesignJob.Add<OraclePackage>(designer, "oraclePackage2"), "PackageName", null));
                Assert.Equal(new[] { "SCOTT.EMP_PKG", "SCOTT.OLD_PKG (INVALID)" }, ComponentsDesignJob.DropDown(designer, package, "PackageName", "SCOTT.EMP_PKG"));
                Assert.Equal(ConnectionState.Closed, package.Connection.State);
                package.Connection.Open();
                ComponentsDesignJob.DropDown(designer, package, "PackageName", null);
                Assert.Equal(ConnectionState.Open, package.Connection.State);
            }
        }

        [Fact]
        public void NewCommandBuilderOverwritesChangesAndTheMonitorHasItsDesigner()
        {
            using (FormsDesigner designer = new FormsDesigner())
            {
                Assert.Equal(ConflictOption.OverwriteChanges, ComponentsDesignJob.Add<OracleCommandBuilder>(designer, "oracleCommandBuilder1").ConflictOption);
                Assert.Equal("OracleMonitorDesigner", designer.DesignerOf(designer.Add<OracleMonitor>("oracleMonitor1")).GetType().Name);
            }
        }
    }
}
