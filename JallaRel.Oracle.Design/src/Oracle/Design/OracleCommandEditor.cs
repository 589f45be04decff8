/*
 * Sets up the shared ParentTypeEditor with a tree-view control and with OracleCommand as the
 * parent component type.
 */
using System.Resources;
using System.Windows.Forms;

using JallaRel.Oracle;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
	public class OracleCommandEditor : ParentTypeEditor
	{
		public OracleCommandEditor() : base(new TreeViewControl(true))
		{
            parentComponentType = typeof(OracleCommand);
        }
    }
}
