using System;
using System.Collections.Generic;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Text;

namespace JallaRel.Common.Entity
{
  /// <summary>
  /// A piece of SQL text that is written out only when the whole command is done, so that names
  /// and statements can still change while the tree is translated.
  /// </summary>
  internal abstract class SqlFragment
  {
    internal abstract void WriteSql(StringBuilder sql, EntityCommandBase generator);
  }

  /// <summary>Writes the SQL of a canonical function that needs more than a rename.</summary>
  internal delegate SqlFragment FunctionTranslator(EntityCommandBase visitor, DbFunctionExpression functionExpr);

  /// <summary>A sequence of texts and fragments.</summary>
  internal class SqlBuilder : SqlFragment
  {
    readonly List<object> parts = new List<object>();

    public bool IsEmpty
    {
      get { return parts.Count == 0; }
    }

    public void Append(object part)
    {
      if (part != null)
        parts.Add(part);
    }

    public void AppendLine()
    {
      parts.Add("\n");
    }

    internal override void WriteSql(StringBuilder sql, EntityCommandBase generator)
    {
      foreach (object part in parts)
      {
        SqlFragment fragment = part as SqlFragment;
        if (fragment != null)
          fragment.WriteSql(sql, generator);
        else
          sql.Append(part);
      }
    }
  }

  /// <summary>
  /// One SELECT: the clauses are filled in as the relational expressions of the tree are visited,
  /// as long as the next expression still fits into the same statement (EnsureSqlFragment).
  /// </summary>
  internal class SelectStatement : SqlFragment
  {
    public readonly SqlBuilder Select = new SqlBuilder();
    public readonly SqlBuilder FromExpression = new SqlBuilder();
    public readonly List<Symbol> FromSymbols = new List<Symbol>();
    public readonly SqlBuilder Where = new SqlBuilder();
    public readonly SqlBuilder OrderBy = new SqlBuilder();

    /// <summary>The relational expressions already applied to this statement.</summary>
    public readonly List<DbExpressionKind> Clauses = new List<DbExpressionKind>();

    internal override void WriteSql(StringBuilder sql, EntityCommandBase generator)
    {
      sql.Append("SELECT ");
      if (Select.IsEmpty)
        sql.Append("*");
      else
        Select.WriteSql(sql, generator);
      WriteClause(sql, generator, "FROM", FromExpression);
      WriteClause(sql, generator, "WHERE", Where);
      WriteClause(sql, generator, "ORDER BY", OrderBy);
    }

    static void WriteClause(StringBuilder sql, EntityCommandBase generator, string keyword, SqlBuilder clause)
    {
      if (clause.IsEmpty)
        return;
      sql.Append("\n").Append(keyword).Append(" ");
      clause.WriteSql(sql, generator);
    }
  }

  /// <summary>A name in the SQL (a FROM alias or an output column) and the type it stands for.</summary>
  internal class Symbol : SqlFragment
  {
    public Symbol(string name, TypeUsage type)
    {
      Name = name;
      Type = type;
    }

    public string Name { get; private set; }

    public TypeUsage Type { get; private set; }

    internal override void WriteSql(StringBuilder sql, EntityCommandBase generator)
    {
      sql.Append(generator.QuoteIdentifier(Name));
    }
  }

  /// <summary>
  /// The symbol of a join: its inputs keep their own aliases (Column), so a property of the join
  /// names one of them. The provider marks a join it wraps into a subquery (IsUnnest) with the
  /// columns listed there (RenameColumn, OutputColumnsRenameMapping).
  /// </summary>
  internal class JoinSymbol : Symbol
  {
    public JoinSymbol(string name, TypeUsage type, List<Symbol> column)
      : base(name, type)
    {
      Column = column;
      OutputColumnsRenameMapping = new Dictionary<string, Symbol>();
    }

    public List<Symbol> Column { get; private set; }

    public bool IsUnnest { get; set; }

    public List<Symbol> RenameColumn { get; set; }

    public Dictionary<string, Symbol> OutputColumnsRenameMapping { get; set; }
  }

  /// <summary>The variables of the tree bound to symbols, one scope per statement being built.</summary>
  internal class SymbolTable
  {
    readonly List<Dictionary<string, Symbol>> scopes = new List<Dictionary<string, Symbol>>();

    public void EnterScope()
    {
      scopes.Add(new Dictionary<string, Symbol>(StringComparer.OrdinalIgnoreCase));
    }

    public void ExitScope()
    {
      scopes.RemoveAt(scopes.Count - 1);
    }

    public void Add(string name, Symbol symbol)
    {
      scopes[scopes.Count - 1][name] = symbol;
    }

    public Symbol Lookup(string name)
    {
      Symbol symbol;
      for (int i = scopes.Count - 1; i >= 0; i--)
        if (scopes[i].TryGetValue(name, out symbol))
          return symbol;
      throw new InvalidOperationException("Variable '" + name + "' is not bound.");
    }
  }
}
