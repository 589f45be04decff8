using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace JallaRel.Oracle
{
    /// <summary>An Oracle client installation, as registered under HKEY_LOCAL_MACHINE\SOFTWARE\ORACLE.</summary>
    public class OracleHome
    {
        readonly string name;
        readonly string path;

        internal OracleHome(string name, string path)
        {
            this.name = name;
            this.path = path;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>The home's folder (ORACLE_HOME).</summary>
        public string Path
        {
            get { return path; }
        }
    }

    public partial class OracleConnection
    {
        const string OracleKey = @"SOFTWARE\ORACLE";

        /// <summary>
        /// The installed Oracle homes: each key under SOFTWARE\ORACLE with an ORACLE_HOME value, named by
        /// its ORACLE_HOME_NAME, in name order. The first one is the default home.
        /// </summary>
        public static OracleHome[] Homes
        {
            get
            {
                List<OracleHome> homes = new List<OracleHome>();
                using (RegistryKey oracle = Registry.LocalMachine.OpenSubKey(OracleKey))
                {
                    if (oracle == null)
                        return homes.ToArray();
                    foreach (string keyName in oracle.GetSubKeyNames())
                        using (RegistryKey key = oracle.OpenSubKey(keyName))
                        {
                            string path = key.GetValue("ORACLE_HOME") as string;
                            if (path != null)
                                homes.Add(new OracleHome((key.GetValue("ORACLE_HOME_NAME") as string) ?? keyName, path));
                        }
                }
                homes.Sort(delegate(OracleHome a, OracleHome b) { return string.CompareOrdinal(a.Name, b.Name); });
                return homes.ToArray();
            }
        }

        /// <summary>
        /// The service names in the named home's network/admin/tnsnames.ora (an empty name is the
        /// default home); none when the home or the file is missing.
        /// </summary>
        public static string[] GetServerList(string home)
        {
            OracleHome found = null;
            foreach (OracleHome each in Homes)
                if (string.IsNullOrEmpty(home) ? found == null : string.Equals(each.Name, home, StringComparison.OrdinalIgnoreCase))
                    found = each;
            if (found == null)
                return new string[0];
            string file = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(found.Path, "network"), "admin"), "tnsnames.ora");
            if (!File.Exists(file))
                return new string[0];
            return ParseServiceNames(File.ReadAllLines(file));
        }

        /// <summary>The names left of '=' outside parentheses ("A, B = (DESCRIPTION = ...)"); '#' starts a comment.</summary>
        static string[] ParseServiceNames(string[] lines)
        {
            List<string> names = new List<string>();
            StringBuilder name = new StringBuilder();
            int depth = 0;
            bool inValue = false;
            foreach (string line in lines)
            {
                foreach (char c in line)
                {
                    if (c == '#')
                        break;
                    if (c == '(')
                        depth++;
                    else if (c == ')')
                    {
                        depth--;
                        if (depth == 0)
                            inValue = false;
                    }
                    else if (depth == 0 && !inValue)
                    {
                        if (c == '=' || c == ',')
                        {
                            string text = name.ToString().Trim();
                            if (text.Length > 0 && !text.Equals("IFILE", StringComparison.OrdinalIgnoreCase))
                                names.Add(text);
                            name.Length = 0;
                            inValue = c == '=';
                        }
                        else
                            name.Append(c);
                    }
                }
                // A value without parentheses (IFILE = file) ends with its line.
                if (depth == 0)
                    inValue = false;
            }
            return names.ToArray();
        }
    }
}
