/*
 * Final wizard page that shows a completion message. When the owning DesignWizard has a designer
 * host, it also offers a checkbox whose state goes to OraclePackageWizForm.SetAddToDesigner.
 * Activation fills in the document name, disables Cancel and turns Next into Finish.
 */
namespace JallaRel.Oracle.Wizards
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using JallaRel.Common.Design.WizardBase;
  using System.Data;

  internal class FinishPage : StartEndPage
  {
    private CheckBox cbAddToDesigner;
    internal Label welcomeLabel;

    private Label lbDescription;
    internal Label commentLabel;

    private Label lbFinish;
    private Label lbComment2;
    private System.ComponentModel.IContainer components;
    public FinishPage(Wizard owner)
      : base(owner)
    {
      InitializeComponent();
    }
    
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #region Component Designer generated code
    /// <summary>
    /// Поддерживает данные для конструктора - не modify
    /// содержимое этого метода в редакторе кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.cbAddToDesigner = new System.Windows.Forms.CheckBox();
      this.welcomeLabel = new System.Windows.Forms.Label();
      this.commentLabel = new System.Windows.Forms.Label();
      this.lbDescription = new System.Windows.Forms.Label();
      this.lbFinish = new System.Windows.Forms.Label();
      this.lbComment2 = new System.Windows.Forms.Label();
      //
      // pnPage
      //
      this.pnPage.SuspendLayout();
      this.SuspendLayout();
      this.pnPage.Controls.Add(this.lbComment2);
      this.pnPage.Controls.Add(this.lbFinish);
      this.pnPage.Controls.Add(this.commentLabel);
      this.pnPage.Controls.Add(this.lbDescription);
      this.pnPage.Controls.Add(this.welcomeLabel);
      this.pnPage.Controls.Add(this.cbAddToDesigner);
      this.pnPage.Controls.SetChildIndex(this.cbAddToDesigner,  0);
      this.pnPage.Controls.SetChildIndex(this.welcomeLabel,     0);
      this.pnPage.Controls.SetChildIndex(this.lbDescription,    0);
      this.pnPage.Controls.SetChildIndex(this.commentLabel,     0);
      this.pnPage.Controls.SetChildIndex(this.lbFinish,         0);
      this.pnPage.Controls.SetChildIndex(this.lbComment2,        0);
      //
      // lbFinish
      //
      this.lbFinish.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
      this.lbFinish.AutoSize = true;
      this.lbFinish.Location = new System.Drawing.Point(184, 288);
      this.lbFinish.Name = "lbFinish";
      this.lbFinish.Size = new System.Drawing.Size(164, 13);
      this.lbFinish.TabIndex = 9;
      this.lbFinish.Text = "Click \"Finish\" to close the wizard.";
      //
      // cbAddToDesigner
      //
      this.cbAddToDesigner.Location = new System.Drawing.Point(186, 200);
      this.cbAddToDesigner.Name = "cbAddToDesigner";
      this.cbAddToDesigner.Size = new System.Drawing.Size(206, 24);
      this.cbAddToDesigner.TabIndex = 5;
      this.cbAddToDesigner.Text = "Add this OraclePackage to designer";
      this.cbAddToDesigner.CheckedChanged += new System.EventHandler(this.cbAddToDesigner_CheckedChanged);
      //
      // lbWelcome
      //
      this.welcomeLabel.AutoSize = true;
      this.welcomeLabel.Font = new System.Drawing.Font("Verdana", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.welcomeLabel.Location = new System.Drawing.Point(184, 24);
      this.welcomeLabel.Name = "lbWelcome";
      this.welcomeLabel.Size = new System.Drawing.Size(256, 18);
      this.welcomeLabel.TabIndex = 6;
      this.welcomeLabel.Text = "Wizard finished successfully ";
      //
      // lbDescription
      //
      this.lbDescription.AutoSize = true;
      this.lbDescription.Location = new System.Drawing.Point(184, 56);
      this.lbDescription.Name = "lbDescription";
      this.lbDescription.Size = new System.Drawing.Size(175, 13);
      this.lbDescription.TabIndex = 7;
      this.lbDescription.Text = "Choose OraclePackage placement.";
      //
      // lbComment
      //
      this.commentLabel.AutoSize = true;
      this.commentLabel.Location = new System.Drawing.Point(184, 136);
      this.commentLabel.Name = "lbComment";
      this.commentLabel.Size = new System.Drawing.Size(248, 13);
      this.commentLabel.TabIndex = 8;
      this.commentLabel.Text = "OraclePackage Wizard performed required actions.";
      //
      // lbComment2
      //
      this.lbComment2.Location = new System.Drawing.Point(184, 152);
      this.lbComment2.Name = "lbComment2";
      this.lbComment2.Size = new System.Drawing.Size(288, 48);
      this.lbComment2.TabIndex = 10;
      this.lbComment2.Text = "Components on {0} were updated. Specify whether you want OraclePackage to be visible in WinForms Designer.";
      //
      // FinishPage
      //
      this.Name = "FinishPage";
      this.pnPage.ResumeLayout(false);
      this.pnPage.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    protected override bool OnActivate(bool forward)
    {
      // Without a designer host, the placement text and checkbox are hidden. Otherwise the label's
      // {0} is replaced by the document name and the text is overwritten, so later activations
      // find no placeholder left.
      if (((DesignWizard)Wizard).DesignerHost == null)
      {
        lbDescription.Visible = false;
        lbComment2.Visible = false;
        cbAddToDesigner.Visible = false;
      }
      else
        lbComment2.Text = String.Format(lbComment2.Text, ((DesignWizard)Wizard).DocumentName);
      Wizard.ButtonCancel.Enabled = false;
      Wizard.ButtonNext.Text = "Finish";
      Wizard.ButtonNext.Select();
      return base.OnActivate(forward);
    }

    private void cbAddToDesigner_CheckedChanged(object sender, System.EventArgs e)
    {
        ((OraclePackageWizForm)Wizard).SetAddToDesigner(cbAddToDesigner.Checked);
    }
  }
}
