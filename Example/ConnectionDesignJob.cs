using System;
using System.IO;
using System.Text;
using JallaRel.Oracle;
using JallaRel.OracleServerStandIn;
using Microsoft.Win32;

namespace JallaRel.Example
{
    /// <summary>Plays the forms designer and the Oracle client setup for the connection's design-time parts.</summary>
    public static class ConnectionDesignJob
    {
        /// <summary>Installs an Oracle home as the client's installer would: its folder with a tnsnames.ora naming the services, and its registry key.</summary>
        public static void RegisterHome(string name, params string[] services)
        {
            string home = Path.Combine(OracleServer.DataFolder, "homes", name);
            Directory.CreateDirectory(Path.Combine(home, "network", "admin"));
            StringBuilder tnsnames = new StringBuilder("# tnsnames.ora of " + name + "\n");
            foreach (string service in services)
                tnsnames.Append(service + " =\n  (DESCRIPTION =\n    (ADDRESS = (PROTOCOL = TCP)(HOST = localhost)(PORT = 1521))\n" +
                    "    (CONNECT_DATA = (SERVICE_NAME = " + service + "))\n  )\n");
            File.WriteAllText(Path.Combine(home, "network", "admin", "tnsnames.ora"), tnsnames.ToString());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ORACLE\KEY_" + name))
            {
                key.SetValue("ORACLE_HOME", home);
                key.SetValue("ORACLE_HOME_NAME", name);
            }
        }

        public static void UnregisterHome(string name)
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ORACLE\KEY_" + name, false);
        }
    }
}
