/*
 * Exposes a static entry point that passes the development environment object straight to a shared
 * license-dialog helper.
 */
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.CSharp;
using VSLangProj;
using EnvDTE;
using JallaRel.Common.Design;
using System.Windows.Forms;

namespace JallaRel.Oracle.Design
{
  public class OracleLicenseDialogLauncherService
  {
    public static void ShowLicenseDialog(_DTE dte)
    {
      LicenseDialogHelper.ShowLicenseDialog(dte);
    }
  }
}
