namespace JallaRel.Common.Design.WizardBase
{
  using System.Windows.Forms;

  /// <summary>A page of a Wizard: its controls go on pnPage.</summary>
  public class WizardPage : UserControl
  {
    protected Panel pnPage;
    private readonly Wizard wizard;

    public WizardPage(Wizard owner)
    {
      wizard = owner;
      pnPage = new Panel();
      pnPage.Name = "pnPage";
      pnPage.Dock = DockStyle.Fill;
      Controls.Add(pnPage);
    }

    public Wizard Wizard
    {
      get { return wizard; }
    }

    internal bool DoActivate(bool forward)
    {
      return OnActivate(forward);
    }

    internal bool DoDeactivate(bool forward)
    {
      return OnDeactivate(forward);
    }

    /// <summary>The page is about to show; false keeps the wizard where it is.</summary>
    protected virtual bool OnActivate(bool forward)
    {
      return true;
    }

    /// <summary>The page is about to be left; false keeps it shown.</summary>
    protected virtual bool OnDeactivate(bool forward)
    {
      return true;
    }
  }
}
