/*
 * Designer for OracleScript. It supplies the Oracle tools helper and a script editor form that
 * receives this designer. It also answers ConnectionHelperService requests with an Oracle helper.
 * Initialize registers a monitor on the script's Connection property and sets Utils.DesignMode.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using Microsoft.Win32;

using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.Oracle;

namespace JallaRel.Oracle.Design
{
	public class OracleScriptDesigner : DbScriptDesigner
  {
    protected override Form CreateForm()
    {
      return new OracleScriptEditorForm(this);
    }

    protected override DbToolsProviderHelper GetDbToolsProviderHelper()
    {
      return OracleDbToolsProviderHelper.Instance;
    }

    protected override object GetService(Type serviceType)
    {
      if (serviceType == typeof(ConnectionHelperService))
        return new OracleConnectionHelper(this, null);
      return base.GetService(serviceType);
    }

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);

      // Must follow base.Initialize, which provides ccs; the flag passed here is false.
      m_eventHandler = JallaRel.Common.Design.ComponentEventMonitor.RegisterEvent(
        ccs
        , typeof(OracleScript)
        , false
        , typeof(OracleScript).GetProperty("Connection", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public));

      JallaRel.Common.Utils.DesignMode = true;
    }
  }
}
