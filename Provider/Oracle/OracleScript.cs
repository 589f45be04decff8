/*
 * Ties a generic database script to Oracle: the connection is exposed as an OracleConnection, and
 * the script text is overridden only so that the designer editor named in its attribute applies.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace JallaRel.Oracle
{
    /// <summary>A SQL script for an Oracle connection.</summary>
    [Designer("JallaRel.Oracle.Design.OracleScriptDesigner, JallaRel.Oracle.Design")]
    public partial class OracleScript : JallaRel.Common.DbScript
    {
        public new OracleConnection Connection
        {
            // A null connection reads as null; a connection of another type makes the cast throw.
            get { return (OracleConnection)base.Connection; }
            set { base.Connection = value; }
        }

        [Editor("JallaRel.Oracle.Design.OracleScriptTextEditor, JallaRel.Oracle.Design", typeof(UITypeEditor))]
        public override string ScriptText
        {
            get { return base.ScriptText; }
            set { base.ScriptText = value; }
        }
    }
}
