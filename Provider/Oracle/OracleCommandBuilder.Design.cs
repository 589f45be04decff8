using System.ComponentModel;

namespace JallaRel.Oracle
{
    [Designer("JallaRel.Oracle.Design.OracleCommandBuilderDesigner, JallaRel.Oracle.Design")]
    public partial class OracleCommandBuilder
    {
    }
}
