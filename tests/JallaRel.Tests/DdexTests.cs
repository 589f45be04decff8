/*
 * Checks the Visual Studio DDEX objects of the Oracle provider and the connect form that
 * DdexJob.Open drives. The factory turns each requested DDEX base type into its Oracle
 * implementation. Open tries the given passwords in order and writes what happens to the writer.
 */
using System.IO;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Vs.DDEX;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace JallaRel.Tests
{
    public class DdexTests
    {
        [Fact]
        public void DdexFactoryMakesTheOracleObjectsWhoseConnectFormConnects()
        {
            // Only the side effect of CreateDatabase is needed here, because the connection string
            // is set by hand below.
            Program.CreateDatabase();
            OracleProviderObjectFactory factory = new OracleProviderObjectFactory();
            Assert.IsType<OracleConnectionUIControl>(factory.CreateObject(typeof(DataConnectionUIControl)));
            Assert.IsType<OracleConnectionProperties>(factory.CreateObject(typeof(DataConnectionProperties)));
            // A type the factory has no Oracle object for gives null rather than an exception.
            Assert.Null(factory.CreateObject(typeof(DataProviderObjectFactory)));
            DataConnectionSupport support = (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport));
            support.ConnectionString = "User Id=SCOTT;Server=ORCL";
            StringWriter output = new StringWriter();
            // The wrong password is logged with ORA-01017 and the next password works; the
            // password that worked is then written back into the support object's connection
            // string.
            Assert.True(DdexJob.Open(output, support, "wrong", "tiger"));
            Assert.Contains("'wrong': ORA-01017", output.ToString());
            Assert.Equal("tiger", new OracleConnection(support.ConnectionString).Password);
        }

        [Fact]
        public void ConnectFormGivesUpSilentlyOnTheThirdFailure()
        {
            Program.CreateDatabase();
            DataConnectionSupport support = new OracleConnectionSupport();
            support.ConnectionString = "User Id=SCOTT;Server=ORCL";
            StringWriter output = new StringWriter();
            // Open returns False after the third failed password, even though the fourth password
            // given is correct.
            Assert.False(DdexJob.Open(output, support, "a", "b", "c", "tiger"));
            string[] lines = output.ToString().Split('\n');
            // The first failure is logged with its error text, but the third is logged only as the
            // form closing with Cancel.
            Assert.Contains("ORA-01017", lines[1]);
            Assert.Equal("  password 'c': form closed with Cancel", lines[2].TrimEnd());
            Assert.StartsWith("  Open returned False", lines[3]);
        }
    }
}
