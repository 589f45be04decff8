/*
 * Provides the parameters of an OracleCommand, the collection that holds them, and tables mapping
 * Oracle types to DbType and CLR types. A parameter's Oracle type is either set explicitly or,
 * until then, inferred from its Value through DbTypeOf and FromDbType. DbType is always derived
 * from that Oracle type through ToDbType. The collection finds parameters by name without regard
 * to case or a leading colon, comparing against each parameter's BindName. OracleTypes also serves
 * other classes, such as OracleTypeAttribute through ClrTypeOf.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace JallaRel.Oracle
{
    /// <summary>A parameter of an OracleCommand, bound to the :name placeholder of the same name.</summary>
    public partial class OracleParameter : DbParameter, ICloneable
    {
        /// <summary>
        /// Never null, because the setter turns null into empty text, so BindName and name lookups
        /// can trim and compare without checks.
        /// </summary>
        string parameterName = "";
        string sourceColumn = "";
        /// <summary>
        /// Varchar2 is the type reported while no type is set and Value is null or DBNull.
        /// </summary>
        OracleDbType oracleDbType = OracleDbType.Varchar2;
        /// <summary>
        /// The OracleDbType and DbType setters set this flag and ResetDbType clears it; while it is
        /// false, the type follows Value.
        /// </summary>
        bool typeSet;

        public OracleParameter()
        {
            // Both are set here because the auto-properties would otherwise start at 0, which is
            // neither ParameterDirection.Input nor DataRowVersion.Current.
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// The type stays unset, so it is inferred from the value.
        /// </summary>
        public OracleParameter(string parameterName, object value) : this()
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// The type is set explicitly, so later Values do not change it.
        /// </summary>
        public OracleParameter(string parameterName, OracleDbType type) : this()
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public OracleDbType OracleDbType
        {
            // An explicit type wins; otherwise a non-null Value decides. For example, 42 gives
            // DbType.Int32 and then Integer, while 3.5m reaches DbType.Decimal through the default
            // case and maps to Number.
            get { return typeSet || Value == null || Value is DBNull ? oracleDbType : OracleTypes.FromDbType(OracleTypes.DbTypeOf(Value)); }
            set { oracleDbType = value; typeSet = true; }
        }

        public override DbType DbType
        {
            get { return OracleTypes.ToDbType(OracleDbType); }
            // Setting DbType marks the type as set, but the round trip can change it: DbType.Int64
            // becomes Number, which reads back as DbType.Decimal.
            set { OracleDbType = OracleTypes.FromDbType(value); }
        }

        public override void ResetDbType()
        {
            // After a reset the type follows Value again.
            typeSet = false;
            oracleDbType = OracleDbType.Varchar2;
        }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value ?? ""; }
        }

        /// <summary>The placeholder name: the parameter name without a leading colon.</summary>
        internal string BindName
        {
            // TrimStart removes every leading colon, so ":id" gives "id".
            get { return parameterName.TrimStart(':'); }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value ?? ""; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public object Clone()
        {
            // Makes a shallow copy, so Value, including an array Value, is shared with the clone.
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return parameterName;
        }
    }

    /// <summary>The parameters of an OracleCommand.</summary>
    public partial class OracleParameterCollection : DbParameterCollection
    {
        readonly List<OracleParameter> items = new List<OracleParameter>();

        public new OracleParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public new OracleParameter this[string name]
        {
            // Looking up a name that matches nothing throws IndexOutOfRangeException from
            // GetParameter.
            get { return (OracleParameter)GetParameter(name); }
            set { SetParameter(name, value); }
        }

        /// <summary>
        /// Duplicate names are not checked, and name lookups find the first parameter with a
        /// matching name.
        /// </summary>
        public OracleParameter Add(OracleParameter parameter)
        {
            items.Add(parameter);
            return parameter;
        }

        public OracleParameter Add(string name, OracleDbType type)
        {
            return Add(new OracleParameter(name, type));
        }

        /// <summary>
        /// The parameter's type stays unset, so the value's CLR type decides its Oracle type.
        /// </summary>
        public OracleParameter Add(string name, object value)
        {
            return Add(new OracleParameter(name, value));
        }

        public override int Add(object value)
        {
            // A value that is not an OracleParameter throws InvalidCastException; the returned
            // index is the new last position.
            items.Add((OracleParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            // Each element goes through Add(object), so a wrong element throws after the elements
            // before it have already been added.
            foreach (object value in values)
                Add(value);
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            // A value of another type is looked up as null.
            return items.Contains(value as OracleParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
                throw new IndexOutOfRangeException("Parameter '" + parameterName + "' not found.");
            return items[index];
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as OracleParameter);
        }

        public override int IndexOf(string parameterName)
        {
            // Both sides drop leading colons and compare without case, so ":ID", "id" and "Id" all
            // find a parameter named ":id"; a null name searches for the empty name.
            string name = (parameterName ?? "").TrimStart(':');
            return items.FindIndex(p => string.Equals(p.BindName, name, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (OracleParameter)value);
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override void Remove(object value)
        {
            items.Remove((OracleParameter)value);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (OracleParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOf(parameterName)] = (OracleParameter)value;
        }

        public override object SyncRoot
        {
            get { return items; }
        }
    }

    /// <summary>Maps Oracle's types to DbType and CLR types.</summary>
    static class OracleTypes
    {
        /// <summary>
        /// Several Oracle types share one DbType, so this method and FromDbType are not inverses:
        /// Clob, Long and RowId all give String, which maps back to Varchar2.
        /// </summary>
        public static DbType ToDbType(OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.Char: case OracleDbType.NChar: return DbType.StringFixedLength;
                case OracleDbType.Clob: case OracleDbType.NClob: case OracleDbType.Long:
                case OracleDbType.NVarChar: case OracleDbType.Varchar2: case OracleDbType.RowId: case OracleDbType.Xml: return DbType.String;
                case OracleDbType.Date: case OracleDbType.TimeStamp: case OracleDbType.TimeStampLTZ: return DbType.DateTime;
                case OracleDbType.TimeStampTZ: return DbType.DateTimeOffset;
                case OracleDbType.Double: return DbType.Double;
                case OracleDbType.Float: return DbType.Single;
                case OracleDbType.Integer: return DbType.Int32;
                case OracleDbType.Number: case OracleDbType.Decimal: return DbType.Decimal;
                case OracleDbType.Boolean: return DbType.Boolean;
                case OracleDbType.Blob: case OracleDbType.Raw: case OracleDbType.LongRaw: case OracleDbType.BFile: return DbType.Binary;
                case OracleDbType.IntervalDS: return DbType.Time;
                // Object and every type not listed above become DbType.Object.
                default: return DbType.Object;
            }
        }

        public static OracleDbType FromDbType(DbType type)
        {
            switch (type)
            {
                case DbType.AnsiStringFixedLength: case DbType.StringFixedLength: return OracleDbType.Char;
                case DbType.AnsiString: case DbType.String: case DbType.Xml: return OracleDbType.Varchar2;
                case DbType.Date: case DbType.DateTime: case DbType.DateTime2: return OracleDbType.Date;
                case DbType.DateTimeOffset: return OracleDbType.TimeStampTZ;
                case DbType.Double: return OracleDbType.Double;
                case DbType.Single: return OracleDbType.Float;
                // Small integer DbTypes map to Integer, while Int64, UInt32, UInt64, Decimal,
                // Currency and other unlisted types fall to Number through the default case.
                case DbType.Byte: case DbType.SByte: case DbType.Int16: case DbType.Int32: case DbType.UInt16: return OracleDbType.Integer;
                case DbType.Boolean: return OracleDbType.Boolean;
                case DbType.Binary: return OracleDbType.Blob;
                case DbType.Time: return OracleDbType.IntervalDS;
                case DbType.Object: return OracleDbType.Object;
                default: return OracleDbType.Number;
            }
        }

        public static DbType DbTypeOf(object value)
        {
            // value must not be null, because GetType on null throws; the OracleDbType getter
            // checks for null before calling here.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.String: case TypeCode.Char: return DbType.String;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Boolean: return DbType.Boolean;
                // Int64 is not listed, so a long falls to Decimal, as do decimal and the unsigned
                // types.
                case TypeCode.Int32: case TypeCode.Int16: case TypeCode.Byte: return DbType.Int32;
                // Object covers byte[] and any type without its own TypeCode, such as Guid or
                // OracleObject; all of these except byte[] map to DbType.Object.
                case TypeCode.Object: return value is byte[] ? DbType.Binary : DbType.Object;
                default: return DbType.Decimal;
            }
        }

        /// <summary>The CLR type of a column from its declared Oracle type, or of a value with none.</summary>
        public static Type ClrTypeOf(string declared, Type stored)
        {
            // The checks run in order and match by substring. VARCHAR2 and NCHAR match CHAR,
            // NUMBER(10,2) matches NUMBER, BINARY_DOUBLE gives double, and LONG RAW misses the
            // exact LONG test and matches RAW.
            string type = (declared ?? "").ToUpperInvariant();
            if (type.Contains("CHAR") || type.Contains("CLOB") || type == "LONG" || type == "ROWID")
                return typeof(string);
            if (type.StartsWith("DATE", StringComparison.Ordinal) || type.StartsWith("TIMESTAMP", StringComparison.Ordinal))
                return typeof(DateTime);
            if (type.Contains("DOUBLE") || type.Contains("FLOAT") || type == "REAL")
                return typeof(double);
            if (type.Contains("NUMBER") || type.Contains("NUMERIC") || type.Contains("DEC") || type.EndsWith("INT", StringComparison.Ordinal) || type.Contains("INTEGER"))
                return typeof(decimal);
            if (type.Contains("BLOB") || type.Contains("RAW"))
                return typeof(byte[]);
            // When the declared name is not recognised, the stored type decides, with long, int
            // and double widened to decimal. For example, (null, typeof(long)) gives decimal, and
            // a null stored type gives string.
            if (stored == typeof(long) || stored == typeof(double) || stored == typeof(int))
                return typeof(decimal);
            return stored ?? typeof(string);
        }
    }
}
