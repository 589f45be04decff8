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
    protected abstract void a(DesignerVerbCollection A_0);

    /// <summary>Fills the loader's columns from its table.</summary>
    protected abstract void OnCreateColumns(object sender, EventArgs e);

    /// <summary>The tables of the loader's connection, names quoted where they need it when A_0 is set.</summary>
    public abstract ArrayList a(bool A_0);

    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (verbs == null)
        {
          verbs = new DesignerVerbCollection();
          a(verbs);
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
