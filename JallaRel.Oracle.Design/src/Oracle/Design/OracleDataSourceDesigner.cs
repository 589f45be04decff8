/*
 * Designer for the Oracle data source component. It returns fresh Oracle command, connection,
 * adapter, parameter and editor objects to the shared DbDataSourceDesigner. It also routes
 * parameter derivation to OracleCommandBuilder only for the "JallaRel.Oracle" provider. A nested
 * editor form reuses the Oracle data adapter editor against the designer's own container.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Data.Common;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.Design;
using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.Oracle;
using JallaRel.Data;

namespace JallaRel.Oracle.Design
{
  /// <summary>
  /// Summary description for OracleDataSourceDesigner
  /// </summary>
  [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
  internal class OracleDataSourceDesigner : DbDataSourceDesigner
  {
    /// <summary>
    /// Each read builds a new helper from the component's site.
    /// </summary>
    public override ConnectionHelperService ConnectionHelperService
    {
      get 
      {
        return new OracleConnectionHelper(this.Component.Site, null);
      }
    }
    
    #region DataAdapterEditorForm
    private class OracleDataSourceEditorForm : OracleDataAdapterEditorForm
    {
      public OracleDataSourceEditorForm(System.ComponentModel.IContainer container, string name)
        : base(true)
      {
        // Both fields are assigned before InitDataAdapter is called.
        components = container;
        componentName = name;
        InitDataAdapter();  
      }
      /// <summary>
      /// Hands back the container passed to the constructor, not one owned by the form.
      /// </summary>
      protected override IContainer GetDesignContainer()
      {
        return components;
      }
      protected override void InitializeWithTableName()
      {
        base.Init();
        // For a component named ds1 the title becomes "OracleDataSource Editor: ds1".
        this.Text = "OracleDataSource Editor: " + componentName;
      }
    }
    #endregion
    
    #region CreateDataAdapterEditorForm
    internal override DataAdapterEditorForm CreateDataAdapterEditorForm(System.ComponentModel.IContainer container, 
      string name)
    {
      return new OracleDataSourceEditorForm(container, name);
    }
    #endregion

    protected override void DeriveParameters(string providerInvariantName, System.Data.Common.DbCommand dbCommand)
    {
      // The comparison is exact and case-sensitive, and the cast throws if the command is not an
      // OracleCommand. Any other provider name goes to the base class.
      if (providerInvariantName == "JallaRel.Oracle")
      {
        OracleCommandBuilder.DeriveParameters((OracleCommand)dbCommand);
        return;
      }
      base.DeriveParameters(providerInvariantName, dbCommand);
    }

    internal override System.Data.Common.DbCommand CreateCommand()
    {
      return new OracleCommand();
    }

    internal override System.Data.Common.DbConnection CreateConnection()
    {
      return new OracleConnection();
    }

    internal override JallaRel.Common.DbDataAdapter CreateDataAdapter()
    {
      return new OracleDataAdapter();
    }

    internal override CommandEditorForm CreateCommandEditorForm()
    {
      return new OracleCommandEditorForm();
    }

    internal override System.Data.Common.DbParameter CreateParameter()
    {
      return new OracleParameter();
    }
  }
}
