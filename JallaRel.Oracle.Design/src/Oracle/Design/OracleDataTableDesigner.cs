/*
 * Designer for OracleDataTable that supplies the Oracle tools helper, a fresh OracleCommand and
 * the Oracle table editor form to the shared DataTableDesigner. It answers ConnectionHelperService
 * requests with a new OracleConnectionHelper. On Initialize it registers a monitor on the table's
 * four command properties and its Connection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.Design;
using System.Data.Common;

using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.Oracle;
using JallaRel.Data;
using JallaRel.Oracle.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>
  /// Summary description for OracleDataTableDesigner.
  /// </summary>
  internal class OracleDataTableDesigner : DataTableDesigner
  {
    #region DbToolsProviderHelper
    protected override DbToolsProviderHelper DbToolsProviderHelper
    {
      get { return OracleDbToolsProviderHelper.Instance; }
    }
    #endregion

    #region GetService
    protected override object GetService(Type serviceType)
    {
      if(serviceType == typeof(ConnectionHelperService))
        return new OracleConnectionHelper(this, null);

      return base.GetService(serviceType);
    }
    #endregion

    #region Initialize
    public override void Initialize(IComponent component)
    {
      base.Initialize (component);

      // Must follow base.Initialize, which provides ccs. Five properties are watched:
      // SelectCommand, UpdateCommand, InsertCommand, DeleteCommand and Connection, each limited to
      // those declared on OracleDataTable.
      m_eventHandler = JallaRel.Common.Design.ComponentEventMonitor.RegisterEvent(
        ccs
        , typeof(OracleDataTable)
        , true
        , typeof(OracleDataTable).GetProperty("SelectCommand", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
        typeof(OracleDataTable).GetProperty("UpdateCommand", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
        typeof(OracleDataTable).GetProperty("InsertCommand", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
        typeof(OracleDataTable).GetProperty("DeleteCommand", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
        typeof(OracleDataTable).GetProperty("Connection", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public));

      JallaRel.Common.Utils.DesignMode = true;
    }
    #endregion

    #region CreateCommand
    protected override IDbCommand CreateCommand()
    {
      return new OracleCommand();
    }
    #endregion

    #region CreateDesignerForm
    /// <summary>
    /// The cast throws if dt is not an OracleDataTable; the host is set on the form before it is
    /// returned.
    /// </summary>
    protected override Form CreateDesignerForm(DbDataTable dt, IDesignerHost host)
    {
      OracleDataTableEditorForm f = new OracleDataTableEditorForm((OracleDataTable)dt);
      f.DesignerHost = host;
      return f;
    }
    #endregion
  }
}
