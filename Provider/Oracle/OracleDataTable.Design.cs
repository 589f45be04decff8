using System.ComponentModel;

namespace JallaRel.Oracle
{
    [Designer("JallaRel.Oracle.Design.OracleDataTableDesigner, JallaRel.Oracle.Design")]
    public partial class OracleDataTable
    {
    }
}
