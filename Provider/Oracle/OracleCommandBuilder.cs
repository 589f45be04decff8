/*
 * Extends the framework's command builder so that the insert, update and delete commands it
 * generates from an adapter's select use :p1-style placeholders, take parameter types from the
 * schema's DataType column, and can quote names with double quotes. It hooks the adapter's
 * RowUpdating event so the base class can supply those commands while rows are saved.
 * DeriveParameters stands apart: it fills a command's parameters either from the placeholders in
 * its text or from the server's argument dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using JallaRel.Common;

namespace JallaRel.Oracle
{
    /// <summary>Builds an adapter's insert, update and delete commands from its select command.</summary>
    public partial class OracleCommandBuilder : JallaRel.Common.DbCommandBuilder
    {
        public OracleCommandBuilder()
        {
        }

        public OracleCommandBuilder(OracleDataAdapter adapter)
        {
            // The base setter hooks the adapter's RowUpdating event through SetRowUpdatingHandler.
            DataAdapter = adapter;
        }

        /// <summary>Which generated commands read the row back after writing it.</summary>
        public RefreshRowMode RefreshMode { get; set; }

        /// <summary>Quotes the table and column names in the generated commands.</summary>
        public bool Quoted
        {
            // Reads only the prefix; the setter always sets prefix and suffix together, either to
            // a double quote or to empty.
            get { return QuotePrefix == "\""; }
            set
            {
                QuotePrefix = value ? "\"" : "";
                QuoteSuffix = value ? "\"" : "";
            }
        }

        public new OracleCommand GetInsertCommand(bool useColumnsForParameterNames)
        {
            return (OracleCommand)base.GetInsertCommand(useColumnsForParameterNames);
        }

        public new OracleCommand GetUpdateCommand(bool useColumnsForParameterNames)
        {
            return (OracleCommand)base.GetUpdateCommand(useColumnsForParameterNames);
        }

        public new OracleCommand GetDeleteCommand(bool useColumnsForParameterNames)
        {
            return (OracleCommand)base.GetDeleteCommand(useColumnsForParameterNames);
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // Builds a sample value of the column's type and lets OracleTypes.DbTypeOf pick the
            // DbType. A string gives "", byte[] gives an empty array, and any other type gives a
            // new instance, such as 0 for int. A row without a DataType leaves the parameter's
            // type untouched.
            Type type = row["DataType"] as Type;
            if (type != null)
                ((OracleParameter)parameter).DbType = OracleTypes.DbTypeOf(type == typeof(string) ? (object)"" :
                    type == typeof(byte[]) ? new byte[0] : Activator.CreateInstance(type));
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            // Ordinal 3 gives "p3", formatted with the invariant culture so the digits do not
            // depend on the thread's locale.
            return "p" + parameterOrdinal.ToString(CultureInfo.InvariantCulture);
        }

        protected override string GetParameterName(string parameterName)
        {
            return parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            // Ordinal 3 gives ":p3", the placeholder bound by the parameter named "p3".
            return ":" + GetParameterName(parameterOrdinal);
        }

        protected override void SetRowUpdatingHandler(System.Data.Common.DbDataAdapter adapter)
        {
            OracleDataAdapter oracleAdapter = (OracleDataAdapter)adapter;
            // The base DataAdapter setter calls this for the old adapter while it is still
            // current, which removes the handler, and for the new one before it becomes current,
            // which adds it.
            if (oracleAdapter == DataAdapter)
                oracleAdapter.RowUpdating -= RowUpdatingHandler;
            else
                oracleAdapter.RowUpdating += RowUpdatingHandler;
        }

        void RowUpdatingHandler(object sender, RowUpdatingEventArgs e)
        {
            // Hands the event to the base class, which supplies the generated command for the row
            // being saved.
            base.RowUpdatingHandler(e);
        }

        public new OracleDataAdapter DataAdapter
        {
            get { return (OracleDataAdapter)base.DataAdapter; }
            set { base.DataAdapter = value; }
        }

        /// <summary>
        /// Fills the command's parameters: for a stored procedure, its arguments as the server's
        /// dictionary (sys.all_arguments) lists them; for text, its :placeholders in text order.
        /// </summary>
        public static void DeriveParameters(OracleCommand command)
        {
            // Clearing first makes repeated calls replace the parameters rather than add to them.
            command.Parameters.Clear();
            // For text, each distinct placeholder becomes one Varchar2 parameter, in order of
            // first use: "WHERE a = :id OR b = :id" yields a single parameter named id.
            if (command.CommandType == CommandType.StoredProcedure)
                DeriveProcedureParameters(command);
            else
                foreach (string name in Placeholders(command.CommandText))
                    if (!command.Parameters.Contains(name))
                        command.Parameters.Add(new OracleParameter(name, OracleDbType.Varchar2));
        }

        static IEnumerable<string> Placeholders(string text)
        {
            // Strings, quoted identifiers and both comment forms are matched first and yield
            // nothing, so colons inside them are skipped. The lookbehind skips a colon that
            // follows another colon. For example, "SELECT ':a' FROM t WHERE id = :id -- :c" yields
            // only id.
            foreach (Match match in Regex.Matches(text, "'(?:[^']|'')*'|\"[^\"]*\"|--[^\\n]*|/\\*.*?\\*/|(?<!:):([A-Za-z_][A-Za-z0-9_$#]*)", RegexOptions.Singleline))
                if (match.Groups[1].Success)
                    yield return match.Groups[1].Value;
        }

        static void DeriveProcedureParameters(OracleCommand command)
        {
            // The name is read by its dot-separated parts: "HR.PKG.PROC" gives owner HR and
            // package PKG, "PKG.PROC" gives no owner, and "PROC" gives the connection's user as
            // owner and no package.
            string[] parts = command.CommandText.Split('.');
            string owner = parts.Length == 3 ? parts[0] : parts.Length == 2 ? null : command.Connection.UserId;
            string package = parts.Length == 3 ? parts[1] : parts.Length == 2 ? parts[0] : null;
            string name = parts[parts.Length - 1];
            // DATA_LEVEL = 0 keeps only top-level arguments; a null package matches only
            // standalone procedures, and a null owner stands for the connection's user.
            OracleCommand query = new OracleCommand(
                "SELECT ARGUMENT_NAME, DATA_TYPE, IN_OUT, POSITION, DATA_LENGTH FROM sys.all_arguments " +
                "WHERE OBJECT_NAME = :name AND DATA_LEVEL = 0 AND (PACKAGE_NAME = :package OR (:package IS NULL AND PACKAGE_NAME IS NULL)) " +
                "AND (OWNER = :owner OR (:owner IS NULL AND OWNER = :user)) ORDER BY OVERLOAD, SEQUENCE", command.Connection);
            query.Parameters.Add("name", OracleSchemaReader.Unquote(name));
            // DBNull makes the query's IS NULL branch true for a missing package or owner.
            query.Parameters.Add("package", package == null ? (object)DBNull.Value : OracleSchemaReader.Unquote(package));
            query.Parameters.Add("owner", owner == null ? (object)DBNull.Value : OracleSchemaReader.Unquote(owner));
            query.Parameters.Add("user", (command.Connection.UserId ?? "").ToUpperInvariant());
            bool found = false;
            using (OracleDataReader reader = query.ExecuteReader())
                while (reader.Read())
                {
                    found = true;
                    OracleParameter parameter = new OracleParameter();
                    parameter.OracleDbType = TypeOfName(reader.GetString(1));
                    // A row with no name at position 0 is a function's result; it becomes the
                    // ReturnValue parameter "RESULT", which Binds leaves out.
                    if (reader.IsDBNull(0) && reader.GetInt32(3) == 0)
                    {
                        parameter.ParameterName = "RESULT";
                        parameter.Direction = ParameterDirection.ReturnValue;
                    }
                    else
                    {
                        parameter.ParameterName = reader.GetString(0);
                        string inOut = reader.GetString(2);
                        // "OUT" and "IN/OUT" map to their directions; any other value is Input.
                        parameter.Direction = inOut == "OUT" ? ParameterDirection.Output : inOut == "IN/OUT" ? ParameterDirection.InputOutput : ParameterDirection.Input;
                    }
                    if (!reader.IsDBNull(4))
                        parameter.Size = reader.GetInt32(4);
                    command.Parameters.Add(parameter);
                }
            // With no rows the command ends up with no parameters, because they were cleared
            // first, and error 4043 is raised.
            if (!found)
                throw new OracleException(4043, "object " + command.CommandText + " does not exist");
        }

        internal static OracleDbType TypeOfName(string dataType)
        {
            switch (dataType)
            {
                case "NUMBER": case "FLOAT": case "BINARY_INTEGER": case "PLS_INTEGER": return OracleDbType.Number;
                case "DATE": return OracleDbType.Date;
                case "CHAR": return OracleDbType.Char;
                case "NVARCHAR2": return OracleDbType.NVarChar;
                case "CLOB": return OracleDbType.Clob;
                case "BLOB": return OracleDbType.Blob;
                case "REF CURSOR": return OracleDbType.Cursor;
                case "OBJECT": return OracleDbType.Object;
                case "TABLE": case "VARRAY": return OracleDbType.Array;
                // Any type starting with TIMESTAMP, such as "TIMESTAMP(6) WITH TIME ZONE", maps to
                // TimeStamp; every other unlisted name, VARCHAR2 among them, falls back to
                // Varchar2.
                default: return dataType.StartsWith("TIMESTAMP", StringComparison.Ordinal) ? OracleDbType.TimeStamp : OracleDbType.Varchar2;
            }
        }
    }
}
