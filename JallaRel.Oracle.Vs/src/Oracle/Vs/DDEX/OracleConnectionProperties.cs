using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Oracle.Vs.DDEX
{
    /// <summary>The connection properties of the "JallaRel.Oracle" provider, kept in its connection string builder.</summary>
    class OracleConnectionProperties : AdoDotNetConnectionProperties
    {
        public OracleConnectionProperties()
            : base("JallaRel.Oracle")
        {
        }
    }
}
