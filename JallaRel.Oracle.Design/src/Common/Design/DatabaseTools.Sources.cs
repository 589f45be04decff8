using System.ComponentModel;
using System.Data;
using JallaRel.DbTools;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Hands the database tools add-in the SQL source of a component: its SQL text, connection string
  /// and parameters, read and written in place.
  /// </summary>
  public partial class DatabaseTools
  {
    /// <summary>The source for editing: a script's, a command's, or another component's the provider takes.</summary>
    public static RtCommand GetSqlSource(object component, m provider)
    {
      return SqlSourceFactory.Create(component, provider);
    }

    /// <summary>The source for previewing a command: a stored procedure read-only, any other on its live connection.</summary>
    public static RtCommand GetPreviewSource(IDbCommand command, m provider, bool compile)
    {
      return SqlSourceFactory.CreatePreview(command, provider, compile);
    }

    private partial class SqlSourceFactory
    {
      public static RtCommand Create(object component, m provider)
      {
        if (component is DbScript)
          return ScriptSqlSource.Create((DbScript)component, provider);
        if (component is IDbCommand)
          return CommandSqlSource.Create((IDbCommand)component, provider);
        return ComponentSqlSource.Create((Component)component, provider);
      }

      public static RtCommand CreatePreview(IDbCommand command, m provider, bool compile)
      {
        if (command.CommandType == CommandType.StoredProcedure)
          return ProcedureSqlSource.Create(command, provider, compile);
        return ConnectedCommandSqlSource.Create(command, provider);
      }
    }
  }
}
