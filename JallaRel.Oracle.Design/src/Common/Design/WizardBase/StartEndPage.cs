namespace JallaRel.Common.Design.WizardBase
{
  /// <summary>The first or the last page of a wizard: pnPage alone, its texts placed right of the margin.</summary>
  public class StartEndPage : WizardPage
  {
    public StartEndPage(Wizard owner)
      : base(owner)
    {
    }
  }
}
