using System.ComponentModel;

namespace JallaRel.Oracle
{
    /// <summary>
    /// The design-time side of OracleConnection: its designer (named by string, so the provider does
    /// not reference the design assembly) and the name it has on the design surface.
    /// </summary>
    [Designer("JallaRel.Common.Design.ConnectionDesigner, JallaRel.Oracle.Design")]
    public partial class OracleConnection
    {
        /// <summary>The component's name on the design surface; empty when it is not sited.</summary>
        [Browsable(false)]
        public string Name
        {
            get { return Site == null ? "" : Site.Name; }
        }
    }
}
