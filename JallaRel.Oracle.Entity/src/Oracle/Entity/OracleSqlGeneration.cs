using JallaRel.Common.Entity;

namespace JallaRel.Oracle.Entity
{
  /// <summary>Oracle's names: every identifier is quoted, so it keeps its case.</summary>
  internal static class OracleNaming
  {
    public static string QuoteName(string name)
    {
      return "\"" + name.Replace("\"", "\"\"") + "\"";
    }
  }

  /// <summary>The statements the Oracle generator builds (its limits go into their WHERE).</summary>
  internal class OracleSelectStatement : SelectStatement
  {
  }

  /// <summary>Oracle's INSERT, UPDATE and DELETE: quoted names and :name parameters.</summary>
  internal class OracleEntityDmlSqlGenerator : DmlTranslator
  {
    protected override string QuoteIdentifier(string name)
    {
      return OracleNaming.QuoteName(name);
    }

    protected override string ParameterMarker(string name)
    {
      return ":" + name;
    }
  }
}
