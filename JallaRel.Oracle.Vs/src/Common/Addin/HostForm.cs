using System.Windows.Forms;

namespace JallaRel.Common.Addin
{
    /// <summary>The form that hosts the product's tools, bound to the environment they work in.</summary>
    internal class HostForm : Form
    {
        private VsIde ide;

        internal VsIde Ide
        {
            get { return ide; }
        }

        internal void SetIde(VsIde ide)
        {
            this.ide = ide;
        }
    }
}
