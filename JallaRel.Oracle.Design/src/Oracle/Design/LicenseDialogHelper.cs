namespace JallaRel.Oracle.Design
{
  /// <summary>Opens the Oracle provider's licence information dialog on the IDE's solution.</summary>
  internal static class LicenseDialogHelper
  {
    public static void ShowLicenseDialog(EnvDTE._DTE dte)
    {
      using (OracleLicenseDialog dialog = new OracleLicenseDialog())
        dialog.ShowLicenseInformation(dte);
    }
  }
}
