using System.ComponentModel;

namespace JallaRel.Oracle
{
    /// <summary>Watches the provider's activity for the database tools.</summary>
    [Designer("JallaRel.Oracle.Design.OracleMonitorDesigner, JallaRel.Oracle.Design")]
    public partial class OracleMonitor : Component
    {
    }
}
