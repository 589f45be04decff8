using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>The licence information dialog of the Oracle provider: the licensed type is OracleConnection.</summary>
  internal class OracleLicenseDialog : LicenseDialog
  {
    public OracleLicenseDialog()
    {
      ProductName = "JallaRel.Oracle";
      ProductShortName = "Oracle";
      ComponentName = "Oracle";
      ExpectedVersion = "4.70.35.0";
      OwnerType = typeof(OracleConnection);
      TitleLabel.Text = ProductName;
    }

    protected override string HelpTopicUrl
    {
      get { return "ms-help://JallaRel.Oracle/Licensing.html"; }
    }
  }
}
