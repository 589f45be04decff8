using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Watches reference properties (Connection, the commands) of the components of one type in a
  /// designer host: when the component a property refers to is removed from the host, the
  /// property is cleared through the change service, so no component is left referring to a
  /// removed one and the change is saved with the form. One monitor serves a host and type.
  /// </summary>
  public class ComponentEventMonitor
  {
    private static readonly List<ComponentEventMonitor> monitors = new List<ComponentEventMonitor>();

    private readonly IComponentChangeService ccs;
    private readonly Type componentType;
    private readonly bool includeDerived;
    private readonly List<PropertyInfo> properties = new List<PropertyInfo>();

    private ComponentEventMonitor(IComponentChangeService ccs, Type componentType, bool includeDerived)
    {
      this.ccs = ccs;
      this.componentType = componentType;
      this.includeDerived = includeDerived;
      ccs.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
    }

    /// <summary>
    /// Watches the properties of the components of componentType (and of types derived from it
    /// when includeDerived is true) in the host of ccs.
    /// </summary>
    public static ComponentEventMonitor RegisterEvent(IComponentChangeService ccs, Type componentType,
      bool includeDerived, params PropertyInfo[] properties)
    {
      if (ccs == null)
        return null;
      lock (monitors)
      {
        ComponentEventMonitor monitor = monitors.Find(m => m.ccs == ccs && m.componentType == componentType);
        if (monitor == null)
        {
          monitor = new ComponentEventMonitor(ccs, componentType, includeDerived);
          monitors.Add(monitor);
        }
        foreach (PropertyInfo property in properties)
          if (property != null && !monitor.properties.Contains(property))
            monitor.properties.Add(property);
        return monitor;
      }
    }

    private bool Watches(object component)
    {
      return includeDerived ? componentType.IsInstanceOfType(component) : component.GetType() == componentType;
    }

    private void OnComponentRemoving(object sender, ComponentEventArgs e)
    {
      if (e.Component.Site == null || e.Component.Site.Container == null)
        return;
      foreach (IComponent component in e.Component.Site.Container.Components)
      {
        if (component == e.Component || !Watches(component))
          continue;
        foreach (PropertyInfo property in properties)
        {
          if (property.GetValue(component, null) != e.Component)
            continue;
          PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property.Name];
          ccs.OnComponentChanging(component, descriptor);
          property.SetValue(component, null, null);
          ccs.OnComponentChanged(component, descriptor, e.Component, null);
        }
      }
    }
  }
}
