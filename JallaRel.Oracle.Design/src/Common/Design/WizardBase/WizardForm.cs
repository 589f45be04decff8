namespace JallaRel.Common.Design.WizardBase
{
  using System.Windows.Forms;

  /// <summary>
  /// A wizard's dialog: it makes the Back, Next and Cancel buttons, hidden; the form that derives
  /// from it places them, shows them and adds them to itself. Cancel closes the dialog.
  /// </summary>
  public class WizardForm : Form
  {
    protected Button btBack;
    protected Button btNext;
    protected Button btCancel;

    public WizardForm()
    {
      btBack = new Button();
      btBack.Name = "btBack";
      btBack.Text = "< &Back";
      btBack.Visible = false;
      btNext = new Button();
      btNext.Name = "btNext";
      btNext.Text = "&Next >";
      btNext.Visible = false;
      btCancel = new Button();
      btCancel.Name = "btCancel";
      btCancel.Text = "Cancel";
      btCancel.DialogResult = DialogResult.Cancel;
      btCancel.Visible = false;
      CancelButton = btCancel;
      StartPosition = FormStartPosition.CenterParent;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
    }
  }
}
