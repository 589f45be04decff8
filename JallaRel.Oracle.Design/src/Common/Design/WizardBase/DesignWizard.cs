namespace JallaRel.Common.Design.WizardBase
{
  using System.ComponentModel.Design;

  /// <summary>A wizard started on a document in the forms designer; DesignerHost is null when there is none.</summary>
  public class DesignWizard : Wizard
  {
    private readonly IDesignerHost designerHost;
    private readonly string documentName;

    public DesignWizard(IDesignerHost designerHost, string documentName)
    {
      this.designerHost = designerHost;
      this.documentName = documentName;
    }

    public IDesignerHost DesignerHost
    {
      get { return designerHost; }
    }

    public string DocumentName
    {
      get { return documentName; }
    }
  }
}
