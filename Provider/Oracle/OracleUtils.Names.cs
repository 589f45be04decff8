namespace JallaRel.Oracle
{
    public static partial class OracleUtils
    {
        /// <summary>
        /// The name as Oracle SQL writes it: as it is when Oracle would fold it to itself unquoted
        /// (upper case, a letter first, then letters, digits, _, $ or #), else in double quotes.
        /// </summary>
        public static string QuoteIfNeed(string name)
        {
            if (string.IsNullOrEmpty(name) || !OracleSchemaReader.ShouldBeQuoted(name))
                return name;
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>The name without the double quotes that QuoteIfNeed put round it.</summary>
        public static string UnQuote(string name)
        {
            if (name != null && name.Length >= 2 && name[0] == '"' && name[name.Length - 1] == '"')
                return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
            return name;
        }
    }
}
