using Microsoft.VisualStudio.Data.AdoDotNet;

using JallaRel.Common.Vs.DDEX;

namespace JallaRel.Oracle.Vs.DDEX
{
    /// <summary>Opens "JallaRel.Oracle" connections for the data tools, asking through the Oracle panel when needed.</summary>
    class OracleConnectionSupport : ConnectionSupportHost
    {
        public OracleConnectionSupport()
            : base("JallaRel.Oracle")
        {
        }

        protected override ConnectionPropertiesPanel CreatePropertiesPanel()
        {
            return new OracleConnectionUIControl();
        }

        protected override AdoDotNetConnectionProperties CreateConnectionProperties()
        {
            return new OracleConnectionProperties();
        }
    }
}
