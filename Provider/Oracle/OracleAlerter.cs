/*
 * A component whose designer and CodeDom serializer are loaded by name from the design assembly.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace JallaRel.Oracle
{
    /// <summary>Receives the alerts signalled on its Oracle connection.</summary>
    [Designer("JallaRel.Oracle.Design.OracleAlerterDesigner, JallaRel.Oracle.Design")]
    [DesignerSerializer("JallaRel.Oracle.Design.OracleAlerterSerializer, JallaRel.Oracle.Design", typeof(CodeDomSerializer))]
    public partial class OracleAlerter : Component
    {
        /// <summary>
        /// A plain auto-property: null until it is assigned.
        /// </summary>
        public OracleConnection Connection { get; set; }
    }
}
