/*
 * Tests the design-time support of OracleDataSource on a web page opened through WebDesignJob.
 * Page builds the EMP tables, opens a page holding the data sources and returns its designer,
 * which each test disposes. The tests cover three things. The data source editor must write the
 * select command, its parameters and their design-time values back. Parameter derivation must
 * follow the provider named in ProviderName. The command text editor must copy the text back,
 * refresh the values and raise a change on the data source.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using JallaRel.Common.Design;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Web;
using Xunit;

namespace JallaRel.Tests
{
    public class WebDesignTests
    {
        /// <summary>
        /// Once the page's System.Web reads the configuration, Mono's web configuration takes over and
        /// the provider table, if not read yet, lacks the providers this test assembly's config file
        /// registers (the tests that run later would not find JallaRel.Oracle): it is read first.
        /// </summary>
        static WebDesignTests()
        {
            DbProviderFactories.GetFactoryClasses();
        }

        /// <summary>A page with OracleDataSource1 and SqlDataSource1 on a fresh database with EMP.</summary>
        static FormsDesigner Page(out OracleDataSource dataSource)
        {
            // The designer is given only the connection string, so it does not rely on this
            // connection, which is disposed when Page returns.
            using (OracleConnection setup = Database.Open())
            {
                ReportJob.CreateTables(setup);
                FormsDesigner designer = WebDesignJob.Open(setup.ConnectionString);
                // The data source is looked up by its site name; the cast fails if that component
                // is missing or of another type.
                dataSource = (OracleDataSource)designer.Host.Container.Components["OracleDataSource1"];
                return designer;
            }
        }

        [Fact]
        public void DataSourceEditorWritesTheSelectCommandItsParametersAndValuesBack()
        {
            OracleDataSource dataSource;
            using (FormsDesigner designer = Page(out dataSource))
            {
                // The values 10 and 3000 must come back as design-time values of deptno and
                // min_sal, with both parameters typed String.
                Assert.Equal("OracleDataSource Editor: OracleDataSource1", WebDesignJob.Configure(designer, dataSource, WebDesignJob.Query, 10, 3000));
                Assert.Equal("Text: " + WebDesignJob.Query + "; parameters: deptno=10 (String) min_sal=3000 (String); design-time values: deptno=10 min_sal=3000",
                    WebDesignJob.Describe(dataSource));
            }
        }

        [Fact]
        public void ParametersAreDerivedByTheProviderOfTheDataSourcesInvariantName()
        {
            OracleDataSource dataSource;
            using (FormsDesigner designer = Page(out dataSource))
            {
                DbDataSourceDesigner dataSourceDesigner = (DbDataSourceDesigner)designer.DesignerOf(dataSource);
                // The query must be set before GetCommand, because the parameters are derived from
                // its text.
                dataSource.SelectCommand = WebDesignJob.Query;
                OracleCommand command = (OracleCommand)dataSourceDesigner.GetCommand("Select");
                Assert.Equal(new[] { "deptno", "min_sal" }, new[] { command.Parameters[0].ParameterName, command.Parameters[1].ParameterName });
                // Once the invariant name names a provider other than JallaRel.Oracle, GetCommand
                // must throw NotSupportedException instead of deriving parameters.
                dataSource.ProviderName = "Mono.Data.Sqlite";
                Assert.Throws<NotSupportedException>(() => { dataSourceDesigner.GetCommand("Select"); });
            }
        }

        [Fact]
        public void CommandTextEditorCopiesTextAndTypeBackRefreshesTheValuesAndRaisesAChange()
        {
            OracleDataSource dataSource;
            using (FormsDesigner designer = Page(out dataSource))
            {
                dataSource.SelectCommand = WebDesignJob.Query;
                // Watching starts after SelectCommand is set, so the change recorded for
                // OracleDataSource1 comes from the editor.
                List<string> changes = WebDesignJob.WatchChanges(designer);
                Assert.Equal("OracleCommand Editor on Command Text", WebDesignJob.EditSelectCommand(designer, dataSource, WebDesignJob.Query + " ORDER BY ENAME", 20, 500));
                // After the edit the parameter list is empty, while the design-time values are
                // refreshed to 20 and 500.
                Assert.Equal("Text: " + WebDesignJob.Query + " ORDER BY ENAME; parameters:; design-time values: deptno=20 min_sal=500",
                    WebDesignJob.Describe(dataSource));
                Assert.Contains("OracleDataSource1", changes);
            }
        }
    }
}
