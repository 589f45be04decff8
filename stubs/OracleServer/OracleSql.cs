// Part of the Oracle server stand-in: meets Oracle's SQL dialect on SQLite. Unquoted names fold
// to upper case as Oracle folds them, schema prefixes fall away (SQLite has one schema), the
// pseudo-columns USER and CURRENT_DATE become values, a ROWNUM limit becomes LIMIT, and
// Oracle's functions (and EXTRACT's form) are given to SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace JallaRel.OracleServerStandIn
{
    static class OracleSql
    {
        /// <summary>The first words of a statement, folded as Oracle folds them.</summary>
        public static string[] Words(string sql, int count)
        {
            List<string> words = new List<string>();
            foreach (string token in Tokens(sql))
            {
                if (words.Count == count)
                    break;
                if (token.Trim().Length > 0 && (char.IsLetter(token[0]) || token[0] == '"'))
                    words.Add(token[0] == '"' ? token : token.ToUpperInvariant());
            }
            return words.ToArray();
        }

        public static string ToSqlite(string sql, string user, Func<string, bool> isSchema)
        {
            List<string> tokens = Tokens(sql);
            StringBuilder result = new StringBuilder();
            Stack<string> limits = new Stack<string>();
            limits.Push(null);
            for (int i = 0; i < tokens.Count; i++)
            {
                string token = tokens[i];
                if (token == "(" || token == ")")
                    EndQueryLevel(token, result, limits);
                bool quoted = token[0] == '"';
                bool name = char.IsLetter(token[0]) || token[0] == '_' || quoted;
                bool bind = i > 0 && tokens[i - 1] == ":";
                if (!name || bind)
                {
                    result.Append(token);
                    continue;
                }
                string upper = quoted ? token : token.ToUpperInvariant();
                bool qualified = i + 1 < tokens.Count && tokens[i + 1] == ".";
                bool member = i > 0 && tokens[i - 1] == ".";
                if (qualified && !member && isSchema(quoted ? token.Trim('"') : upper))
                {
                    i++;
                    continue;
                }
                bool call = i + 1 < tokens.Count && tokens[i + 1] == "(";
                if (upper == "USER" && !member && !call)
                    result.Append("'").Append(user).Append("'");
                else if (upper == "CURRENT_DATE" && !member && !call)
                    result.Append("DATETIME('now', 'localtime')");
                else if (upper == "ROWNUM" && !member)
                    i = RownumLimit(tokens, i, result, limits);
                else if (upper == "EXTRACT" && call)
                    i = ExtractField(tokens, i, result, limits);
                else
                    result.Append(upper);

            }
            EndQueryLevel(")", result, limits);
            return result.ToString();
        }

        /// <summary>
        /// "ROWNUM &lt;= n" (or "&lt; n") in a WHERE keeps the first n rows of its query: the
        /// condition becomes true and the query level ends with LIMIT n.
        /// </summary>
        static int RownumLimit(List<string> tokens, int i, StringBuilder result, Stack<string> limits)
        {
            // ROWNUM becomes a LIMIT on the whole query level, placed after ORDER BY. So "WHERE
            // ROWNUM <= 5 ORDER BY X" becomes "WHERE 1 = 1 ORDER BY X LIMIT (5 )" and returns the
            // first five rows in X order. Oracle instead numbers rows before sorting, so it takes
            // any five rows and then sorts them.
            int at = Skip(tokens, i + 1);
            bool less = at < tokens.Count && tokens[at] == "<";
            bool equal = less && at + 1 < tokens.Count && tokens[at + 1] == "=";
            // Any other use, such as "ROWNUM = 1" or ROWNUM in a select list, throws ORA-00600
            // here, though Oracle accepts it.
            if (!less)
                throw new OracleServerException(600, "ROWNUM is only supported in a condition ROWNUM <= n");
            StringBuilder limit = new StringBuilder("(");
            int depth = 0;
            for (at = Skip(tokens, at + (equal ? 2 : 1)); at < tokens.Count; at++)
            {
                string token = tokens[at];
                depth += token == "(" ? 1 : token == ")" ? -1 : 0;
                string word = token.ToUpperInvariant();
                if (depth < 0 || (depth == 0 && (word == "AND" || word == "OR" || word == "ORDER" || word == "GROUP")))
                    break;
                limit.Append(token);
            }
            limits.Pop();
            limits.Push(limit.Append(equal ? ")" : ") - 1").ToString());
            result.Append("1 = 1 ");
            return at - 1;
        }

        /// <summary>"(" opens a query level, ")" ends one and writes the LIMIT a ROWNUM gave it.</summary>
        static void EndQueryLevel(string token, StringBuilder result, Stack<string> limits)
        {
            if (token == "(")
            {
                limits.Push(null);
                return;
            }
            string limit = limits.Pop();
            if (limit != null)
                result.Append(" LIMIT ").Append(limit);
        }

        /// <summary>EXTRACT(DAY FROM x) becomes EXTRACT('DAY', x).</summary>
        static int ExtractField(List<string> tokens, int i, StringBuilder result, Stack<string> limits)
        {
            limits.Push(null);
            int field = Skip(tokens, i + 2);
            int from = Skip(tokens, field + 1);
            result.Append("EXTRACT('").Append(tokens[field].ToUpperInvariant()).Append("', ");
            return from;
        }

        static int Skip(List<string> tokens, int i)
        {
            while (i < tokens.Count && tokens[i].Trim().Length == 0)
                i++;
            return i;
        }

        /// <summary>Splits SQL into names, quoted names, string literals, blanks and single signs.</summary>
        static List<string> Tokens(string sql)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '#'))
                        i++;
                }
                else if (c == '\'' || c == '"')
                {
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == c && i + 1 < sql.Length && sql[i + 1] == c)
                            i += 2;
                        else if (sql[i++] == c)
                            break;
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                        i++;
                }
                else
                    i++;
                tokens.Add(sql.Substring(start, i - start));
            }
            return tokens;
        }
    }

    /// <summary>Oracle's functions that the given SQL calls, as SQLite functions.</summary>
    static class OracleFunctions
    {
        static bool registered;

        public static void Register()
        {
            if (registered)
                return;
            foreach (Type type in typeof(OracleFunctions).GetNestedTypes(System.Reflection.BindingFlags.NonPublic))
                SqliteFunction.RegisterFunction(type);
            registered = true;
        }

        static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "NVL", Arguments = 2, FuncType = FunctionType.Scalar)]
        class Nvl : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? args[1] : args[0];
            }
        }

        /// <summary>DECODE(expr, search1, result1, ..., default): NULL matches NULL, as in Oracle.</summary>
        [SqliteFunction(Name = "DECODE", Arguments = -1, FuncType = FunctionType.Scalar)]
        class Decode : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                int i = 1;
                for (; i + 1 < args.Length; i += 2)
                    if (IsNull(args[0]) ? IsNull(args[i]) : !IsNull(args[i]) && Text(args[0]) == Text(args[i]))
                        return args[i + 1];
                return i < args.Length ? args[i] : null;
            }
        }

        [SqliteFunction(Name = "TO_DATE", Arguments = -1, FuncType = FunctionType.Scalar)]
        class ToDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                    return null;
                // Only YYYY, DD, HH24, MI and SS are rewritten for ParseExact, which wants an
                // exact match. Other elements such as MON pass on unchanged, while Oracle's
                // TO_DATE accepts them and lax separators. With no format, the text is read by
                // invariant rules rather than by NLS_DATE_FORMAT.
                DateTime date = args.Length > 1 && !IsNull(args[1])
                    ? DateTime.ParseExact(Text(args[0]), Text(args[1]).ToUpperInvariant().Replace("YYYY", "yyyy")
                        .Replace("DD", "dd").Replace("HH24", "HH").Replace("MI", "mm").Replace("SS", "ss"), CultureInfo.InvariantCulture)
                    : DateTime.Parse(Text(args[0]), CultureInfo.InvariantCulture);
                return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>EXTRACT(field FROM date), written EXTRACT('field', date) by ToSqlite.</summary>
        [SqliteFunction(Name = "EXTRACT", Arguments = 2, FuncType = FunctionType.Scalar)]
        class Extract : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]))
                    return null;
                DateTime date = DateTime.Parse(Text(args[1]), CultureInfo.InvariantCulture);
                // Every field not named in a case, TIMEZONE_HOUR for example, gives the seconds
                // here, where Oracle gives that field or an error.
                switch (Text(args[0]))
                {
                    case "YEAR": return date.Year;
                    case "MONTH": return date.Month;
                    case "DAY": return date.Day;
                    case "HOUR": return date.Hour;
                    case "MINUTE": return date.Minute;
                    default: return date.Second;
                }
            }
        }
    }
}
