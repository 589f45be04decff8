using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>The designer of a provider's script: a verb opens the script editor for it.</summary>
  public abstract class DbScriptDesigner : CRComponentDesigner
  {
    private DesignerVerbCollection verbs;

    /// <summary>The script editor form.</summary>
    protected abstract Form CreateForm();

    protected abstract DbToolsProviderHelper GetDbToolsProviderHelper();

    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (verbs == null)
          verbs = new DesignerVerbCollection(new DesignerVerb[] {
            new DesignerVerb("Edit Script...", new EventHandler(OnEditScript)) });
        return verbs;
      }
    }

    public override void DoDefaultAction()
    {
      OnEditScript(this, EventArgs.Empty);
    }

    private void OnEditScript(object sender, EventArgs e)
    {
      ShowEditor(CreateForm());
    }
  }
}
