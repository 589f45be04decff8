// Part of the Oracle server stand-in: CREATE [OR REPLACE] TYPE name AS OBJECT (attribute type, ...)
// puts the type into the dictionary (ALL_TYPES, ALL_TYPE_ATTRS) under the session's user.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JallaRel.OracleServerStandIn
{
    public partial class OracleSession
    {
        bool CreateType(string sql)
        {
            Match match = Regex.Match(OracleSql.ToSqlite(sql, User, IsSchema),
                @"^\s*CREATE\s+(?:OR\s+REPLACE\s+)?TYPE\s+(""[^""]+""|\w+)\s+AS\s+OBJECT\s*\((.*)\)\s*;?\s*$", RegexOptions.Singleline);
            if (!match.Success)
                return false;
            string name = match.Groups[1].Value.Trim('"');
            List<string[]> attributes = new List<string[]>();
            // Sizes are dropped: VARCHAR2(30) is kept as VARCHAR2, where Oracle records the
            // length.
            foreach (Match attribute in Regex.Matches(match.Groups[2].Value, @"(""[^""]+""|\w+)\s+(\w+)(?:\s*\([^)]*\))?"))
                attributes.Add(new[] { attribute.Groups[1].Value.Trim('"'), attribute.Groups[2].Value });
            Dictionary<string, object> binds = new Dictionary<string, object> { { "o", User }, { "n", name }, { "c", attributes.Count } };
            // The old rows go even without OR REPLACE; Oracle refuses a name already in use.
            Run("DELETE FROM ALL_TYPE_ATTRS WHERE OWNER = :o AND TYPE_NAME = :n", binds, c => c.ExecuteNonQuery());
            Run("DELETE FROM ALL_TYPES WHERE OWNER = :o AND TYPE_NAME = :n", binds, c => c.ExecuteNonQuery());
            Run("INSERT INTO ALL_TYPES (OWNER, TYPE_NAME, TYPECODE, ATTRIBUTES) VALUES (:o, :n, 'OBJECT', :c)", binds, c => c.ExecuteNonQuery());
            for (int i = 0; i < attributes.Count; i++)
                Run("INSERT INTO ALL_TYPE_ATTRS (OWNER, TYPE_NAME, ATTR_NAME, ATTR_TYPE_NAME, ATTR_NO) VALUES (:o, :n, :a, :t, :i)",
                    new Dictionary<string, object> { { "o", User }, { "n", name }, { "a", attributes[i][0] }, { "t", attributes[i][1] }, { "i", i + 1 } },
                    c => c.ExecuteNonQuery());
            return true;
        }
    }
}
