using System;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>Finds the OracleConnection components for the design forms.</summary>
  public class OracleConnectionHelper : ConnectionHelperService
  {
    /// <summary>The identity under which this provider is registered with the environment's data tools.</summary>
    public const string ProviderGuid = "{2F6B9D43-7C1E-4A58-9E3D-B0A4C8F1D6E2}";

    public OracleConnectionHelper(IServiceProvider serviceProvider, IIdeProject project)
      : base(serviceProvider, project)
    {
    }

    public override Type ConnectionType
    {
      get { return typeof(OracleConnection); }
    }
  }
}
