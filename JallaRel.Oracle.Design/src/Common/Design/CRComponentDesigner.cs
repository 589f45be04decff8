using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The base of the provider's component designers: keeps the host's change service and the
  /// monitor of the component's references, and serves its services (its own overrides first) to
  /// the forms and helpers it opens.
  /// </summary>
  public class CRComponentDesigner : ComponentDesigner, IServiceProvider
  {
    protected IComponentChangeService ccs;
    protected ComponentEventMonitor m_eventHandler;

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);
      ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
    }

    /// <summary>Shows an editor form on the component, modally, and disposes of it.</summary>
    protected void ShowEditor(Form form)
    {
      using (form)
      {
        ComponentEditorForm editor = form as ComponentEditorForm;
        if (editor != null)
          editor.Component = Component;
        form.ShowDialog();
      }
    }

    object IServiceProvider.GetService(Type serviceType)
    {
      return GetService(serviceType);
    }
  }
}
