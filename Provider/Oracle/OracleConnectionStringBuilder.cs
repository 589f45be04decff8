/*
 * Maps the Oracle connection properties onto keys of the base DbConnectionStringBuilder and stores
 * every value as text. Each property reads through Text, which gives empty for an absent key, and
 * writes through SetText, which removes the key when the value is empty. As a result, a default
 * value never appears in the connection string.
 */
using System;
using System.Data.Common;
using System.Globalization;

namespace JallaRel.Oracle
{
    /// <summary>Reads and writes the keys of an Oracle connection string.</summary>
    public partial class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder()
        {
        }

        public OracleConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        string Text(string key)
        {
            object value;
            // Stored values are turned to text with the invariant culture.
            return TryGetValue(key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : "";
        }

        void SetText(string key, string value)
        {
            // Null and empty both remove the key, so setting a property to empty drops it from
            // ConnectionString.
            if (string.IsNullOrEmpty(value))
                Remove(key);
            else
                this[key] = value;
        }

        public string UserId
        {
            get { return Text("User Id"); }
            set { SetText("User Id", value); }
        }

        public string Password
        {
            get { return Text("Password"); }
            set { SetText("Password", value); }
        }

        /// <summary>The TNS alias, or the host in Direct mode.</summary>
        [System.ComponentModel.Editor("JallaRel.Oracle.Design.OracleConnectionServerEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string Server
        {
            get { return Text("Server"); }
            set { SetText("Server", value); }
        }

        public int Port
        {
            // An absent Port reads as 1521; non-numeric text throws FormatException here.
            get { string port = Text("Port"); return port.Length == 0 ? 1521 : int.Parse(port, CultureInfo.InvariantCulture); }
            // Storing 1521 removes the key, so Port = 1521 leaves no Port entry in the string.
            set { SetText("Port", value == 1521 ? null : value.ToString(CultureInfo.InvariantCulture)); }
        }

        public string Sid
        {
            get { return Text("Sid"); }
            set { SetText("Sid", value); }
        }

        /// <summary>Connects to host, port and SID without an Oracle client.</summary>
        public bool Direct
        {
            // Only the text "true", in any case, counts as true; an absent key, "false" or any
            // other text reads as false. Setting false removes the key.
            get { return string.Equals(Text("Direct"), "true", StringComparison.OrdinalIgnoreCase); }
            set { SetText("Direct", value ? "true" : null); }
        }

        /// <summary>The Oracle home whose client and tnsnames.ora the connection uses; empty for the default.</summary>
        [System.ComponentModel.Editor("JallaRel.Oracle.Design.OracleConnectionHomeEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string Home
        {
            get { return Text("Home"); }
            set { SetText("Home", value); }
        }
    }
}
