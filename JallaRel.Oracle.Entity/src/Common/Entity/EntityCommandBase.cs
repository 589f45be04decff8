/*
 * Translates an Entity Framework query command tree into one SQL text, and wraps the store command
 * that runs it. CreateCommandText visits the tree. Each relational node (filter, project, sort)
 * goes through EnterInput, which keeps adding to its input's SelectStatement while
 * EnsureSqlFragment accepts the node's kind, and otherwise nests that statement as a parenthesized
 * subquery. Scalar nodes return SqlBuilder fragments that are appended into a statement's clauses,
 * and variable references resolve through the shared SymbolTable, whose scopes must be entered and
 * exited in pairs. The nested EntityCommand and EntityDataReader forward to an inner provider
 * command and reader, which use the column types CreateCommandText reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace JallaRel.Common.Entity
{
  /// <summary>
  /// The provider's SQL generator: turns a query command tree into one SELECT statement. Each
  /// relational expression is added to the statement its input built while it still fits there
  /// (EnsureSqlFragment); otherwise that statement becomes a subquery of a new one. Variables of
  /// the tree are bound to the symbols (aliases) of the FROM clause in a scoped symbol table.
  /// The store-specific parts (functions, casts, constants, limits, parameter markers, quoting)
  /// are left to the provider's subclass.
  /// </summary>
  internal abstract class EntityCommandBase : DbExpressionVisitor<SqlFragment>
  {
    /// <summary>
    /// Visit(DbFunctionExpression) reads this for canonical functions that have no handler, looking
    /// keys up by the lowercased function name, so keys only match if they are lowercase.
    /// </summary>
    protected Dictionary<string, string> _canonicalFunctionsMap;
    /// <summary>
    /// Looked up before _canonicalFunctionsMap with the same lowercased key, so a handler takes
    /// precedence over a plain rename.
    /// </summary>
    protected Dictionary<string, FunctionTranslator> _canonicalFunctionHandlers;
    protected readonly Dictionary<string, int> _variableNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Shared by the whole translation; every EnterScope must be matched by an ExitScope, or
    /// bindings from one input leak into the next.
    /// </summary>
    protected readonly SymbolTable _symbolTable = new SymbolTable();
    protected readonly Stack<SelectStatement> _selectStatementStack = new Stack<SelectStatement>();
    /// <summary>
    /// Feeds NewAlias; it is never reset, so aliases keep rising across CreateCommandText calls on
    /// the same instance.
    /// </summary>
    int aliasCount;

    #region What the store's generator supplies

    /// <summary>
    /// Called at the start of every CreateCommandText before any node is visited, so anything
    /// Visit(DbFunctionExpression) reads from the two function dictionaries can be set up here.
    /// </summary>
    protected abstract void InitializeTranslators();

    /// <summary>
    /// Every statement the base builds (input, subquery wrapper, join) comes from here, so the
    /// store can supply its own SelectStatement type.
    /// </summary>
    protected abstract SelectStatement CreateSelectStatement();

    /// <summary>
    /// Used at write time by Symbol.WriteSql for aliases, and directly for column names and table
    /// names.
    /// </summary>
    internal abstract string QuoteIdentifier(string name);

    /// <summary>
    /// Receives the already visited argument fragment as value, and the cast's result type.
    /// </summary>
    protected abstract void AppendCast(SqlBuilder sql, object value, TypeUsage sourceCspaceType);

    /// <summary>Appends the alias of a FROM input to the statement and, for a new frame, binds the variable to it.</summary>
    protected abstract void AddFromClause(SelectStatement frame, string variableName, Symbol fragment, bool newFrame);

    protected abstract SqlFragment VisitNewInstance(DbNewInstanceExpression expression);

    public abstract SqlFragment VisitApply(DbApplyExpression expression);

    public abstract SqlFragment VisitParameterReference(DbParameterReferenceExpression expression);

    /// <summary>
    /// EnsureSqlFragment lets a limit join a statement only while its ORDER BY is empty.
    /// </summary>
    public abstract SqlFragment VisitLimit(DbLimitExpression expression);

    public abstract SqlFragment VisitSkip(DbSkipExpression expression);

    #endregion

    /// <summary>
    /// The SQL of a query tree, and the type of each result column as the reader reads it
    /// ("int", "decimal", "bool", "DATE", or the type's own name).
    /// </summary>
    internal string CreateCommandText(DbQueryCommandTree tree, out List<string> columnTypes)
    {
      // Re-run on each call, before the root scope opens.
      InitializeTranslators();
      // Root scope for the whole tree; ExitScope below restores the table's previous depth.
      _symbolTable.EnterScope();
      // orderedInPlace true keeps a top-level ORDER BY on the outermost statement instead of
      // wrapping it.
      SelectStatement statement = VisitExpressionEnsureSqlStatement(tree.Query, true);
      _symbolTable.ExitScope();

      // One entry per property of the result row type, in property order, which is also the order
      // Visit(DbProjectExpression) writes the columns in; a row {Id Int32, Name String} gives
      // ["int", "String"].
      columnTypes = new List<string>();
      foreach (EdmProperty column in TypeHelper.GetUsageProperties(TypeHelper.GetCollectionElementType(tree.Query.ResultType)))
      {
        columnTypes.Add(ColumnType(column.TypeUsage));
      }
      // Text is produced only now, after the whole tree is visited, so identifiers are quoted at
      // this point.
      StringBuilder sql = new StringBuilder();
      statement.WriteSql(sql, this);
      return sql.ToString();
    }

    /// <summary>
    /// Only Int32, Decimal, Boolean and DateTime get special names; any other type yields its EDM
    /// name, e.g. Int64 gives "Int64".
    /// </summary>
    static string ColumnType(TypeUsage type)
    {
      PrimitiveTypeKind kind;
      if (TypeHelper.TryGetPrimitiveKind(type, out kind))
      {
        switch (kind)
        {
          case PrimitiveTypeKind.Int32: return "int";
          case PrimitiveTypeKind.Decimal: return "decimal";
          case PrimitiveTypeKind.Boolean: return "bool";
          case PrimitiveTypeKind.DateTime: return "DATE";
        }
      }
      return type.EdmType.Name;
    }

    /// <summary>
    /// The name comes from the key, and the DbType is set from the TypeUsage by TypeHelper.
    /// </summary>
    internal static void ConfigureParameter(DbParameter parameter, KeyValuePair<string, TypeUsage> p)
    {
      parameter.ParameterName = p.Key;
      TypeHelper.SetParameterDbType(parameter, p.Value);
    }

    /// <summary>The table of a store entity set, or its defining query in parentheses.</summary>
    internal static string TableName(EntitySetBase entitySet, Func<string, string> quote)
    {
      // A defining query wins over Schema and Table, and is returned in parentheses so it can
      // stand in a FROM clause.
      string definingQuery = MetadataValue(entitySet, "DefiningQuery");
      if (definingQuery != null)
      {
        return "(" + definingQuery + ")";
      }
      // With Schema "HR", no Table and set name "Emp", the result is quote("HR") + "." +
      // quote("Emp"); an empty or missing schema leaves the table name alone.
      string schema = MetadataValue(entitySet, "Schema");
      string table = MetadataValue(entitySet, "Table") ?? entitySet.Name;
      return string.IsNullOrEmpty(schema) ? quote(table) : quote(schema) + "." + quote(table);
    }

    /// <summary>
    /// Case-sensitive lookup (the false argument is ignoreCase); null when the property is missing
    /// or its value is not a string.
    /// </summary>
    static string MetadataValue(MetadataItem item, string name)
    {
      MetadataProperty property;
      return item.MetadataProperties.TryGetValue(name, false, out property) ? property.Value as string : null;
    }

    /// <summary>
    /// Doubles embedded quotes, so O'Brien becomes 'O''Brien'; value must not be null, since
    /// Replace is called on it.
    /// </summary>
    protected static string QuoteString(string value)
    {
      return "'" + value.Replace("'", "''") + "'";
    }

    protected TypeUsage GetIntegerType()
    {
      return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Int32));
    }

    /// <summary>
    /// Pre-increment, so the first alias is T1, then T2, and so on.
    /// </summary>
    string NewAlias()
    {
      return "T" + (++aliasCount).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A null fragment is skipped by SqlBuilder.Append, which leaves just "()".
    /// </summary>
    static SqlBuilder Parenthesize(object fragment)
    {
      SqlBuilder result = new SqlBuilder();
      result.Append("(");
      result.Append(fragment);
      result.Append(")");
      return result;
    }

    #region Statements

    /// <summary>
    /// Whether a relational expression of the given kind can be added to the statement as it is;
    /// if so, the statement records it. When not, the caller wraps the statement into a subquery.
    /// </summary>
    protected bool EnsureSqlFragment(SelectStatement statement, DbExpressionKind kind)
    {
      // An empty SELECT list means no projection has been applied yet; a filter or sort above a
      // projection refers to projected names, which only an outer statement can see.
      bool plain = statement.Select.IsEmpty;
      bool fits;
      switch (kind)
      {
        case DbExpressionKind.Filter:
          // A filter on a limited statement must act on the limited rows, so it cannot share that
          // statement's WHERE.
          fits = plain && !statement.Clauses.Contains(DbExpressionKind.Limit);
          break;
        case DbExpressionKind.Sort:
          // A statement holds one ORDER BY, so a second sort needs a subquery.
          fits = plain && statement.OrderBy.IsEmpty;
          break;
        case DbExpressionKind.Limit:
          // A limit ignores the SELECT list and only requires that no ORDER BY has been set;
          // VisitExpressionEnsureSqlStatement uses this kind to test for an ordered statement.
          fits = statement.OrderBy.IsEmpty;
          break;
        default:
          // Project and any other kind fit only a statement with an empty SELECT list, so a second
          // projection always nests the first.
          fits = plain;
          break;
      }
      if (fits)
      {
        // Recording the kind is a side effect of a successful check; later checks read Clauses
        // (the Limit test for filters, the empty-Clauses test in AddJoinInput).
        statement.Clauses.Add(kind);
      }
      return fits;
    }

    /// <summary>
    /// The statement of an expression. With orderedInPlace false, a statement whose rows come out
    /// of its ORDER BY is made a subquery, so that a condition added to the WHERE of the result
    /// applies to the ordered rows.
    /// </summary>
    protected SelectStatement VisitExpressionEnsureSqlStatement(DbExpression expression, bool orderedInPlace)
    {
      SelectStatement statement = (SelectStatement)expression.Accept(this);
      // The test uses the Limit rule, so only a statement with an ORDER BY is wrapped under a
      // fresh alias; when it fits, Limit is recorded in Clauses, and a later filter on the same
      // statement will nest it.
      if (!orderedInPlace && !EnsureSqlFragment(statement, DbExpressionKind.Limit))
      {
        Symbol symbol;
        statement = VisitInputExpressionEnsureSqlStatement(statement, NewAlias(), TypeHelper.GetCollectionElementType(expression.ResultType), out symbol);
      }
      return statement;
    }

    /// <summary>
    /// Keeps any ORDER BY in place, as CreateCommandText does.
    /// </summary>
    protected SelectStatement Enframe(DbExpression expression)
    {
      return VisitExpressionEnsureSqlStatement(expression, true);
    }

    /// <summary>
    /// The statement an input expression goes on in, and the symbol its variable stands for: the
    /// input's own statement and FROM symbol, or a new statement over the table.
    /// </summary>
    protected SelectStatement VisitInputExpression(DbExpression input, string variableName, TypeUsage variableType, out Symbol symbol)
    {
      // A scan yields a SqlBuilder with the table name, not a statement, so it always gets a new
      // statement below.
      SqlFragment result = input.Accept(this);
      SelectStatement statement = result as SelectStatement;
      // Reused only with exactly one FROM symbol, which includes a join statement, whose one
      // symbol is its JoinSymbol.
      if (statement != null && statement.FromSymbols.Count == 1)
      {
        symbol = statement.FromSymbols[0];
        return statement;
      }
      statement = CreateSelectStatement();
      // A table name is written bare; any other fragment, such as a UNION ALL builder or a
      // statement with several FROM symbols, is parenthesized as a subquery.
      statement.FromExpression.Append(input.ExpressionKind == DbExpressionKind.Scan ? result : Parenthesize(result));
      symbol = new Symbol(variableName, variableType);
      // newFrame false only writes the alias; the variable is bound later, in EnterInput, inside
      // the node's own scope.
      AddFromClause(statement, variableName, symbol, false);
      return statement;
    }

    /// <summary>A new statement that reads the given one as a subquery named variableName.</summary>
    protected SelectStatement VisitInputExpressionEnsureSqlStatement(SelectStatement inner, string variableName, TypeUsage variableType, out Symbol symbol)
    {
      // The alias and its type describe the subquery's rows; the caller passes the collection
      // element type.
      symbol = new Symbol(variableName, variableType);
      SelectStatement statement = CreateSelectStatement();
      statement.FromExpression.Append(Parenthesize(inner));
      AddFromClause(statement, variableName, symbol, false);
      return statement;
    }

    /// <summary>
    /// newFrame true also binds the variable, so it must be called after the scope for the node is
    /// entered.
    /// </summary>
    protected void AddFromSymbol(SelectStatement statement, string variableName, Symbol symbol)
    {
      AddFromClause(statement, variableName, symbol, true);
    }

    /// <summary>Lists every column of the statement's FROM inputs in its SELECT.</summary>
    protected List<Symbol> WriteKeyColumnsAndPopulateColumnSource(SelectStatement statement)
    {
      // For each FROM symbol, each property of its type is listed as alias.column AS column, e.g.
      // T1 with Id and Name gives T1.Id AS Id, T1.Name AS Name (quoted); the new column symbols
      // come back in that order.
      List<Symbol> columns = new List<Symbol>();
      foreach (Symbol from in statement.FromSymbols)
      {
        foreach (EdmProperty property in TypeHelper.GetUsageProperties(from.Type))
        {
          Symbol symbol = new Symbol(property.Name, property.TypeUsage);
          if (!statement.Select.IsEmpty)
          {
            statement.Select.Append(", ");
          }
          statement.Select.Append(from);
          statement.Select.Append("." + QuoteIdentifier(property.Name) + " AS ");
          statement.Select.Append(symbol);
          columns.Add(symbol);
        }
      }
      return columns;
    }

    protected void AddSortKeys(SqlBuilder orderBy, IList<DbSortClause> sortKeys)
    {
      // Keys are comma-separated, e.g. a ASC, b DESC; key expressions are visited in the current
      // scope, so the input's variable must still be bound.
      string separator = "";
      foreach (DbSortClause key in sortKeys)
      {
        orderBy.Append(separator);
        orderBy.Append(key.Expression.Accept(this));
        orderBy.Append(key.Ascending ? " ASC" : " DESC");
        separator = ", ";
      }
    }

    /// <summary>Visits one input of a relational expression and binds its variable for the body.</summary>
    SelectStatement EnterInput(DbExpressionBinding input, DbExpressionKind kind)
    {
      Symbol symbol;
      SelectStatement statement = VisitInputExpression(input.Expression, input.VariableName, input.VariableType, out symbol);
      // When the node does not fit, the input's statement becomes a subquery named after the
      // variable; a fresh statement accepts every kind, so the kind is recorded directly.
      if (!EnsureSqlFragment(statement, kind))
      {
        statement = VisitInputExpressionEnsureSqlStatement(statement, input.VariableName, input.VariableType, out symbol);
        statement.Clauses.Add(kind);
      }
      // The variable is visible only in this scope, which ExitInput closes after the node's body
      // has been visited; e.g. a filter over a projection yields SELECT * FROM (SELECT ...) x
      // WHERE (...).
      _symbolTable.EnterScope();
      AddFromSymbol(statement, input.VariableName, symbol);
      return statement;
    }

    void ExitInput()
    {
      _symbolTable.ExitScope();
    }

    public override SqlFragment Visit(DbScanExpression expression)
    {
      SqlBuilder result = new SqlBuilder();
      // Only the table text; VisitInputExpression or AddJoinInput turns it into a FROM item.
      result.Append(TableName(expression.Target, QuoteIdentifier));
      return result;
    }

    public override SqlFragment Visit(DbFilterExpression expression)
    {
      SelectStatement statement = EnterInput(expression.Input, DbExpressionKind.Filter);
      // The predicate is visited while the input variable is bound, and parenthesized in the
      // WHERE.
      statement.Where.Append(Parenthesize(expression.Predicate.Accept(this)));
      ExitInput();
      return statement;
    }

    public override SqlFragment Visit(DbProjectExpression expression)
    {
      SelectStatement statement = EnterInput(expression.Input, DbExpressionKind.Project);
      // The projection is cast to a row constructor, so any other projection throws
      // InvalidCastException; argument i is named after property i of the row type.
      DbNewInstanceExpression row = (DbNewInstanceExpression)expression.Projection;
      IList<EdmProperty> columns = TypeHelper.GetUsageProperties(row.ResultType);
      for (int i = 0; i < row.Arguments.Count; i++)
      {
        if (i > 0)
        {
          statement.Select.Append(", ");
        }
        statement.Select.Append(row.Arguments[i].Accept(this));
        statement.Select.Append(" AS ");
        statement.Select.Append(new Symbol(columns[i].Name, columns[i].TypeUsage));
      }
      ExitInput();
      return statement;
    }

    public override SqlFragment Visit(DbSortExpression expression)
    {
      SelectStatement statement = EnterInput(expression.Input, DbExpressionKind.Sort);
      // The sort keys are visited while the input variable is bound, and written into this
      // statement's ORDER BY.
      AddSortKeys(statement.OrderBy, expression.SortOrder);
      ExitInput();
      return statement;
    }

    /// <summary>
    /// The inputs of a join keep their own aliases in one FROM clause; a join on the left is
    /// written out in place, any other statement becomes a subquery.
    /// </summary>
    public override SqlFragment Visit(DbJoinExpression expression)
    {
      DbExpressionBinding[] inputs = { expression.Left, expression.Right };
      SelectStatement statement = CreateSelectStatement();
      // Both variables are bound in this scope for the ON condition only; after ExitScope they are
      // reached through the JoinSymbol.
      _symbolTable.EnterScope();
      List<Symbol> symbols = new List<Symbol>();
      for (int i = 0; i < inputs.Length; i++)
      {
        if (i > 0)
        {
          statement.FromExpression.AppendLine();
          // The keyword goes before the second input, giving e.g. Emp e INNER JOIN Dept d ON ...
          statement.FromExpression.Append(JoinKeyword(expression.ExpressionKind));
        }
        // Only the first input may be flattened into this FROM clause.
        Symbol symbol = AddJoinInput(statement, inputs[i], i == 0);
        symbols.Add(symbol);
        _symbolTable.Add(inputs[i].VariableName, symbol);
      }
      statement.FromExpression.Append(" ON ");
      statement.FromExpression.Append(expression.JoinCondition.Accept(this));
      _symbolTable.ExitScope();
      // The join's single FROM symbol holds each input's symbol, so VisitInputExpression can reuse
      // the statement and Visit(DbPropertyExpression) can resolve a column to one input's alias.
      statement.FromSymbols.Add(new JoinSymbol(NewAlias(), TypeHelper.GetCollectionElementType(expression.ResultType), symbols));
      return statement;
    }

    /// <summary>
    /// DbJoinExpression only comes as inner, left outer or full outer join, so the default branch
    /// covers FullOuterJoin.
    /// </summary>
    static string JoinKeyword(DbExpressionKind kind)
    {
      switch (kind)
      {
        case DbExpressionKind.InnerJoin: return "INNER JOIN ";
        case DbExpressionKind.LeftOuterJoin: return "LEFT OUTER JOIN ";
        default: return "FULL OUTER JOIN ";
      }
    }

    Symbol AddJoinInput(SelectStatement statement, DbExpressionBinding input, bool first)
    {
      SqlFragment result = input.Expression.Accept(this);
      SelectStatement inner = result as SelectStatement;
      Symbol symbol;
      // A non-statement input is written as table alias, or as (fragment) alias if it is not a
      // scan.
      if (inner == null)
      {
        statement.FromExpression.Append(input.Expression.ExpressionKind == DbExpressionKind.Scan ? result : Parenthesize(result));
        statement.FromExpression.Append(" ");
        symbol = new Symbol(input.VariableName, input.VariableType);
        statement.FromExpression.Append(symbol);
        return symbol;
      }
      JoinSymbol join = inner.FromSymbols.Count == 1 ? inner.FromSymbols[0] as JoinSymbol : null;
      // A left input that is a join with no clauses, WHERE or SELECT has its FROM text copied in
      // place, giving a INNER JOIN b ON ... INNER JOIN c ON ...; the returned symbol takes this
      // variable's name but keeps the inner inputs, so properties still reach their aliases.
      if (first && join != null && inner.Clauses.Count == 0 && inner.Where.IsEmpty && inner.Select.IsEmpty)
      {
        statement.FromExpression.Append(inner.FromExpression);
        return new JoinSymbol(input.VariableName, input.VariableType, join.Column);
      }
      // Otherwise the input is wrapped as (SELECT ...) alias; only the wrapper's FROM text is
      // copied, which already holds the alias from AddFromClause.
      SelectStatement wrapper = VisitInputExpressionEnsureSqlStatement(inner, input.VariableName, input.VariableType, out symbol);
      statement.FromExpression.Append(wrapper.FromExpression);
      return symbol;
    }

    #endregion

    #region Scalars

    public override SqlFragment Visit(DbExpression expression)
    {
      // Accept dispatches to the overload for the node's concrete type.
      return expression.Accept(this);
    }

    static SqlFragment Unsupported(DbExpression expression)
    {
      // Always throws; the SqlFragment return type lets each unsupported Visit stay a one-line
      // return.
      throw new NotSupportedException(string.Format("'{0}' expressions are not supported.", expression.ExpressionKind));
    }

    public override SqlFragment Visit(DbVariableReferenceExpression expression)
    {
      // Returns the bound Symbol itself, which writes as its quoted alias; an unbound name makes
      // Lookup throw.
      return _symbolTable.Lookup(expression.VariableName);
    }

    /// <summary>A column of a symbol, or one input of a join, which keeps its own alias.</summary>
    public override SqlFragment Visit(DbPropertyExpression expression)
    {
      // For x.Left.Id, x yields the JoinSymbol, .Left picks the input symbol named Left, and .Id
      // writes "Left"."Id".
      SqlFragment instance = expression.Instance.Accept(this);
      string name = expression.Property.Name;
      JoinSymbol join = instance as JoinSymbol;
      if (join != null)
      {
        // Case-sensitive match on the input's name; if no input matches, First throws
        // InvalidOperationException.
        return join.Column.First(c => c.Name == name);
      }
      SqlBuilder result = new SqlBuilder();
      result.Append(instance);
      result.Append("." + QuoteIdentifier(name));
      return result;
    }

    public virtual SqlFragment VisitConstant(DbConstantExpression expression)
    {
      PrimitiveTypeKind kind;
      TypeHelper.TryGetPrimitiveKind(expression.ResultType, out kind);
      object value = expression.Value;
      SqlBuilder result = new SqlBuilder();
      switch (kind)
      {
        case PrimitiveTypeKind.String:
          // Strings go through QuoteString, so it's becomes 'it''s'.
          result.Append(QuoteString((string)value));
          break;
        case PrimitiveTypeKind.Byte:
        case PrimitiveTypeKind.SByte:
        case PrimitiveTypeKind.Int16:
        case PrimitiveTypeKind.Int32:
        case PrimitiveTypeKind.Int64:
        case PrimitiveTypeKind.Decimal:
          // Invariant culture keeps the decimal point, so 1.5 is written as 1.5 on every machine.
          result.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
          break;
        default:
          // Any other kind, such as Boolean, DateTime or Double, throws here unless a subclass
          // overrides this virtual method.
          throw new NotSupportedException(string.Format("Constants of type '{0}' are not supported.", kind));
      }
      return result;
    }

    public override SqlFragment Visit(DbConstantExpression expression)
    {
      return VisitConstant(expression);
    }

    public override SqlFragment Visit(DbParameterReferenceExpression expression)
    {
      return VisitParameterReference(expression);
    }

    public override SqlFragment Visit(DbCastExpression expression)
    {
      SqlBuilder result = new SqlBuilder();
      // The argument is visited first, then the subclass writes the cast around it.
      AppendCast(result, expression.Argument.Accept(this), expression.ResultType);
      return result;
    }

    SqlBuilder Operation(string before, DbExpression left, string between, DbExpression right, string after)
    {
      SqlBuilder result = new SqlBuilder();
      result.Append(before);
      result.Append(left.Accept(this));
      if (right != null)
      {
        result.Append(between);
        result.Append(right.Accept(this));
      }
      result.Append(after);
      return result;
    }

    public override SqlFragment Visit(DbComparisonExpression expression)
    {
      string op;
      switch (expression.ExpressionKind)
      {
        case DbExpressionKind.Equals: op = " = "; break;
        case DbExpressionKind.NotEquals: op = " <> "; break;
        case DbExpressionKind.LessThan: op = " < "; break;
        case DbExpressionKind.LessThanOrEquals: op = " <= "; break;
        case DbExpressionKind.GreaterThan: op = " > "; break;
        // GreaterThanOrEquals is the only comparison kind left for the default branch.
        default: op = " >= "; break;
      }
      return Operation("", expression.Left, op, expression.Right, "");
    }

    public override SqlFragment Visit(DbAndExpression expression)
    {
      return Operation("(", expression.Left, " AND ", expression.Right, ")");
    }

    public override SqlFragment Visit(DbOrExpression expression)
    {
      return Operation("(", expression.Left, " OR ", expression.Right, ")");
    }

    public override SqlFragment Visit(DbNotExpression expression)
    {
      return Operation("NOT (", expression.Argument, "", null, ")");
    }

    /// <summary>
    /// A canonical function goes to its handler, or under its store name (the map, else its own
    /// name) with its arguments; a store function is called by its name.
    /// </summary>
    public override SqlFragment Visit(DbFunctionExpression expression)
    {
      string name = expression.Function.Name;
      // Functions in the Edm namespace are canonical; store functions keep their name exactly as
      // given.
      if (expression.Function.NamespaceName == "Edm")
      {
        FunctionTranslator handler;
        if (_canonicalFunctionHandlers.TryGetValue(name.ToLowerInvariant(), out handler))
        {
          return handler(this, expression);
        }
        string storeName;
        // A canonical function with no handler and no map entry is written in upper case, e.g. Abs
        // becomes ABS.
        name = _canonicalFunctionsMap.TryGetValue(name.ToLowerInvariant(), out storeName) ? storeName : name.ToUpperInvariant();
      }
      SqlBuilder result = new SqlBuilder();
      result.Append(name + "(");
      // Arguments are visited in order and separated by commas.
      for (int i = 0; i < expression.Arguments.Count; i++)
      {
        result.Append(i > 0 ? ", " : "");
        result.Append(expression.Arguments[i].Accept(this));
      }
      result.Append(")");
      return result;
    }

    public override SqlFragment Visit(DbNewInstanceExpression expression)
    {
      return VisitNewInstance(expression);
    }

    public override SqlFragment Visit(DbApplyExpression expression)
    {
      return VisitApply(expression);
    }

    public override SqlFragment Visit(DbLimitExpression expression)
    {
      return VisitLimit(expression);
    }

    public override SqlFragment Visit(DbSkipExpression expression)
    {
      return VisitSkip(expression);
    }

    /// <summary>Both inputs list their columns in the same order, as the result's type has them.</summary>
    public override SqlFragment Visit(DbUnionAllExpression expression)
    {
      SqlBuilder result = new SqlBuilder();
      // Each input keeps its own ORDER BY, and the separator appears only between the two inputs;
      // the result is a SqlBuilder, so VisitInputExpression parenthesizes it when a relational
      // node reads it.
      foreach (DbExpression input in new[] { expression.Left, expression.Right })
      {
        SelectStatement statement = Enframe(input);
        result.Append(result.IsEmpty ? "" : "\nUNION ALL\n");
        result.Append(statement);
      }
      return result;
    }

    public override SqlFragment Visit(DbNullExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbArithmeticExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbIsNullExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbLikeExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbCaseExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbElementExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbIsEmptyExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbCrossJoinExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbDistinctExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbGroupByExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbIntersectExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbExceptExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbQuantifierExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbDerefExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbEntityRefExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbRefExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbRefKeyExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbRelationshipNavigationExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbIsOfExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbOfTypeExpression expression) { return Unsupported(expression); }
    public override SqlFragment Visit(DbTreatExpression expression) { return Unsupported(expression); }

    #endregion

    /// <summary>
    /// The command EF runs: it wraps the provider's command, which does the work, and reads its
    /// rows through an EntityDataReader that can type each column's values.
    /// </summary>
    public abstract class EntityCommand : DbCommand
    {
      /// <summary>A marker text the provider looks for in the command text.</summary>
      protected string magic;

      /// <summary>
      /// Keeps a reference to the provider command; it does not copy its text or settings.
      /// </summary>
      public EntityCommand(DbCommand command, List<string> columnTypes)
      {
        InnerCommand = command;
        ColumnTypes = columnTypes;
      }

      public DbCommand InnerCommand { get; private set; }

      /// <summary>The type of each result column, as CreateCommandText gave them.</summary>
      public List<string> ColumnTypes { get; private set; }

      /// <summary>
      /// Each property reads and writes the inner command, so settings made through the wrapper
      /// reach the command that runs.
      /// </summary>
      public override string CommandText
      {
        get { return InnerCommand.CommandText; }
        set { InnerCommand.CommandText = value; }
      }

      public override int CommandTimeout
      {
        get { return InnerCommand.CommandTimeout; }
        set { InnerCommand.CommandTimeout = value; }
      }

      public override CommandType CommandType
      {
        get { return InnerCommand.CommandType; }
        set { InnerCommand.CommandType = value; }
      }

      public override bool DesignTimeVisible
      {
        get { return InnerCommand.DesignTimeVisible; }
        set { InnerCommand.DesignTimeVisible = value; }
      }

      public override UpdateRowSource UpdatedRowSource
      {
        get { return InnerCommand.UpdatedRowSource; }
        set { InnerCommand.UpdatedRowSource = value; }
      }

      protected override DbConnection DbConnection
      {
        get { return InnerCommand.Connection; }
        set { InnerCommand.Connection = value; }
      }

      protected override DbParameterCollection DbParameterCollection
      {
        // The inner collection itself, so parameters added through the wrapper land on the inner
        // command.
        get { return InnerCommand.Parameters; }
      }

      protected override DbTransaction DbTransaction
      {
        get { return InnerCommand.Transaction; }
        set { InnerCommand.Transaction = value; }
      }

      public override void Cancel()
      {
        InnerCommand.Cancel();
      }

      public override void Prepare()
      {
        InnerCommand.Prepare();
      }

      protected override DbParameter CreateDbParameter()
      {
        // Parameters are created by the inner command, so their type matches its collection.
        return InnerCommand.CreateParameter();
      }

      protected abstract EntityDataReader CreateReader(CommandBehavior behavior);

      public abstract object Clone();

      /// <summary>Reads the inner reader's rows; a value that is not null is read by ReadTypedValue.</summary>
      public abstract class EntityDataReader : DbDataReader
      {
        /// <summary>
        /// The column types are indexed by ordinal, as CreateCommandText listed them.
        /// </summary>
        public EntityDataReader(DbDataReader reader, List<string> columnTypes)
        {
          InnerReader = reader;
          ColumnTypes = columnTypes;
        }

        public DbDataReader InnerReader { get; private set; }

        /// <summary>The type of each column, by ordinal.</summary>
        public List<string> ColumnTypes { get; private set; }

        /// <summary>
        /// Called only for non-null values, since GetValue checks IsDBNull first.
        /// </summary>
        protected abstract object ReadTypedValue(int ordinal);

        public override object GetValue(int ordinal)
        {
          // The null check on the inner reader comes first, so ReadTypedValue never sees a null.
          return InnerReader.IsDBNull(ordinal) ? DBNull.Value : ReadTypedValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
          // Fills at most FieldCount entries; an array of 10 over 3 fields fills 3 and returns 3.
          int count = Math.Min(values.Length, FieldCount);
          for (int i = 0; i < count; i++)
          {
            values[i] = GetValue(i);
          }
          return count;
        }

        /// <summary>
        /// Both indexers go through GetValue, so they return typed values; by name, the ordinal
        /// comes from the inner reader.
        /// </summary>
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return InnerReader.Depth; } }
        public override int FieldCount { get { return InnerReader.FieldCount; } }
        public override bool HasRows { get { return InnerReader.HasRows; } }
        public override bool IsClosed { get { return InnerReader.IsClosed; } }
        public override int RecordsAffected { get { return InnerReader.RecordsAffected; } }
        public override void Close() { InnerReader.Close(); }
        public override bool Read() { return InnerReader.Read(); }
        public override bool NextResult() { return InnerReader.NextResult(); }
        public override string GetName(int ordinal) { return InnerReader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return InnerReader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return InnerReader.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return InnerReader.GetFieldType(ordinal); }
        public override bool IsDBNull(int ordinal) { return InnerReader.IsDBNull(ordinal); }
        /// <summary>
        /// The typed getters convert the typed value; on a null column GetValue returns
        /// DBNull.Value, which these conversions reject with InvalidCastException.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        /// <summary>
        /// GetGuid, GetBytes and GetChars read the inner reader directly, without ReadTypedValue.
        /// </summary>
        public override Guid GetGuid(int ordinal) { return InnerReader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return InnerReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return InnerReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override System.Collections.IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override DataTable GetSchemaTable() { return InnerReader.GetSchemaTable(); }
      }
    }
  }
}
