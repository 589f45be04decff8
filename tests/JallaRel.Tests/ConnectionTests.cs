/*
 * Tests the connection's design-time editors: the home and server drop-downs, the connection
 * string editor and the connect dialog. The drop-down test registers test Oracle homes and
 * unregisters them in finally, so a failed assertion does not leave them behind for other tests.
 * The remaining tests create the example database first and script the connect dialog with
 * user/password@server answers. They read the outcome from the text log that ConnectionDesignJob
 * writes and from the connection's properties.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;
using Xunit;

namespace JallaRel.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void HomeAndServerDropDownsListEachHomesServices()
        {
            ConnectionDesignJob.RegisterHome("TestHomeA", "ORCL", "TEST");
            ConnectionDesignJob.RegisterHome("TestHomeB");
            try
            {
                // Writes into Homes[1]'s network/admin folder a tnsnames.ora with a commented
                // line, a two-alias entry spanning several lines, an IFILE line and a one-line
                // entry; only SALES, SALES.WORLD and HR are expected as servers.
                File.WriteAllText(Path.Combine(OracleConnection.Homes[1].Path, "network", "admin", "tnsnames.ora"),
                    "# A = (comment)\nSALES, SALES.WORLD =\n  (DESCRIPTION =\n    (ADDRESS = (HOST = h)))\nIFILE = other.ora\nHR=(DESCRIPTION=(ADDRESS=(HOST=h)))\n");
                using (FormsDesigner designer = new FormsDesigner())
                {
                    OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
                    StringWriter output = new StringWriter();
                    Assert.Equal("TestHomeB", ConnectionDesignJob.Pick(output, designer, connection, "Home", "TestHomeB"));
                    Assert.Equal("HR", ConnectionDesignJob.Pick(output, designer, connection, "Server", "HR"));
                    // Picking (Default) stores an empty home.
                    Assert.Equal("", ConnectionDesignJob.Pick(output, designer, connection, "Home", "(Default)"));
                    // Under the default home the server list shows ORCL and TEST, and once Direct
                    // is set it is empty; the final assertion checks all five list lines in order.
                    ConnectionDesignJob.Pick(output, designer, connection, "Server", null);
                    connection.Direct = true;
                    ConnectionDesignJob.Pick(output, designer, connection, "Server", null);
                    Assert.Equal(new[] { "Home list: (Default), TestHomeA, TestHomeB", "Server list: SALES, SALES.WORLD, HR",
                        "Home list: (Default), TestHomeA, TestHomeB", "Server list: ORCL, TEST", "Server list:" },
                        output.ToString().Split('\n').Where(line => line.Contains("list:")).Select(line => line.Trim()));
                }
            }
            finally
            {
                ConnectionDesignJob.UnregisterHome("TestHomeA");
                ConnectionDesignJob.UnregisterHome("TestHomeB");
            }
        }

        [Fact]
        public void ConnectionStringEditorTakesTheStringOnOkAndPutsItBackOnCancel()
        {
            Program.CreateDatabase();
            using (FormsDesigner designer = new FormsDesigner())
            {
                OracleConnection connection = designer.Add<OracleConnection>("oracleConnection1");
                connection.ConnectionString = "User Id=SCOTT;Server=ORCL";
                StringWriter output = new StringWriter();
                // OK takes the typed string, so the password becomes tiger and the connection is
                // left open; the returned string is what the later cancel must leave in place.
                string connected = ConnectionDesignJob.EditConnectionString(output, designer, connection, "btOK", "SCOTT/tiger@ORCL");
                Assert.Equal(new object[] { "tiger", ConnectionState.Open }, new object[] { connection.Password, connection.State });
                Assert.Contains("Connection Editor: oracleConnection1", output.ToString());
                // Even after a successful connect to another server, Cancel restores the earlier
                // string.
                ConnectionDesignJob.EditConnectionString(output, designer, connection, "btCancel", "SCOTT/tiger@localhost:1521/ORCL");
                Assert.Contains("localhost:1521/ORCL: connected", output.ToString());
                Assert.Equal(connected, connection.ConnectionString);
                connection.Close();
            }
        }

        [Fact]
        public void ConnectDialogInDirectModeSetsHostPortAndSid()
        {
            Program.CreateDatabase();
            StringWriter output = new StringWriter();
            using (OracleConnection connection = new OracleConnection("User Id=SCOTT;Server=ORCL"))
            {
                // A host:port/sid server switches on Direct and is split into Server, Port and
                // Sid; in direct mode the dialog labels the server field Host.
                Assert.Equal(DialogResult.OK, ConnectionDesignJob.Connect(output, connection, "SCOTT/tiger@localhost:1522/ORCL"));
                Assert.Equal(new object[] { ConnectionState.Open, true, "localhost", 1522, "ORCL" },
                    new object[] { connection.State, connection.Direct, connection.Server, connection.Port, connection.Sid });
                using (ConnectDialog dialog = new ConnectDialog(connection))
                    Assert.Equal("Host", Dialogs.Find<Label>(dialog, "lbServer").Text);
            }
        }

        [Fact]
        public void ConnectDialogFocusFollowsTheCodeAndTheThirdFailureRestoresTheString()
        {
            Program.CreateDatabase();
            StringWriter output = new StringWriter();
            OracleConnection connection = new OracleConnection("User Id=SCOTT;Server=ORCL;Home=OraHome");
            string before = connection.ConnectionString;
            // The four answers are an empty password, an unknown server, a wrong password and a
            // good one. Each failure moves focus to the field at fault, and the third failure ends
            // the dialog with Cancel, so the fourth answer goes unused, the string is restored and
            // the connection stays closed.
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
