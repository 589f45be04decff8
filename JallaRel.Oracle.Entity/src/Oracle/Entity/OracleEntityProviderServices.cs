/*
 * Translates Entity Framework command trees into Oracle SQL commands. OracleEntityProviderServices
 * is the provider entry point: it checks connections, reports a fixed manifest token, builds
 * manifests, and turns a tree into a command definition through
 * OracleCommandAdapter.CreateOracleCommand. That method binds parameters and generates text for
 * query trees with a fresh adapter, hands update, insert and delete trees to a DML generator, and
 * throws for any other tree. The adapter overrides visitor hooks of its base to write Oracle
 * forms: renamed and hand-built functions, ROWNUM limits, a ROW_NUMBER() wrapper for skip,
 * DUAL-based collection literals, TO_DATE literals and CAST conversions.
 */
using JallaRel.Common.Entity;
using JallaRel.Oracle;
using JallaRel.Oracle.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;

namespace JallaRel.Oracle.Entity
{
  /// <summary>
  /// EntityFramework Provider services.
  /// </summary>
  public sealed class OracleEntityProviderServices : DbProviderServices
  {
    /// <summary>
    /// A singleton instance.
    /// </summary>
    internal static readonly OracleEntityProviderServices Instance = new OracleEntityProviderServices();

    /// <summary>
    /// Convert command tree to command.
    /// </summary>
    private DbCommand CreateCommand(DbProviderManifest providerManifest, DbCommandTree commandTree)
    {
      // A null connection makes CreateOracleCommand build a new OracleCommand instead of asking a
      // connection for one.
      return OracleCommandAdapter.CreateOracleCommand(commandTree, null);
    }

    /// <summary>
    /// Retrieves a <see cref="T:System.Data.Common.DbCommandDefinition" /> object from the
    /// specified command tree using the specified DbProviderManifest.
    /// </summary>
    protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
    {
      // The generated command becomes the prototype that the base class's CreateCommandDefinition
      // wraps.
      DbCommand prototype = this.CreateCommand(providerManifest, commandTree);
      return CreateCommandDefinition(prototype);
    }

    /// <summary>
    /// Builds a parameter named by the pair's key, with its database type set from the pair's
    /// TypeUsage by TypeHelper.
    /// </summary>
    private OracleParameter CreateDbParameter(KeyValuePair<string, TypeUsage> p)
    {
      OracleParameter result = new OracleParameter();
      result.ParameterName = p.Key;
      TypeHelper.SetParameterDbType(result, p.Value);
      return result;
    }

    /// <summary>
    /// A null connection throws ArgumentNullException and a non-Oracle connection throws
    /// ArgumentException; any OracleConnection gets the same token "ORA", whatever server it points
    /// to.
    /// </summary>
    protected override string GetDbProviderManifestToken(DbConnection connection)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");
      if (!(connection is OracleConnection))
        throw new ArgumentException("Mapping_Provider_WrongConnectionType(typeof(OracleConnection))");
      return "ORA";
    }

    protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
    {
      // Null and empty tokens throw; any other token, such as "ORA" from
      // GetDbProviderManifestToken, is passed through to OracleProviderManifest.
      if (manifestToken == null || manifestToken == "")
        throw new ArgumentException("UnableToDetermineStoreVersion");
      return new OracleProviderManifest(manifestToken);
    }
  }

  internal partial class OracleCommandAdapter : EntityCommandBase
  {
    /// <summary>
    /// Fills two lookup tables keyed by lowercase canonical function names: the first pairs a name
    /// with an Oracle function name, the second with a delegate that writes the whole SQL call
    /// itself.
    /// </summary>
    protected override void InitializeTranslators()
    {
      _canonicalFunctionsMap = new Dictionary<string, string>();
      _canonicalFunctionsMap.Add("substring", "SUBSTR");
      _canonicalFunctionsMap.Add("tolower", "LOWER");
      _canonicalFunctionsMap.Add("toupper", "UPPER");
      _canonicalFunctionsMap.Add("ceiling", "CEIL");

      _canonicalFunctionHandlers = new Dictionary<string, FunctionTranslator>();
      _canonicalFunctionHandlers.Add("right", new FunctionTranslator(TranslateRight));
      _canonicalFunctionHandlers.Add("indexof", new FunctionTranslator(TranslateIndexOf));
      _canonicalFunctionHandlers.Add("currentdatetime", new FunctionTranslator(TranslateCurrentDateTime));
      _canonicalFunctionHandlers.Add("currentutcdatetime", new FunctionTranslator(TranslateCurrentUtcDateTime));
      _canonicalFunctionHandlers.Add("day", new FunctionTranslator(TranslateDay));
    }

    /// <summary>
    /// Despite its name, minArgCount must equal the argument count exactly, otherwise
    /// NotSupportedException is thrown. Arguments are visited in order and joined, so x and y
    /// become "(x, y)".
    /// </summary>
    private void AppendFunctionArguments(EntityCommandBase visitor, DbFunctionExpression functionExpr, SqlBuilder result, int minArgCount)
    {
      if (minArgCount != functionExpr.Arguments.Count)
        throw new NotSupportedException(string.Format("Unsupported argument count for function '{0}'", functionExpr.Function.Name));

      result.Append("(");
      result.Append(functionExpr.Arguments[0].Accept(visitor));

      for (int i = 1; i < functionExpr.Arguments.Count; ++i)
      {
        result.Append(", ");
        result.Append(functionExpr.Arguments[i].Accept(visitor));
      }
      result.Append(")");
    }

    /// <summary>
    /// A negative SUBSTR start counts from the end of the string, so Right('abcdef', 2) becomes
    /// SUBSTR('abcdef', -(2), 2), which yields 'ef'. The length argument is visited twice, so its
    /// SQL appears twice in the output.
    /// </summary>
    private SqlFragment TranslateRight(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("SUBSTR(");
      expr.Append(functionExpr.Arguments[0].Accept(visitor));
      expr.Append(", -(");
      expr.Append(functionExpr.Arguments[1].Accept(visitor));
      expr.Append("), ");
      expr.Append(functionExpr.Arguments[1].Accept(visitor));
      expr.Append(")");
      return expr;
    }

    /// <summary>
    /// INSTR takes the text first, so the two canonical arguments are written in reverse order.
    /// INSTR returns a 1-based position or 0 when nothing is found: arguments ('c', 'abc') give
    /// INSTR('abc', 'c') = 3.
    /// </summary>
    private SqlFragment TranslateIndexOf(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("INSTR(");
      expr.Append(functionExpr.Arguments[1].Accept(visitor)); //Text
      expr.Append(", ");
      expr.Append(functionExpr.Arguments[0].Accept(visitor)); //Pattern
      if (functionExpr.Arguments.Count > 2) //StartIndex
      {
        expr.Append(", ");
        expr.Append(functionExpr.Arguments[2].Accept(visitor));
      }
      expr.Append(")");
      return expr;
    }

    /// <summary>
    /// Ignores the expression's arguments; CURRENT_DATE is the date and time in the session time
    /// zone.
    /// </summary>
    private SqlFragment TranslateCurrentDateTime(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("CURRENT_DATE");
      return expr;
    }

    /// <summary>
    /// SYS_EXTRACT_UTC converts the session's current timestamp, including its time zone, to UTC.
    /// </summary>
    private SqlFragment TranslateCurrentUtcDateTime(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("SYS_EXTRACT_UTC(CURRENT_TIMESTAMP)");
      return expr;
    }

    /// <summary>
    /// EXTRACT(DAY ...) gives the day of the month, from 1 to 31.
    /// </summary>
    private SqlFragment TranslateDay(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("EXTRACT(DAY FROM ");
      expr.Append(functionExpr.Arguments[0].Accept(visitor));
      expr.Append(")");
      return expr;
    }

    /// <summary>
    /// BITAND's result is wrapped in TO_NUMBER, giving SQL of the form TO_NUMBER(BITAND(a, b)).
    /// </summary>
    private SqlFragment TranslateBitAnd(EntityCommandBase visitor, DbFunctionExpression functionExpr)
    {
      SqlBuilder expr = new SqlBuilder();
      expr.Append("TO_NUMBER(BITAND(");
      expr.Append(functionExpr.Arguments[0].Accept(visitor));
      expr.Append(", ");
      expr.Append(functionExpr.Arguments[1].Accept(visitor));
      expr.Append("))");
      return expr;
    }

    /// <summary>
    /// Names longer than 30 characters keep only their first 30 characters, and the name is written
    /// as a colon-prefixed bind placeholder, e.g. ":p0".
    /// </summary>
    public override SqlFragment VisitParameterReference(DbParameterReferenceExpression expression)
    {
      SqlBuilder result = new SqlBuilder();

      string name = expression.ParameterName;
      if (name.Length > 30)
      {
        name = name.Substring(0, 30);
      }

      result.Append(":" + name);
      return result;
    }

    /// <summary>
    /// Appends FROM clause
    /// </summary>
    protected override void AddFromClause(SelectStatement frame, string variableName, Symbol fragment, bool newFrame)
    {
      // The fragment is skipped only when it is already the first FROM symbol; otherwise it is
      // recorded, appended after a space to the FROM text, and its entry in _variableNames is
      // reset to 0.
      if (frame.FromSymbols.Count == 0 || fragment != frame.FromSymbols[0])
      {
        frame.FromSymbols.Add(fragment);
        frame.FromExpression.Append(" ");
        frame.FromExpression.Append(fragment);
        _variableNames[fragment.Name] = 0;
      }

      // Only a new frame registers the variable name in the symbol table, so later references to
      // that name resolve to this fragment.
      if (newFrame)
      {
        _symbolTable.Add(variableName, fragment);
      }
    }

    /// <summary>
    /// A lone Element argument becomes a row constructor: its input is enframed, and if that frame
    /// cannot take the element, it is wrapped in a new select with an "element" source.
    /// </summary>
    protected override SqlFragment VisitNewInstance(DbNewInstanceExpression expression)
    {
      if (expression.Arguments.Count == 1 && expression.Arguments[0].ExpressionKind == DbExpressionKind.Element)
      {
        // Collection case. New instance expression with a single collection argument is treated 
        // as a ROW constructor.
        DbElementExpression element = expression.Arguments[0] as DbElementExpression;

        SelectStatement newFrame = Enframe(element.Argument);
        if (!EnsureSqlFragment(newFrame, DbExpressionKind.Element))
        {
          TypeUsage varType = TypeHelper.GetCollectionElementType(element.Argument.ResultType);
          Symbol symbol;
          newFrame = VisitInputExpressionEnsureSqlStatement(newFrame, "element", varType, out symbol);
          AddFromClause(newFrame, "element", symbol, false);
        }

        return newFrame;
      }

      // Any other shape must have a collection result type, or this cast throws. Its elements are
      // built as one SELECT per argument, joined by UNION ALL.
      CollectionType expressionType = (CollectionType)expression.ResultType.EdmType;
      bool isPrimitiveElement = expressionType.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.PrimitiveType;
      // Create text for MULTISET inline construction
      SqlBuilder result = new SqlBuilder();
      string sep = "";
      // With no arguments, a typed null row is selected under a WHERE 1=0 filter, so the result is
      // empty but still has a column X of the element type. For an Int32 element the column is
      // FLOOR(CAST(null AS NUMBER)).
      if (expression.Arguments.Count == 0)
      {
        result.Append(" SELECT");
        AppendCast(result, "null", expressionType.TypeUsage);
        result.Append(" AS X FROM (SELECT 1 FROM DUAL) Y WHERE 1=0");
      }
      foreach (DbExpression element in expression.Arguments)
      {
        result.Append(sep);
        result.Append(" SELECT ");
        result.Append(element.Accept(this));
        // Only primitive elements get the alias X; for other elements the column names come from
        // the element's own SQL. Three ints 1, 2, 3 give three "SELECT n AS X FROM DUAL" parts
        // joined by UNION ALL.
        if (isPrimitiveElement)
        {
          result.Append(" AS X ");
        }
        result.Append(" FROM DUAL");
        sep = " UNION ALL ";
      }

      return result;
    }

    /// <summary>
    /// Always throws: NotSupportedException naming the operator for outer and cross apply, and
    /// ArgumentException for any other kind.
    /// </summary>
    public override SqlFragment VisitApply(DbApplyExpression expression)
    {
      string applyOperator;

      if (expression.ExpressionKind == DbExpressionKind.OuterApply)
      {
        applyOperator = "OUTER APPLY";
      }
      else if (expression.ExpressionKind == DbExpressionKind.CrossApply)
      {
        applyOperator = "CROSS APPLY";
      }
      else
      {
        throw new ArgumentException();
      }

      throw new NotSupportedException(string.Format("{0} not supported", applyOperator));
    }

    public override SqlFragment VisitConstant(DbConstantExpression expression)
    {
      PrimitiveTypeKind typeKind;
      SqlBuilder result = new SqlBuilder();

      // Constants whose type is not primitive throw NotSupportedException.
      if (!TypeHelper.TryGetPrimitiveKind(expression.ResultType, out typeKind))
      {
        throw new NotSupportedException();
      }

      switch (typeKind)
      {
        // DateTime constants become TO_DATE with a matching format mask. The invariant culture
        // keeps digits and separators fixed, and fractional seconds are not written.
        case PrimitiveTypeKind.DateTime:
          result.Append("TO_DATE(");
          DateTime date = (DateTime)expression.Value;
          result.Append(QuoteString(date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)));
          result.Append(", 'yyyy-mm-dd hh24:mi:ss')");
          return result;
      }

      // All other primitive kinds use the base class's literal formatting.
      return base.VisitConstant(expression);
    }

    internal static DbCommand CreateOracleCommand(DbCommandTree commandTree, DbConnection connection)
    {
      if (commandTree == null)
        throw new ArgumentNullException("tree");

      // A command created by a connection is detached again at once, so the result is never bound
      // to that connection.
      OracleCommand cmd = connection != null ? (OracleCommand)connection.CreateCommand() : new OracleCommand();
      cmd.Connection = null;
      cmd.CommandType = CommandType.Text;

      // Query trees get one parameter per tree parameter, and their text comes from a new adapter,
      // so no visitor state carries over between queries. The column types found while generating
      // are returned with the command.
      if (commandTree is DbQueryCommandTree)
      {
        foreach (KeyValuePair<string, TypeUsage> p in commandTree.Parameters)
        {
          OracleParameter param = new OracleParameter();
          ConfigureParameter(param, p);
          cmd.Parameters.Add(param);
        }

        List<string> columnTypes = null;
        cmd.CommandText = new OracleCommandAdapter().CreateCommandText((DbQueryCommandTree)commandTree, out columnTypes);
        return new CommandResult(cmd, columnTypes);
      }
      else
      {
        // Update, insert and delete trees write both SQL and parameters into cmd through the DML
        // generator. Their result carries no column types.
        DmlTranslator sqlGenerator = new OracleEntityDmlSqlGenerator();

        if (commandTree is DbUpdateCommandTree)
        {
          sqlGenerator.GenerateUpdateSql((DbUpdateCommandTree)commandTree, cmd);
        }
        else if (commandTree is DbInsertCommandTree)
        {
          sqlGenerator.GenerateInsertSql((DbInsertCommandTree)commandTree, cmd);
        }
        else if (commandTree is DbDeleteCommandTree)
        {
          sqlGenerator.GenerateDeleteSql((DbDeleteCommandTree)commandTree, cmd);
        }
        else
        {
          throw new NotSupportedException(string.Format("CommandTree type {0} is not supported.", commandTree.GetType().FullName));
        }

        return new CommandResult(cmd, null);
      }
    }

    public override SqlFragment VisitLimit(DbLimitExpression expression)
    {
      // The cast relies on CreateSelectStatement returning OracleSelectStatement.
      OracleSelectStatement result = (OracleSelectStatement)VisitExpressionEnsureSqlStatement(expression.Argument, false);
      EnsureSqlFragment(result, expression.ExpressionKind);
      if (!result.Where.IsEmpty)
      {
        result.Where.Append(" AND ");
      }
      result.Where.Append(" ROWNUM <= (");
      // The limit must be a constant expression, or this cast throws. A WHERE of "x > 1" with
      // limit 10 becomes "x > 1 AND  ROWNUM <= (10) ".
      result.Where.Append(((DbConstantExpression)expression.Limit).Value.ToString());
      result.Where.Append(") ");
      return result;
    }

    /// <summary>
    /// Works in two stages. The inner select lists key columns plus ROW_NUMBER() over the skip's
    /// sort order. The outer select reads the inner one as a derived table, keeps rows whose number
    /// is greater than the count, and sorts again. Skipping 5 keeps rows 6 onward.
    /// </summary>
    public override SqlFragment VisitSkip(DbSkipExpression expression)
    {
      Symbol fromSymbol;
      SelectStatement result = VisitInputExpression(expression.Input.Expression, expression.Input.VariableName, expression.Input.VariableType, out fromSymbol);

      // Skip can only be added to SqlSelectStatement. So we will wrap the input if
      // It has not already been wrapped.
      if (!EnsureSqlFragment(result, expression.ExpressionKind))
      {
        result = VisitInputExpressionEnsureSqlStatement(result, expression.Input.VariableName, expression.Input.VariableType, out fromSymbol);
      }

      // The push/EnterScope pair must match the pop/ExitScope below so that sort keys and FROM
      // symbols resolve against the statement being built.
      _selectStatementStack.Push(result);
      _symbolTable.EnterScope();

      AddFromSymbol(result, expression.Input.VariableName, fromSymbol);
      List<Symbol> sortKeys = WriteKeyColumnsAndPopulateColumnSource(result);

      // Add row number over the previous order by expression.

      result.Select.Append(", ROW_NUMBER() OVER (ORDER BY ");
      AddSortKeys(result.Select, expression.SortOrder);
      result.Select.Append(") ");
      result.Select.Append(" AS ");
      // The row number is exposed under a symbol with integer type so the outer WHERE can refer to
      // it.
      Symbol rnSymbol = new Symbol("row_number", GetIntegerType());
      result.Select.Append(rnSymbol);

      _symbolTable.ExitScope();
      _selectStatementStack.Pop();

      SelectStatement output = CreateSelectStatement();
      output.FromExpression.Append("( ");
      output.FromExpression.Append(result);
      output.FromExpression.AppendLine();
      output.FromExpression.Append(") ");

      Symbol inputSymbol = null;
      // When the inner statement reads from a single join, the outer symbol copies that join's
      // columns and rename mapping and takes the sort keys as renamed columns, so references
      // through the join still resolve.
      if (result.FromSymbols.Count == 1 && (result.FromSymbols[0] is JoinSymbol))
      {
        JoinSymbol pair = (JoinSymbol)result.FromSymbols[0];
        inputSymbol = new JoinSymbol(expression.Input.VariableName, expression.Input.VariableType, pair.Column);
        ((JoinSymbol)inputSymbol).IsUnnest = true;
        ((JoinSymbol)inputSymbol).RenameColumn = sortKeys;

        ((JoinSymbol)inputSymbol).OutputColumnsRenameMapping = pair.OutputColumnsRenameMapping;
      }

      if (inputSymbol == null)
      {
        inputSymbol = new Symbol(expression.Input.VariableName, expression.Input.VariableType);
      }

      _selectStatementStack.Push(output);
      _symbolTable.EnterScope();
      AddFromSymbol(output, expression.Input.VariableName, inputSymbol);

      // Produces "<input>.<row_number> > <count>"; the count is visited as an expression, so it
      // need not be a constant.
      output.Where.Append(inputSymbol);
      output.Where.Append(".");
      output.Where.Append(rnSymbol);
      output.Where.Append(" > ");
      output.Where.Append(Visit(expression.Count));

      AddSortKeys(output.OrderBy, expression.SortOrder);

      _symbolTable.ExitScope();
      _selectStatementStack.Pop();
      return output;
    }

    /// <summary>
    /// VisitLimit casts to OracleSelectStatement, so every select statement built here must come
    /// from this method.
    /// </summary>
    protected override SelectStatement CreateSelectStatement()
    {
      return new OracleSelectStatement();
    }

    internal override string QuoteIdentifier(string name)
    {
      return OracleNaming.QuoteName(name);
    }

    /// <summary>
    /// The target type is taken from the source type's EdmType; a non-primitive type throws
    /// InvalidCastException.
    /// </summary>
    protected override void AppendCast(SqlBuilder sql, object value, TypeUsage sourceCspaceType)
    {
      PrimitiveType targetCspaceType = (PrimitiveType)sourceCspaceType.EdmType;

      string convert = null;

      switch (targetCspaceType.PrimitiveTypeKind)
      {
        // Binary and String use conversion functions instead of CAST. Integer kinds are cast to
        // NUMBER and then floored, so 3.7 becomes 3 and -3.7 becomes -4. Any other kind, such as
        // Guid, throws.
        case PrimitiveTypeKind.Binary:
          sql.Append(" TO_BLOB(");
          sql.Append(value);
          sql.Append(")");
          return;
        case PrimitiveTypeKind.String:
          sql.Append(" TO_CHAR(");
          sql.Append(value);
          sql.Append(")");
          return;
        case PrimitiveTypeKind.DateTime:
          convert = " AS DATE)";
          break;
        case PrimitiveTypeKind.Double:
        case PrimitiveTypeKind.Single:
          convert = " AS NUMBER)";
          break;
        case PrimitiveTypeKind.Decimal:
          convert = " AS NUMBER)";
          break;
        case PrimitiveTypeKind.SByte:
        case PrimitiveTypeKind.Int16:
        case PrimitiveTypeKind.Int32:
        case PrimitiveTypeKind.Int64:
          sql.Append(" FLOOR(CAST(");
          sql.Append(value);
          sql.Append(" AS NUMBER))");
          return;
        case PrimitiveTypeKind.Byte:
          convert = " AS NUMBER)";
          break;
        default:
          throw new NotSupportedException(string.Format("'{0}' type is not supported.", targetCspaceType.PrimitiveTypeKind));
      }

      // Reached only by DateTime, Double, Single, Decimal and Byte. For example, Decimal gives "
      // CAST(x AS NUMBER)".
      sql.Append(" CAST(");
      sql.Append(value);
      sql.Append(convert);
    }
  }
}
