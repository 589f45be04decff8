/*
 * SetAddToDesigner records the choice, and OnFinish acts on it when the wizard finishes.
 */
namespace JallaRel.Oracle.Wizards
{
  using System.ComponentModel.Design;
  using JallaRel.Common.Design.WizardBase;

  /// <summary>The OraclePackage wizard: on Finish, adds an OraclePackage to the designer when chosen.</summary>
  internal class OraclePackageWizForm : DesignWizard
  {
    private bool addToDesigner;

    public OraclePackageWizForm(IDesignerHost designerHost, string documentName)
      : base(designerHost, documentName)
    {
      Text = "OraclePackage Wizard";
      AddPage(new FinishPage(this));
    }

    internal void SetAddToDesigner(bool value)
    {
      addToDesigner = value;
    }

    protected override void OnFinish()
    {
      // An OraclePackage is created only when the choice is set and a designer is present, since
      // DesignerHost is null without a document.
      if (addToDesigner && DesignerHost != null)
        DesignerHost.CreateComponent(typeof(OraclePackage));
    }
  }
}
