// Part of the Oracle server stand-in: object types. Their dictionary rows (ALL_TYPES,
// ALL_TYPE_ATTRS) are real tables; a column of an object type keeps its declared type name and
// holds each value as the client sends it (Oracle's constructor notation), a NULL object as NULL.
using System.Collections.Generic;

namespace JallaRel.OracleServerStandIn
{
    public partial class OracleSession
    {
        /// <summary>DROP TYPE takes the type out of the dictionary; SQLite itself has no types.</summary>
        bool DropType(string sql)
        {
            string[] words = OracleSql.Words(OracleSql.ToSqlite(sql, User, IsSchema), 3);
            if (words.Length < 3 || words[0] != "DROP" || words[1] != "TYPE")
                return false;
            Dictionary<string, object> binds = new Dictionary<string, object> { { "n", words[2] } };
            Run("DELETE FROM ALL_TYPE_ATTRS WHERE TYPE_NAME = :n", binds, c => c.ExecuteNonQuery());
            Run("DELETE FROM ALL_TYPES WHERE TYPE_NAME = :n", binds, c => c.ExecuteNonQuery());
            return true;
        }
    }
}
