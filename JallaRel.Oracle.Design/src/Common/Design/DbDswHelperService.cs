using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// What the DataSet wizard needs of a provider: its names and types, its components, its
  /// schema and naming rules, and the forms for its adapters and connections.
  /// </summary>
  public abstract class DbDswHelperService
  {
    public abstract string ProviderName { get; }
    public abstract Type ConnectionType { get; }
    public abstract Type DataAdapterType { get; }
    public abstract Type CommandBuilderType { get; }
    public abstract string CommandName { get; }
    public abstract string DataAdapterName { get; }
    public abstract string CommandBuilderName { get; }
    public abstract string ConnectionName { get; }
    public abstract string HelpPrefix { get; }
    public abstract string AssemblyName { get; }
    public abstract string GeneratorName { get; }
    public abstract string ProviderPrefix { get; }
    public abstract string DbToolsProviderGuid { get; }
    public abstract Type DataSetType { get; }
    public abstract Type ProviderFactoryType { get; }
    public abstract string ProviderGuid { get; }
    public abstract string InvariantProviderName { get; }

    /// <summary>Whether an error leaves the connection unusable.</summary>
    public abstract bool IsFatalException(Exception ex);
    public abstract bool ShowViews(IDbConnection connection);
    public abstract bool ShowProcedures(IDbConnection connection);
    /// <summary>Splits a full name into its database (schema) and name; no database gives defaultDatabase.</summary>
    public abstract void ParseName(string fullName, string defaultDatabase, out string database, out string name);
    public abstract bool IsDbCurrent(IDbConnection connection, string database);
    public abstract ConnectionHelperService CreateConnectionHelper(IServiceProvider serviceProvider, IIdeProject project);
    public abstract bool CompareConnectionStrings(string connString1, string connString2);
    /// <summary>Gives the adapter the insert, update and delete commands it lacks.</summary>
    public abstract void GenerateUpdateCommands(IDbDataAdapter adapter, RefreshRowMode refreshRowMode);
    public abstract Component CreateConnection();
    public abstract IDbCommand CreateCommand(string commandText, IDbConnection connection);
    public abstract IComponent CreateDataAdapter(IDbCommand selectCommand);
    public abstract DbCommandBuilder CreateCommandBuilder(IDbDataAdapter adapter);
    public abstract DataSet CreateDataSet();
    public abstract DataTable CreateDataTable();
    public abstract void PrepareAdapters(IDbDataAdapter[] adapters);
    public abstract void PrepareDataSet(DataSet dataSet);
    public abstract DataAdapterEditorForm CreateDataAdapterEditorForm(DataSetWizard.DataSetWizard wizard, string tableName, bool hideUpdate);
    public abstract ConnectionEditorForm CreateConnectionEditorForm();
    public abstract DataTable GetSchema(IDbConnection connection, string collectionName, string[] restrictionValues);
    /// <summary>A name as SQL must write it.</summary>
    public abstract string QuoteName(string name);
    /// <summary>The schemas (users) shown under a connection.</summary>
    public abstract DataTable ExpandConnectionNode(IDbConnection connection, bool expandAll);
    public abstract void ConvertSelectCommand(IDbCommand command);
    public abstract void DeriveParameters(IDbCommand command);
    public abstract string RemovePassword(string connectionString);

    /// <summary>The connections (DesignConnection) the wizard works with.</summary>
    public static ArrayList GetWizardConnections(DataSetWizard.DataSetWizard wizard)
    {
      return wizard.Connections;
    }

    /// <summary>Adds a connection to the wizard's; its component joins the wizard's container under the name.</summary>
    public static void AddWizardConnection(DataSetWizard.DataSetWizard wizard, string name, DesignConnection connection)
    {
      wizard.Connections.Add(connection);
      if (connection.Connection != null && connection.Connection.Site == null)
        wizard.Container.Add(connection.Connection, name);
    }
  }
}
