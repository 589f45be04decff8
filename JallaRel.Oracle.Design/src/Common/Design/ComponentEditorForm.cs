using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The dialog the designers and editors open for a component: OK and Cancel buttons (hidden
  /// until a form shows them), and on OK the edited component is reported changed to the designer.
  /// </summary>
  public class ComponentEditorForm : Form
  {
    protected Button btOK;
    protected Button btCancel;
    private IComponent component;

    public ComponentEditorForm()
    {
      btOK = new Button();
      btCancel = new Button();
      SuspendLayout();
      btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btOK.DialogResult = DialogResult.OK;
      btOK.Name = "btOK";
      btOK.Size = new Size(75, 23);
      btOK.Text = "OK";
      btOK.Visible = false;
      btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btCancel.DialogResult = DialogResult.Cancel;
      btCancel.Name = "btCancel";
      btCancel.Size = new Size(75, 23);
      btCancel.Text = "Cancel";
      btCancel.Visible = false;
      AcceptButton = btOK;
      CancelButton = btCancel;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Controls.Add(btOK);
      Controls.Add(btCancel);
      ResumeLayout(false);
    }

    /// <summary>The component the form edits.</summary>
    public virtual IComponent Component
    {
      get { return component; }
      set { component = value; }
    }

    /// <summary>The component the form was opened for; its site gives the design services.</summary>
    protected virtual object GetSourceComponent()
    {
      return component;
    }

    /// <summary>The object whose change is reported when the form closes with OK.</summary>
    protected virtual object GetEditableObject()
    {
      return GetSourceComponent();
    }

    /// <summary>
    /// Enables the buttons for the form's state; called when the form's window is made, before
    /// its controls' windows, so that a selection made here outlasts the closed dialog (Mono
    /// destroys a modal dialog's windows when it closes, and a tree view keeps only the selection
    /// made before its window).
    /// </summary>
    protected virtual void UpdateButtonState()
    {
    }

    /// <summary>Services come from the site of the component the form was opened for.</summary>
    protected override object GetService(Type serviceType)
    {
      IComponent source = GetSourceComponent() as IComponent;
      if (source != null && source.Site != null)
        return source.Site.GetService(serviceType);
      return base.GetService(serviceType);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      UpdateButtonState();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);
      if (DialogResult != DialogResult.OK)
        return;
      IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
      object edited = GetEditableObject();
      if (ccs != null && edited != null)
        ccs.OnComponentChanged(edited, null, null, null);
    }
  }
}
