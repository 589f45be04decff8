/*
 * Turns Entity Framework insert, update and delete command trees into SQL text on a DbCommand,
 * leaving quoting and parameter markers to the derived class. Each piece of a tree goes through
 * Sql, which handles column references, NULL, constants and equality, and adds one command
 * parameter for every constant. Any other expression kind raises NotSupportedException. Parameter
 * names are numbered from the command's current parameter count.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Text;

namespace JallaRel.Common.Entity
{
  /// <summary>
  /// Writes the INSERT, UPDATE and DELETE statements of EF's modification trees onto a command;
  /// every value of the tree is bound as a parameter.
  /// </summary>
  internal abstract class DmlTranslator
  {
    protected abstract string QuoteIdentifier(string name);

    /// <summary>How the SQL names the parameter of the given name.</summary>
    protected abstract string ParameterMarker(string name);

    internal void GenerateInsertSql(DbInsertCommandTree tree, DbCommand command)
    {
      StringBuilder columns = new StringBuilder();
      StringBuilder values = new StringBuilder();
      foreach (DbSetClause clause in tree.SetClauses)
      {
        // One separator is used for both lists so that columns and values stay aligned; two
        // clauses, for example, give columns A, B and values bound as p0, p1.
        string separator = columns.Length > 0 ? ", " : "";
        columns.Append(separator).Append(Sql(clause.Property, command));
        values.Append(separator).Append(Sql(clause.Value, command));
      }
      command.CommandText = "INSERT INTO " + Target(tree.Target) + " (" + columns + ") VALUES (" + values + ")";
    }

    internal void GenerateUpdateSql(DbUpdateCommandTree tree, DbCommand command)
    {
      StringBuilder sets = new StringBuilder();
      foreach (DbSetClause clause in tree.SetClauses)
      {
        sets.Append(sets.Length > 0 ? ", " : "").Append(Sql(clause.Property, command)).Append(" = ").Append(Sql(clause.Value, command));
      }
      // Set values are bound before the predicate, so with two set clauses the constants in the
      // WHERE condition are named from p2 on.
      command.CommandText = "UPDATE " + Target(tree.Target) + " SET " + sets + " WHERE " + Sql(tree.Predicate, command);
    }

    internal void GenerateDeleteSql(DbDeleteCommandTree tree, DbCommand command)
    {
      command.CommandText = "DELETE FROM " + Target(tree.Target) + " WHERE " + Sql(tree.Predicate, command);
    }

    string Target(DbExpressionBinding target)
    {
      // The target must be a scan expression; any other expression kind fails this cast.
      return EntityCommandBase.TableName(((DbScanExpression)target.Expression).Target, QuoteIdentifier);
    }

    /// <summary>The column, value or condition of a modification tree.</summary>
    string Sql(DbExpression expression, DbCommand command)
    {
      switch (expression.ExpressionKind)
      {
        case DbExpressionKind.Property:
          return QuoteIdentifier(((DbPropertyExpression)expression).Property.Name);
        case DbExpressionKind.Null:
          return "NULL";
        case DbExpressionKind.Constant:
          DbParameter parameter = command.CreateParameter();
          // The name is p followed by the parameter count before this one is added, so the first
          // constant is p0 and the next p1; the parameter's type is taken from the constant's
          // result type.
          EntityCommandBase.ConfigureParameter(parameter, new KeyValuePair<string, TypeUsage>("p" + command.Parameters.Count, expression.ResultType));
          parameter.Value = ((DbConstantExpression)expression).Value;
          command.Parameters.Add(parameter);
          return ParameterMarker(parameter.ParameterName);
        case DbExpressionKind.Equals:
          DbComparisonExpression comparison = (DbComparisonExpression)expression;
          return Sql(comparison.Left, command) + " = " + Sql(comparison.Right, command);
        default:
          throw new NotSupportedException(expression.ExpressionKind.ToString());
      }
    }
  }
}
