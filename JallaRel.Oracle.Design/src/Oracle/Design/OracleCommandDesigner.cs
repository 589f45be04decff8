/*
 * Designer for OracleCommand that plugs Oracle pieces into the shared CommandDesigner. It sets a
 * colon as the parameter prefix, supplies the Oracle tools helper and editor form, and answers
 * ConnectionHelperService requests with an Oracle helper. Initialize also registers a monitor on
 * the command's Connection property.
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

using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.Oracle;
using JallaRel.Data;
using JallaRel.Oracle.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>
  /// Summary description for OracleCommandDesigner.
  /// </summary>
  internal class OracleCommandDesigner : CommandDesigner
  {
    #region ParameterPrefixes
    protected override char[] ParameterPrefixes
    {
      get
      {
        // A new array is returned on each read.
        return new char[] { ':' };
      }
    }
    #endregion

    #region DbToolsProviderHelper
    protected override DbToolsProviderHelper DbToolsProviderHelper
    {
      get { return OracleDbToolsProviderHelper.Instance; }
    }
    #endregion

    #region GetService
    protected override object GetService(Type serviceType)
    {
      // A new helper is built for every request; all other service types go to the base designer.
      if(serviceType == typeof(ConnectionHelperService))
        return new OracleConnectionHelper(this, null);

      return base.GetService(serviceType);
    }
    #endregion

    #region Initialize
    public override void Initialize(IComponent component)
    {
      base.Initialize(component);

      // Must follow base.Initialize, which provides ccs. Only the Connection property declared on
      // OracleCommand itself is watched.
      m_eventHandler = JallaRel.Common.Design.ComponentEventMonitor.RegisterEvent(
        ccs
        , typeof(OracleCommand)
        , true
        , typeof(OracleCommand).GetProperty("Connection", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public));

      JallaRel.Common.Utils.DesignMode = true;
    }
    #endregion

    #region CreateDataAdapter
    protected override IDbDataAdapter CreateDataAdapter()
    {
      // The adapter is built around the command being designed.
      return new OracleDataAdapter((OracleCommand)Component);
    }
    #endregion

    #region DescribeStoredProc
    public override void DescribeStoredProc(IDbCommand command)
    {
      OracleCommandBuilder.DeriveParameters((OracleCommand) command);
    }
    #endregion

    #region CreateForm
    protected override Form CreateForm()
    {
      return new OracleCommandEditorForm();
    }
    #endregion
  }
}
