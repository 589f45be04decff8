using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ServerListsComeFromEachHomesTnsnames()
        {
            ConnectionDesignJob.RegisterHome("TestHomeA", "ORCL", "TEST");
            ConnectionDesignJob.RegisterHome("TestHomeB", "SALES");
            try
            {
                Assert.Equal(new[] { "TestHomeA", "TestHomeB" }, Array.ConvertAll(OracleConnection.Homes, h => h.Name));
                Assert.Equal(new[] { "SALES" }, OracleConnection.GetServerList("TestHomeB"));
                Assert.Equal(new[] { "ORCL", "TEST" }, OracleConnection.GetServerList(""));
                Assert.Empty(OracleConnection.GetServerList("NoSuchHome"));
            }
            finally
            {
                ConnectionDesignJob.UnregisterHome("TestHomeA");
                ConnectionDesignJob.UnregisterHome("TestHomeB");
            }
        }
    
        [Fact]
        public void ConnectDialogConnectsAfterAWrongPassword()
        {
            Program.CreateDatabase();
            StringWriter output = new StringWriter();
            using (OracleConnection connection = new OracleConnection("User Id=SCOTT;Server=ORCL"))
            {
                Assert.Equal(DialogResult.OK, ConnectionDesignJob.Connect(output, connection, "SCOTT/wrong@ORCL", "SCOTT/tiger@localhost:1522/ORCL"));
                Assert.Contains("ORA-01017: invalid username/password; logon denied (focus on edPassword)", output.ToString());
                Assert.Equal(new object[] { ConnectionState.Open, true, "localhost", 1522, "ORCL" },
                    new object[] { connection.State, connection.Direct, connection.Server, connection.Port, connection.Sid });
            }
        }

        [Fact]
        public void ConnectDialogFocusFollowsTheCodeAndTheThirdFailureRestoresTheString()
        {
            Program.CreateDatabase();
            StringWriter output = new StringWriter();
            OracleConnection connection = new OracleConnection("User Id=SCOTT;Server=ORCL;Home=OraHome");
            string before = connection.ConnectionString;
            Assert.Equal(DialogResult.Cancel, ConnectionDesignJob.Connect(output, connection, "SCOTT/@ORCL", "SCOTT/tiger@NOSUCH", "SCOTT/wrong@ORCL", "SCOTT/tiger@ORCL"));
            string[] lines = output.ToString().Split('\n');
            Assert.EndsWith("(focus on edPassword)", lines[1].Trim());
            Assert.EndsWith("(focus on edServer)", lines[2].Trim());
            Assert.EndsWith("(focus on edPassword)", lines[3].Trim());
            Assert.StartsWith("  closed with Cancel", lines[4]);
            Assert.Equal(before, connection.ConnectionString);
            Assert.Equal(ConnectionState.Closed, connection.State);
        }
    }
}
