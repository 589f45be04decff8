/*
 * Wraps another DbDataReader and converts its values to Oracle's column types. GetFieldType asks
 * OracleTypes for the CLR type from the declared type name, and GetValue and most typed getters go
 * through that conversion. Rows, names, nulls and raw bytes or chars come straight from the inner
 * reader. Close closes the inner reader, and also the connection when the reader was created with
 * CommandBehavior.CloseConnection. Only one result set is offered.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace JallaRel.Oracle
{
    /// <summary>Reads the rows of a query, with Oracle's types for the columns.</summary>
    public partial class OracleDataReader : DbDataReader
    {
        readonly OracleConnection connection;
        readonly DbDataReader inner;
        readonly CommandBehavior behavior;
        /// <summary>
        /// Set once by Close, so a second Close does nothing.
        /// </summary>
        bool closed;

        internal OracleDataReader(OracleConnection connection, DbDataReader inner, CommandBehavior behavior)
        {
            this.connection = connection;
            this.inner = inner;
            this.behavior = behavior;
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public override bool HasRows
        {
            get { return inner.HasRows; }
        }

        public override bool IsClosed
        {
            get { return closed; }
        }

        public override int RecordsAffected
        {
            get { return inner.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override void Close()
        {
            if (closed)
                return;
            closed = true;
            inner.Close();
            // The connection is closed only for readers created with CloseConnection; without that
            // flag it stays open.
            if ((behavior & CommandBehavior.CloseConnection) != 0)
                connection.Close();
        }

        public override bool Read()
        {
            return inner.Read();
        }

        public override bool NextResult()
        {
            // Only one result set is read, so callers that loop on NextResult stop after the
            // first.
            return false;
        }

        public override string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            // A linear, case-insensitive search, so of two names that differ only in case the
            // first wins. An unknown name throws IndexOutOfRangeException.
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            string declared = inner.GetDataTypeName(ordinal);
            // A column with no declared type reports VARCHAR2; other names are upper-cased, so
            // number becomes NUMBER.
            return string.IsNullOrEmpty(declared) ? "VARCHAR2" : declared.ToUpperInvariant();
        }

        public override Type GetFieldType(int ordinal)
        {
            // Passes the inner reader's declared name as is, not upper-cased, together with the
            // inner reader's own field type.
            return OracleTypes.ClrTypeOf(inner.GetDataTypeName(ordinal), inner.GetFieldType(ordinal));
        }

        public override object GetValue(int ordinal)
        {
            object value = inner.GetValue(ordinal);
            // Both null and DBNull come back as DBNull.Value.
            if (value == null || value is DBNull)
                return DBNull.Value;
            Type type = GetFieldType(ordinal);
            // Dates held as text are parsed with the invariant culture.
            if (type == typeof(DateTime) && value is string)
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            // Byte arrays and values already of the wanted type are returned unchanged. Everything
            // else goes through Convert.ChangeType, which throws if the value cannot be converted.
            if (type == typeof(byte[]) || type.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public override int GetValues(object[] values)
        {
            // Fills only as many slots as both the array and the row have, and returns that count.
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return inner.IsDBNull(ordinal);
        }

        /// <summary>
        /// These getters convert GetValue's result, so a NULL column throws from Convert instead of
        /// giving a default; GetString is the exception and gives an empty string.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        /// <summary>
        /// Reads the Guid from the column's text, so the text must be in a format the Guid
        /// constructor accepts.
        /// </summary>
        public override Guid GetGuid(int ordinal) { return new Guid(GetString(ordinal)); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override IEnumerator GetEnumerator()
        {
            // The enumerator closes this reader when it finishes only under CloseConnection, and
            // closing the reader then closes the connection.
            return new DbEnumerator(this, (behavior & CommandBehavior.CloseConnection) != 0);
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = inner.GetSchemaTable();
            if (schema != null)
                for (int i = 0; i < FieldCount && i < schema.Rows.Count; i++)
                    schema.Rows[i]["DataType"] = GetFieldType(i);
            return schema;
        }
    }
}
