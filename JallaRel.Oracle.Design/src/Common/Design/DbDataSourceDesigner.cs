using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Drawing.Design;
using System.Reflection;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Designer of a provider's SqlDataSource. Its "Configure Data Source..." verb edits the data
  /// source's select command in the provider's data adapter editor; each command's text is edited
  /// with DbSqlDataSourceCommandTextEditor. The Create* factories give the provider's objects.
  /// It rests on ComponentDesigner: the web designers of this runtime's System.Design
  /// (ControlDesigner, DataSourceDesigner) cannot be constructed.
  /// </summary>
  internal abstract class DbDataSourceDesigner : ComponentDesigner
  {
    internal static readonly char[] ParameterPrefixes = { ':', '@' };
    private static readonly string[] commandNames = { "Select", "Insert", "Update", "Delete" };

    public abstract ConnectionHelperService ConnectionHelperService { get; }

    internal abstract DataAdapterEditorForm CreateDataAdapterEditorForm(IContainer container, string name);
    internal abstract DbCommand CreateCommand();
    internal abstract DbConnection CreateConnection();
    internal abstract JallaRel.Common.DbDataAdapter CreateDataAdapter();
    internal abstract CommandEditorForm CreateCommandEditorForm();
    internal abstract DbParameter CreateParameter();

    private SqlDataSource DataSource
    {
      get { return (SqlDataSource)Component; }
    }

    public override DesignerVerbCollection Verbs
    {
      get { return new DesignerVerbCollection(new DesignerVerb[] { new DesignerVerb("Configure Data Source...", OnConfigure) }); }
    }

    protected override void PreFilterProperties(IDictionary properties)
    {
      base.PreFilterProperties(properties);
      foreach (string name in commandNames)
      {
        PropertyDescriptor property = (PropertyDescriptor)properties[name + "Command"];
        properties[property.Name] = TypeDescriptor.CreateProperty(property.ComponentType, property,
          new EditorAttribute(typeof(DbSqlDataSourceCommandTextEditor), typeof(UITypeEditor)));
      }
    }

    /// <summary>Hands out the provider's connection helper, as the other designers do.</summary>
    protected override object GetService(Type serviceType)
    {
      if (serviceType == typeof(ConnectionHelperService))
        return ConnectionHelperService;
      return base.GetService(serviceType);
    }

    /// <summary>
    /// Derives the command's parameters through the command builder of the named provider's
    /// factory (its static DeriveParameters for this command type).
    /// </summary>
    protected virtual void DeriveParameters(string providerInvariantName, DbCommand dbCommand)
    {
      System.Data.Common.DbCommandBuilder builder = DbProviderFactories.GetFactory(providerInvariantName).CreateCommandBuilder();
      MethodInfo derive = builder == null ? null : builder.GetType().GetMethod("DeriveParameters",
        BindingFlags.Public | BindingFlags.Static, null, new Type[] { dbCommand.GetType() }, null);
      if (derive == null)
        throw new NotSupportedException("The provider " + providerInvariantName + " cannot derive the parameters of a command.");
      derive.Invoke(null, new object[] { dbCommand });
    }

    /// <summary>
    /// The named command (Select, Insert, ...) as the data source holds it, on a connection of its
    /// connection string, its parameters carrying their design-time values. When the data source
    /// holds no parameters for it, they are derived (a stored procedure's on an open connection).
    /// </summary>
    internal DbCommand GetCommand(string name)
    {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataSource);
      DbCommand command = CreateCommand();
      command.Connection = CreateConnection();
      command.Connection.ConnectionString = DataSource.ConnectionString;
      command.CommandText = (string)properties[name + "Command"].GetValue(DataSource);
      command.CommandType = (SqlDataSourceCommandType)properties[name + "CommandType"].GetValue(DataSource) == SqlDataSourceCommandType.StoredProcedure
        ? CommandType.StoredProcedure : CommandType.Text;
      ParameterCollection parameters = (ParameterCollection)properties[name + "Parameters"].GetValue(DataSource);
      DesignTimeParameterService values = DesignTimeParameterService.GetDesignTimeParameterService(DataSource);
      foreach (Parameter p in parameters)
      {
        DbParameter parameter = CreateParameter();
        parameter.ParameterName = p.Name;
        parameter.DbType = p.DbType != DbType.Object ? p.DbType : p.GetDatabaseType();
        parameter.Direction = p.Direction;
        parameter.Value = values[p.Name] ?? (object)p.DefaultValue ?? DBNull.Value;
        command.Parameters.Add(parameter);
      }
      if (parameters.Count == 0 && command.CommandText.Length > 0)
      {
        bool open = command.CommandType == CommandType.StoredProcedure;
        if (open)
          command.Connection.Open();
        try
        {
          DeriveParameters(DataSource.ProviderName, command);
        }
        finally
        {
          if (open)
            command.Connection.Close();
        }
      }
      return command;
    }

    /// <summary>
    /// Writes a command back to the data source as its named command: text, type and parameters
    /// (the values as their defaults), through the properties, so the host sees each change.
    /// </summary>
    private void SetCommand(string name, IDbCommand command)
    {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataSource);
      properties[name + "Command"].SetValue(DataSource, command.CommandText);
      properties[name + "CommandType"].SetValue(DataSource, DesignTimeParameterService.ToCommandType(command.CommandType));
      ParameterCollection parameters = (ParameterCollection)properties[name + "Parameters"].GetValue(DataSource);
      parameters.Clear();
      foreach (IDataParameter p in command.Parameters)
      {
        Parameter parameter = new Parameter(p.ParameterName.TrimStart(ParameterPrefixes), p.DbType,
          p.Value == null || p.Value is DBNull ? null : Convert.ToString(p.Value));
        parameter.Direction = p.Direction;
        parameters.Add(parameter);
      }
      DesignTimeParameterService.GetDesignTimeParameterService(DataSource).UpdateInputParameterValues(command.Parameters, ParameterPrefixes);
    }

    /// <summary>
    /// Opens the provider's data adapter editor on an adapter holding the data source's select
    /// command; on OK the command and its connection string go back to the data source.
    /// </summary>
    public virtual void Configure()
    {
      JallaRel.Common.DbDataAdapter adapter = CreateDataAdapter();
      adapter.SelectCommand = GetCommand("Select");
      using (DataAdapterEditorForm form = CreateDataAdapterEditorForm(Component.Site.Container, Component.Site.Name))
      {
        form.DataAdapter = adapter;
        if (form.ShowDialog() != DialogResult.OK)
          return;
        TypeDescriptor.GetProperties(DataSource)["ConnectionString"].SetValue(DataSource, adapter.SelectCommand.Connection.ConnectionString);
        SetCommand("Select", adapter.SelectCommand);
      }
    }

    private void OnConfigure(object sender, EventArgs e)
    {
      Configure();
    }
  }
}
