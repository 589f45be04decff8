using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace JallaRel.Oracle
{
    /// <summary>
    /// The design-time types of OracleCommand, named by string so that the provider does not
    /// reference the design assembly: its designer, its serializer, and the editor of the
    /// properties that refer to a command.
    /// </summary>
    [Designer("JallaRel.Oracle.Design.OracleCommandDesigner, JallaRel.Oracle.Design")]
    [DesignerSerializer("JallaRel.Oracle.Design.OracleCommandSerializer, JallaRel.Oracle.Design",
        "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [Editor("JallaRel.Oracle.Design.OracleCommandEditor, JallaRel.Oracle.Design", typeof(UITypeEditor))]
    public partial class OracleCommand
    {
    }
}
