using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The designer of a provider's DataTable: a verb opens the table editor, where the table's
  /// select, insert, update and delete commands are edited; a new table gets an empty select
  /// command to start from.
  /// </summary>
  public abstract class DataTableDesigner : CRComponentDesigner
  {
    private DesignerVerbCollection verbs;

    protected abstract DbToolsProviderHelper DbToolsProviderHelper { get; }

    /// <summary>A command of the provider.</summary>
    protected abstract IDbCommand CreateCommand();

    /// <summary>The editor form for the table's commands.</summary>
    protected abstract Form CreateDesignerForm(DbDataTable dt, IDesignerHost host);

    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (verbs == null)
          verbs = new DesignerVerbCollection(new DesignerVerb[] {
            new DesignerVerb("Table Editor...", new EventHandler(OnEditTable)) });
        return verbs;
      }
    }

    public override void DoDefaultAction()
    {
      OnEditTable(this, EventArgs.Empty);
    }

    public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
    {
      base.InitializeNewComponent(defaultValues);
      PropertyDescriptor select = TypeDescriptor.GetProperties(Component)["SelectCommand"];
      if (select != null && select.GetValue(Component) == null)
        select.SetValue(Component, CreateCommand());
    }

    private void OnEditTable(object sender, EventArgs e)
    {
      using (Form form = CreateDesignerForm((DbDataTable)Component, (IDesignerHost)GetService(typeof(IDesignerHost))))
        form.ShowDialog();
    }
  }
}
