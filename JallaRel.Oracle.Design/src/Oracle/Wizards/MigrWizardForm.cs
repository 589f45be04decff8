/*
 * Bare migration wizard dialog that only places and shows the base form's Back, Next and Cancel
 * buttons, fixes its border and size, and loads its icon from resources.
 */
namespace JallaRel.Oracle.Wizards
{
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Drawing;

  using JallaRel.Common.Design.WizardBase;
  using JallaRel.Common.Design;
  using System.Resources;

  public class MigrWizardForm : JallaRel.Common.Design.WizardBase.WizardForm
  {
    private System.ComponentModel.IContainer components;

    public MigrWizardForm()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() 
    {
      ResourceManager resources = new ResourceManager(typeof(MigrWizardForm));
      this.SuspendLayout();
      // 
      // btBack
      // 
      this.btBack.Location = new System.Drawing.Point(242, 328);
      this.btBack.Visible = true;
      // 
      // btNext
      // 
      this.btNext.Location = new System.Drawing.Point(321, 328);
      this.btNext.Visible = true;
      // 
      // btCancel
      // 
      this.btCancel.Location = new System.Drawing.Point(406, 328);
      this.btCancel.Visible = true;
      // 
      // WizardForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(488, 357);

      this.Controls.AddRange(new Control[] {
                                                      this.btBack,
                                                      this.btNext,
                                                      this.btCancel
                                                     } );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "MigrWizardForm";
      this.Text = "OraDirect .NET Migration Wizard";
      this.ResumeLayout(false);
    }
  }

}
