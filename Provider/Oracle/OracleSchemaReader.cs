using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;

namespace JallaRel.Oracle
{
    /// <summary>Reads object names from the dictionary, and splits and quotes Oracle names.</summary>
    public static partial class OracleSchemaReader
    {
        /// <summary>
        /// The connected user's tables, sorted; names that need quoting come quoted when quoteNames
        /// is set. A closed connection is opened for the call and closed again.
        /// </summary>
        public static ArrayList GetTableNames(OracleConnection connection, bool quoteNames)
        {
            ArrayList names = new ArrayList();
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                OracleCommand command = new OracleCommand("SELECT OBJECT_NAME FROM ALL_OBJECTS WHERE OWNER = USER AND OBJECT_TYPE = 'TABLE' ORDER BY 1", connection);
                using (OracleDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        names.Add(quoteNames && ShouldBeQuoted(name) ? "\"" + name + "\"" : name);
                    }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
            return names;
        }

        /// <summary>
        /// Splits "owner.name" at the first dot outside quotes; quoted parts lose their quotes,
        /// others fold to upper case as Oracle folds them. Without an owner, owner is null.
        /// </summary>
        public static void ParseFullName(string fullName, out string owner, out string name)
        {
            Match match = Regex.Match(fullName, "^\\s*(?:(\"[^\"]*\"|[^.\"]*)\\.)?(\"[^\"]*\"|.*?)\\s*$");
            owner = match.Groups[1].Success ? Unquote(match.Groups[1].Value) : null;
            name = Unquote(match.Groups[2].Value);
        }

        internal static string Unquote(string part)
        {
            part = part.Trim();
            return part.StartsWith("\"", StringComparison.Ordinal) ? part.Trim('"') : part.ToUpperInvariant();
        }

        /// <summary>A name needs quotes unless it reads back unchanged unquoted: a letter, then letters, digits, _, $ or #, all upper case.</summary>
        public static bool ShouldBeQuoted(string name)
        {
            return !Regex.IsMatch(name, "^[A-Z][A-Z0-9_$#]*$");
        }

        /// <summary>A table-direct command becomes the query that it stands for.</summary>
        public static void ConvertSelectCommand(OracleCommand command)
        {
            if (command.CommandType != CommandType.TableDirect)
                return;
            command.CommandText = "SELECT * FROM " + command.CommandText;
            command.CommandType = CommandType.Text;
        }
    }
}
