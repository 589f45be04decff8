using System;
using System.Globalization;

namespace JallaRel.Oracle
{
    public partial class OracleDataReader
    {
        /// <summary>The value of a column of an object type; a NULL column gives a NULL object of that type.</summary>
        public OracleObject GetOracleObject(int ordinal)
        {
            OracleObjectType type = OracleObjectType.Find(GetDataTypeName(ordinal), connection);
            if (IsDBNull(ordinal))
                return new OracleObject(type) { IsNull = true };
            return (OracleObject)type.Parse(Convert.ToString(inner.GetValue(ordinal), CultureInfo.InvariantCulture), connection);
        }
    }
}
