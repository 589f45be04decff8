// Stand-in for Reporting Services' report designer, which can't be had here: the base of a data
// extension's query designer. The designer hands it the dataset's command; it opens the editor
// for that command's text (a query, or a stored procedure's or table's name) as a child control.
using System.Windows.Forms;
using Microsoft.ReportingServices.DataProcessing;

namespace Microsoft.ReportingServices.QueryDesigners
{
    public abstract class VDTQueryDesigner : UserControl
    {
        protected IDbCommand m_command;

        /// <summary>The dataset's command, set by the report designer before it initializes the designer.</summary>
        public IDbCommand Command
        {
            get { return m_command; }
            set { m_command = value; }
        }

        /// <summary>The editor that the designer opened, or null.</summary>
        public Control Editor { get; private set; }

        public abstract bool InitializeQueryDesigner();

        /// <summary>Opens the query text editor on the command's text.</summary>
        protected bool InitQueryDesigner()
        {
            return Open(new TextBox { Name = "QueryTextEditor", Multiline = true });
        }

        /// <summary>Opens the editor that names a stored procedure (or a table) to run.</summary>
        protected bool InitializeStoredProcQueryDesigner()
        {
            return Open(new TextBox { Name = "StoredProcedureEditor" });
        }

        bool Open(Control editor)
        {
            Controls.Clear();
            editor.Text = m_command.CommandText;
            editor.Dock = DockStyle.Fill;
            Controls.Add(editor);
            Editor = editor;
            return true;
        }
    }
}
