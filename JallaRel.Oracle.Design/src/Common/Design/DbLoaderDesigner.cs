using System;
using System.Collections;
using System.ComponentModel.Design;

namespace JallaRel.Common.Design
{
  /// <summary>The designer of a provider's loader: its verbs, and the names of the tables it can load.</summary>
  public abstract class DbLoaderDesigner : CRComponentDesigner
  {
    private DesignerVerbCollection verbs;

    /// <summary>Adds the designer's verbs.</summary>
    protected abstract void AddVerbs(DesignerVerbCollection verbs);

    /// <summary>Fills the loader's columns from its table.</summary>
    protected abstract void OnCreateColumns(object sender, EventArgs e);

    /// <summary>The tables of the loader's connection, names quoted where they need it when quoteNames is set.</summary>
    public abstract ArrayList GetTableNames(bool quoteNames);

    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (verbs == null)
        {
          verbs = new DesignerVerbCollection();
          AddVerbs(verbs);
        }
        return verbs;
      }
    }

    /// <summary>Reports the loader changed, so the designer host saves it.</summary>
    protected void ComponentChanged()
    {
      if (ccs != null)
        ccs.OnComponentChanged(Component, null, null, null);
    }
  }
}
