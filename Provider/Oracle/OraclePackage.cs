using System.ComponentModel;
using System.Drawing.Design;

namespace JallaRel.Oracle
{
    /// <summary>A stored package on an Oracle connection, named owner.package.</summary>
    public partial class OraclePackage : Component
    {
        public OracleConnection Connection { get; set; }

        [Editor("JallaRel.Oracle.Design.OraclePackageNameEditor, JallaRel.Oracle.Design", typeof(UITypeEditor))]
        public string PackageName { get; set; }
    }
}
