using System;
using System.ComponentModel;
using System.ComponentModel.Design;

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

    object IServiceProvider.GetService(Type serviceType)
    {
      return GetService(serviceType);
    }
  }
}
