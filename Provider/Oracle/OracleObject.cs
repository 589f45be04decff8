/*
 * Holds values of Oracle object and collection types on the client and converts them to and from
 * constructor notation such as OWNER.NAME(1, 'a', NULL). OracleObjectType.Find reads a type's
 * owner, kind and attributes from the dictionary over an open connection. OracleObject and
 * OracleArray store their values in the shapes that OracleTypeAttribute.ToValue gives them.
 * ToString and ToBind turn instances into constructor text for binding, and Parse reads such text
 * back, calling Find again for each nested object attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace JallaRel.Oracle
{
    /// <summary>
    /// An instance of an Oracle object type (e.g. MDSYS.SDO_GEOMETRY) with the attributes that the
    /// server's dictionary lists for the type. A NULL attribute reads as DBNull.Value.
    /// </summary>
    public partial class OracleObject
    {
        readonly OracleObjectType type;
        /// <summary>
        /// Holds one slot per attribute in ATTR_NO order, so an index from type.IndexOf addresses
        /// the matching value; Read fills these slots directly.
        /// </summary>
        internal readonly object[] values;

        /// <summary>
        /// Looks the type up over the connection at once, so the connection must be open and the
        /// type must exist, or Find throws.
        /// </summary>
        public OracleObject(string typeName, OracleConnection connection)
            : this(OracleObjectType.Find(typeName, connection))
        {
        }

        internal OracleObject(OracleObjectType type)
        {
            this.type = type;
            // Every attribute starts as DBNull, so an attribute that is never set prints as NULL
            // in constructor notation.
            values = new object[type.Attributes.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = DBNull.Value;
        }

        /// <summary>True for the NULL object a NULL column holds.</summary>
        public bool IsNull { get; internal set; }

        /// <summary>
        /// Attribute names are matched without regard to case, and an unknown name throws
        /// IndexOutOfRangeException from IndexOf.
        /// </summary>
        public object this[string name]
        {
            get { return GetOracleValue(name); }
            set
            {
                int i = type.IndexOf(name);
                // The value is stored converted: null becomes DBNull, and for a NUMBER attribute
                // an int 5 is stored as 5m.
                values[i] = type.Attributes[i].ToValue(value);
            }
        }

        public object GetOracleValue(string name)
        {
            return values[type.IndexOf(name)];
        }

        /// <summary>The object in Oracle's constructor notation, the form the server stores it in.</summary>
        public override string ToString()
        {
            // Values print in attribute order, which matches the order of the type's constructor
            // arguments.
            return type.Constructor(values);
        }
    }

    /// <summary>An instance of an Oracle collection type (VARRAY or nested table), e.g. MDSYS.SDO_ORDINATE_ARRAY.</summary>
    public partial class OracleArray
    {
        readonly OracleObjectType type;
        readonly List<object> items = new List<object>();

        public OracleArray(string typeName, OracleConnection connection)
            : this(OracleObjectType.Find(typeName, connection))
        {
        }

        internal OracleArray(OracleObjectType type)
        {
            this.type = type;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        public void Add(object value)
        {
            // Each element passes through the element attribute's ToValue, so null becomes DBNull,
            // and 2 added to a NUMBER collection is kept as 2m.
            items.Add(type.Element.ToValue(value));
        }

        public override string ToString()
        {
            return type.Constructor(items);
        }
    }

    /// <summary>An attribute of an object type, or the element of a collection type.</summary>
    sealed class OracleTypeAttribute
    {
        /// <summary>
        /// TypeOwner is null for built-in types such as NUMBER and set for object types; ToValue
        /// and Read use it to tell nested objects from scalars.
        /// </summary>
        public string Name, TypeOwner, TypeName;

        /// <summary>A value as the attribute holds it: DBNull for null, numbers as decimal, objects as they are.</summary>
        public object ToValue(object value)
        {
            if (value == null || value is DBNull)
                return DBNull.Value;
            // An object-typed attribute keeps the value as given, such as an OracleObject of the
            // nested type.
            if (TypeOwner != null)
                return value;
            // ClrTypeOf maps the declared name, with string as the fallback for names it does not
            // recognise: VARCHAR2 gives string and NUMBER gives decimal. The invariant culture
            // makes "1.5" convert the same way under any locale.
            return Convert.ChangeType(value, OracleTypes.ClrTypeOf(TypeName, typeof(string)), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>An object or collection type, read from the dictionary (ALL_TYPES, ALL_TYPE_ATTRS) through a connection.</summary>
    sealed class OracleObjectType
    {
        public string Owner, Name;
        public OracleTypeAttribute Element;
        public readonly List<OracleTypeAttribute> Attributes = new List<OracleTypeAttribute>();

        /// <summary>The type of that name; without an owner, the user's own type comes before others'.</summary>
        public static OracleObjectType Find(string typeName, OracleConnection connection)
        {
            // The name is upper-cased and split at dots, so "mdsys.sdo_geometry" gives owner MDSYS
            // and name SDO_GEOMETRY; without a dot no owner is bound.
            string[] parts = typeName.ToUpperInvariant().Split('.');
            OracleObjectType type = new OracleObjectType { Name = parts[parts.Length - 1] };
            // NVL(:OWNER, OWNER) matches any owner when none is given. The DECODE ordering puts
            // the user's own type first, so the first row read is the one chosen.
            OracleCommand command = new OracleCommand("SELECT OWNER, TYPECODE, ELEM_TYPE_NAME FROM SYS.ALL_TYPES " +
                "WHERE TYPE_NAME = :NAME AND OWNER = NVL(:OWNER, OWNER) ORDER BY DECODE(OWNER, USER, 0, 1)", connection);
            command.Parameters.Add("NAME", type.Name);
            command.Parameters.Add("OWNER", parts.Length > 1 ? parts[0] : null);
            using (OracleDataReader reader = command.ExecuteReader())
            {
                // When no row comes back, the error names the given owner or, if none was given,
                // the connected user.
                if (!reader.Read())
                    throw new OracleException(22303, string.Format("OCI-22303: type \"{0}\".\"{1}\" not found",
                        parts.Length > 1 ? parts[0] : connection.UserId.ToUpperInvariant(), type.Name));
                type.Owner = reader.GetString(0);
                // Only a COLLECTION gets an Element, and a non-null Element is what marks the type
                // as a collection in Read; object types leave Element null.
                if (reader.GetString(1) == "COLLECTION")
                    type.Element = new OracleTypeAttribute { TypeName = reader.GetString(2) };
            }
            // Attributes are read for the owner found above, in ATTR_NO order. This order fixes
            // the slots of OracleObject.values and the order of constructor arguments.
            command = new OracleCommand("SELECT ATTR_NAME, ATTR_TYPE_OWNER, ATTR_TYPE_NAME FROM SYS.ALL_TYPE_ATTRS " +
                "WHERE OWNER = :OWNER AND TYPE_NAME = :NAME ORDER BY ATTR_NO", connection);
            command.Parameters.Add("OWNER", type.Owner);
            command.Parameters.Add("NAME", type.Name);
            using (OracleDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    type.Attributes.Add(new OracleTypeAttribute {
                        Name = reader.GetString(0), TypeOwner = reader.IsDBNull(1) ? null : reader.GetString(1), TypeName = reader.GetString(2) });
            return type;
        }

        public int IndexOf(string name)
        {
            // The match ignores case, so "sdo_gtype" finds SDO_GTYPE.
            int i = Attributes.FindIndex(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
            // A missing name throws instead of returning -1, so callers can index values without
            // checking.
            if (i < 0)
                throw new IndexOutOfRangeException(name);
            return i;
        }

        /// <summary>OWNER.NAME(value, ...): NULL, numbers, 'quoted' text and nested constructors.</summary>
        public string Constructor(IEnumerable<object> values)
        {
            List<string> literals = new List<string>();
            foreach (object value in values)
                literals.Add(value is DBNull ? "NULL" : value is string ? "'" + ((string)value).Replace("'", "''") + "'"
                    : value is OracleObject && ((OracleObject)value).IsNull ? "NULL" : Convert.ToString(value, CultureInfo.InvariantCulture));
            // For example, owner MDSYS, name SDO_POINT_TYPE and values 1, 2, DBNull give
            // MDSYS.SDO_POINT_TYPE(1, 2, NULL).
            return Owner + "." + Name + "(" + string.Join(", ", literals) + ")";
        }

        /// <summary>A parameter value as the server takes it: objects and collections in constructor notation.</summary>
        public static object ToBind(object value)
        {
            // A null value and a NULL object both bind as DBNull; && binds tighter than ||.
            if (value == null || value is OracleObject && ((OracleObject)value).IsNull)
                return DBNull.Value;
            // Objects and collections are sent as constructor text, and any other value passes
            // through unchanged.
            return value is OracleObject || value is OracleArray ? value.ToString() : value;
        }

        /// <summary>A value of this type read back from its constructor notation.</summary>
        public object Parse(string text, OracleConnection connection)
        {
            // at is the read position shared by the recursive Read calls, and each call leaves it
            // just past its own closing bracket.
            int at = 0;
            return Read(Tokens(text), ref at, connection);
        }

        object Read(List<string> tokens, ref int at, OracleConnection connection)
        {
            OracleObject obj = Element == null ? new OracleObject(this) : null;
            OracleArray array = Element == null ? null : new OracleArray(this);
            // Skips the type name and its opening bracket: the tokens MDSYS.SDO_POINT_TYPE, (, 1
            // put the first value at index 2.
            at += 2;
            // The loop runs until the closing bracket; i counts values, and for objects it picks
            // the attribute by position.
            for (int i = 0; tokens[at] != ")"; i++)
            {
                // A collection uses its element description for every item, while an object takes
                // attribute i, so the text must list attributes in ATTR_NO order.
                OracleTypeAttribute slot = Element ?? Attributes[i];
                string token = tokens[at];
                object value;
                // A value is one of three things: NULL, accepted for any slot; a nested
                // constructor for an object-typed slot, which a recursive Read on that type reads
                // after Find looks the type up again in the dictionary, moving at past the whole
                // constructor; or a scalar literal.
                if (token == "NULL")
                {
                    value = DBNull.Value;
                    at++;
                }
                else if (slot.TypeOwner != null)
                    value = Find(slot.TypeOwner + "." + slot.TypeName, connection).Read(tokens, ref at, connection);
                else
                {
                    // A quoted token loses its outer quotes and has doubled quotes undone, so
                    // 'O''Neil' gives O'Neil. Any other token is read as a decimal, so 1.5E3 gives
                    // 1500.
                    value = token[0] == '\'' ? token.Substring(1, token.Length - 2).Replace("''", "'")
                        : (object)decimal.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
                    at++;
                }
                // Object slots are converted by the attribute's ToValue, and collection items go
                // through Add, which converts them as well.
                if (obj != null)
                    obj.values[i] = slot.ToValue(value);
                else
                    array.Add(value);
                // A comma between values is skipped; after the last value the loop condition sees
                // the closing bracket.
                if (tokens[at] == ",")
                    at++;
            }
            // Steps past the closing bracket so that an enclosing Read continues at the next comma
            // or bracket.
            at++;
            return (object)obj ?? array;
        }

        /// <summary>Splits constructor notation into names and numbers, 'quoted' text, and the signs ( ) ,.</summary>
        static List<string> Tokens(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                int start = i;
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                // Brackets and commas are single-character tokens.
                if (c == '(' || c == ')' || c == ',')
                    i++;
                else if (c == '\'')
                {
                    // Inside quotes a doubled quote is skipped as part of the text, and a single
                    // quote ends the token. The i++ after the loop includes that closing quote, so
                    // 'a''b' is one token of six characters.
                    for (i++; i < text.Length; i++)
                    {
                        if (text[i] != '\'')
                            continue;
                        if (i + 1 < text.Length && text[i + 1] == '\'')
                            i++;
                        else
                            break;
                    }
                    i++;
                }
                else
                    while (i < text.Length && "(), ".IndexOf(text[i]) < 0)
                        i++;
                // Every branch leaves i just past its token. An unquoted run stops only at a
                // bracket, a comma or a space, so MDSYS.SDO_POINT_TYPE stays one token and keeps
                // its dot.
                tokens.Add(text.Substring(start, i - start));
            }
            return tokens;
        }
    }
}
