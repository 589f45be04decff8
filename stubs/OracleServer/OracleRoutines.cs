// Part of the Oracle server stand-in: stored procedures and functions. CREATE PROCEDURE and CREATE
// FUNCTION enter the routine and its arguments in the dictionary (ALL_OBJECTS, ALL_ARGUMENTS) as
// Oracle does; their bodies are not kept, as stored procedures do not run on this server.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JallaRel.OracleServerStandIn
{
    public partial class OracleSession
    {
        static readonly Regex Routine = new Regex(@"^\s*CREATE\s+(OR\s+REPLACE\s+)?(PROCEDURE|FUNCTION)\s+(\w+\.)?(?<name>\w+)\s*(\((?<args>[^)]*)\))?\s*(RETURN\s+(?<return>\w+))?", RegexOptions.IgnoreCase);
        static readonly Regex Argument = new Regex(@"^\s*(?<name>\w+)\s+(?<mode>IN\s+OUT|IN|OUT)?\s*(NOCOPY\s+)?(?<type>\w+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// A plain CREATE over an existing routine replaces it here, while Oracle fails with
        /// ORA-00955. Any schema prefix is ignored, so the routine and its arguments are entered
        /// for the session user.
        /// </summary>
        bool CreateRoutine(string sql)
        {
            Match routine = Routine.Match(sql);
            if (!routine.Success)
                return false;
            string name = routine.Groups["name"].Value.ToUpperInvariant();
            Run("DELETE FROM ALL_ARGUMENTS WHERE OWNER = :o AND OBJECT_NAME = :n", new Dictionary<string, object> { { "o", User }, { "n", name } }, c => c.ExecuteNonQuery());
            if (routine.Groups["return"].Success)
                AddArgument(name, null, 0, "OUT", routine.Groups["return"].Value);
            string[] arguments = routine.Groups["args"].Success ? routine.Groups["args"].Value.Split(',') : new string[0];
            for (int i = 0; i < arguments.Length; i++)
            {
                Match argument = Argument.Match(arguments[i]);
                string mode = argument.Groups["mode"].Success ? Regex.Replace(argument.Groups["mode"].Value.ToUpperInvariant(), @"\s+", "/") : "IN";
                AddArgument(name, argument.Groups["name"].Value.ToUpperInvariant(), i + 1, mode, argument.Groups["type"].Value);
            }
            RecordObject(sql);
            return true;
        }

        void AddArgument(string routine, string name, int position, string mode, string type)
        {
            Run("INSERT INTO ALL_ARGUMENTS (OWNER, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES (:o, :r, :n, :p, :s, :t, :m)",
                new Dictionary<string, object> { { "o", User }, { "r", routine }, { "n", name }, { "p", position }, { "s", position + 1 }, { "t", type.ToUpperInvariant() }, { "m", mode } },
                c => c.ExecuteNonQuery());
        }
    }
}
