namespace JallaRel.Oracle.Wizards
{
  using System.ComponentModel.Design;
  using EnvDTE;
  using JallaRel.Common.Design;

  /// <summary>Opens the Objects wizard on the current project and designer.</summary>
  public class OracleObjectsWizardLauncherService
  {
    public static void ActivateObjectsWizard(IDesignerHost designer, IIdeProject project, string fileName)
    {
      using (OracleWizard wizard = new OracleWizard(designer, project, fileName))
        wizard.ShowDialog();
    }
  }

  /// <summary>Opens the OraclePackage wizard on the current designer.</summary>
  public class OraclePackWizardLauncherService
  {
    public static void ActivatePackageWizard(IDesignerHost designer, IIdeProject project, string fileName)
    {
      using (OraclePackageWizForm wizard = new OraclePackageWizForm(designer, fileName))
        wizard.ShowDialog();
    }
  }

  /// <summary>Opens the Migration wizard.</summary>
  public class OracleMigrWizardLauncherService
  {
    public static void ActivateMigrationWizard(_DTE dte, IDesignerHost designer, IIdeProject project, string fileName)
    {
      using (MigrWizardForm wizard = new MigrWizardForm())
        wizard.ShowDialog();
    }
  }
}
