using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Finds a provider's connections for the design forms: the connection components in the
  /// designer host that the service provider reaches.
  /// </summary>
  public abstract class ConnectionHelperService
  {
    private readonly IServiceProvider serviceProvider;

    protected ConnectionHelperService(IServiceProvider serviceProvider, IIdeProject project)
    {
      this.serviceProvider = serviceProvider;
    }

    /// <summary>The provider's connection class.</summary>
    public abstract Type ConnectionType { get; }

    /// <summary>The connection components on the form, in the order they were added.</summary>
    public IList<IDbConnection> GetConnections()
    {
      List<IDbConnection> connections = new List<IDbConnection>();
      IDesignerHost host = serviceProvider == null ? null : (IDesignerHost)serviceProvider.GetService(typeof(IDesignerHost));
      if (host != null)
        foreach (IComponent component in host.Container.Components)
          if (ConnectionType.IsInstanceOfType(component))
            connections.Add((IDbConnection)component);
      return connections;
    }
  }
}
