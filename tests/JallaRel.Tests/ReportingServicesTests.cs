/*
 * Exercises the Oracle Reporting Services data extension and its query designer through ReportJob
 * helpers. One test builds the report tables on a plain connection and checks the localized
 * extension name. It then runs the report query through the extension's own connection with
 * department 20 as its parameter. The other test checks which editor the designer chooses for each
 * command type.
 */
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.ReportingServices;
using Microsoft.ReportingServices.DataProcessing;
using Xunit;

namespace JallaRel.Tests
{
    public class ReportingServicesTests
    {
        [Fact]
        public void DataExtensionRunsTheReportQueryWithItsParameter()
        {
            using (OracleConnection connection = Database.Open())
                ReportJob.CreateTables(connection);
            Assert.Equal("JallaRel.Oracle", ReportJob.LocalizedName(typeof(OracleConnectionWrapper)));
            using (IDbConnectionExtension connection = ReportJob.Connect(Program.Password))
                Assert.Equal(new[] { "ENAME=SMITH SAL=800" }, ReportJob.Run(connection, 20));
        }

        [Fact]
        public void QueryDesignerOpensTheEditorForTheCommandType()
        {
            Assert.Equal("QueryTextEditor: SELECT 1 FROM DUAL", ReportJob.OpenDesigner(CommandType.Text, "SELECT 1 FROM DUAL"));
            Assert.Equal("StoredProcedureEditor: EMP_REPORT", ReportJob.OpenDesigner(CommandType.StoredProcedure, "EMP_REPORT"));
            // TableDirect is given the same editor as StoredProcedure.
            Assert.Equal("StoredProcedureEditor: EMP", ReportJob.OpenDesigner(CommandType.TableDirect, "EMP"));
            // With neither a command type nor a text, no editor is chosen and the result is null.
            Assert.Null(ReportJob.OpenDesigner(null, null));
        }
    }
}
