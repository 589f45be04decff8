/*
 * Designer for OracleAlerter that, when initialized, registers an event monitor over the alerter's
 * Connection property and turns on the shared design-mode flag.
 */
namespace JallaRel.Oracle.Design
{
  using System.Reflection;
  using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Design;
  using System.Drawing.Drawing2D;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
	using System.IO.Compression;

  using JallaRel.Common;
  using JallaRel.Common.Design;

  public class OracleAlerterDesigner : CRComponentDesigner
  {
    ComponentEventMonitor cem;

    public override void Initialize(IComponent aComponent)
    {
      base.Initialize(aComponent);
      // DeclaredOnly limits the lookup to a Connection property declared on OracleAlerter itself;
      // the returned monitor is kept in cem.
      cem = ComponentEventMonitor.RegisterEvent(ccs, typeof(OracleAlerter), false, 
        new PropertyInfo[] { typeof(OracleAlerter).GetProperty("Connection", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) });

      JallaRel.Common.Utils.DesignMode = true;
    }
  }

}
