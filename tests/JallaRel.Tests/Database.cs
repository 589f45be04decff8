using System;
using System.IO;
using JallaRel.Oracle;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JallaRel.Tests
{
    /// <summary>A fresh stand-in database in a folder of the test run's own, with the example's user logged on.</summary>
    static class Database
    {
        static Database()
        {
            Environment.SetEnvironmentVariable(OracleServerStandIn.OracleServer.DataFolderVariable,
                Path.Combine(Path.GetTempPath(), "jallarel-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        public static OracleConnection Open()
        {
            OracleConnection connection = new OracleConnection(Example.Program.CreateDatabase());
            connection.Open();
            return connection;
        }
    }
}
