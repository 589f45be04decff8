/*
 * Runs a data adapter's Fill into a new DataSet and, when there is something to show, opens a
 * modal grid with a drop-down for switching between the result tables; otherwise it shows only an
 * information box. Callers construct the form and then call ShowPreview. ShowPreview runs FillSet
 * first, so the combo box and the grid are bound before the dialog opens.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
	internal class CommandPreviewForm : ComponentEditorForm
	{
		private DataSet ds;
		private IDbDataAdapter da;
		private string title;
		private Label labelResultSet;
		private ComboBox comboBoxResultSet;
		private bool itemIsQuery;
		private DataGridView dataGrid;

		private System.ComponentModel.Container components = null;
	    private object _component;

	    public CommandPreviewForm(IDbDataAdapter da, string title, object component)
		{
            _component = component;
            this.da = da;
			this.title = title;
			InitializeComponent();
			dataGrid.AllowUserToAddRows = false;
			dataGrid.DataError += new DataGridViewDataErrorEventHandler(OnDataError);
			// InitializeComponent makes the OK button visible, so it must be hidden after that
			// call; only the Close button is left.
			btOK.Visible = false;
		}

		public CommandPreviewForm(IDbDataAdapter da, string title, object component, bool itemIsQuery)
		{
			this.itemIsQuery = itemIsQuery;
            _component = component;
            this.da = da;
			this.title = title;
			InitializeComponent();
			dataGrid.AllowUserToAddRows = false;
			dataGrid.DataError += new DataGridViewDataErrorEventHandler(OnDataError);
			btOK.Visible = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
            labelResultSet = new System.Windows.Forms.Label();
            dataGrid = new System.Windows.Forms.DataGridView();
            comboBoxResultSet = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(416, 285);
            this.btCancel.Text = "Close";
            this.btCancel.Visible = true;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(336, 285);
            this.btOK.Visible = true;
            // 
            // labelResultSet
            // 
            labelResultSet.AutoSize = true;
            labelResultSet.Location = new System.Drawing.Point(8, 14);
            labelResultSet.Name = "labelResultSet";
            labelResultSet.Size = new System.Drawing.Size(44, 14);
            labelResultSet.TabIndex = 0;
            labelResultSet.Text = "&Results:";
            // 
            // dataGrid
            // 
            this.dataGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGrid.DataMember = "";
            this.dataGrid.Location = new System.Drawing.Point(8, 40);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(488, 236);
            this.dataGrid.TabIndex = 2;
            // 
            // comboBoxResultSet
            // 
            this.comboBoxResultSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResultSet.Location = new System.Drawing.Point(56, 8);
            this.comboBoxResultSet.Name = "comboBoxResultSet";
            this.comboBoxResultSet.TabIndex = 1;
            this.comboBoxResultSet.SelectedIndexChanged += new System.EventHandler(comboBoxResultSet_SelectedIndexChanged);
            // 
            // CommandPreviewForm
            // 
            this.AcceptButton = this.btCancel;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(504, 317);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btCancel, this.btOK, this.labelResultSet, this.comboBoxResultSet, this.dataGrid });
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "CommandPreviewForm";
            this.Text = "Preview Data";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ResumeLayout(false);

		}

		public void ShowPreview()
		{
			if (FillSet())
			{
				this.ShowDialog();	
			}
			else
			{
				string message = String.Empty;

				// The first constructor leaves itemIsQuery false, so it always gets the completion
				// message.
				if (this.itemIsQuery)
				{
					message = "Command returned no result set";
				}
				else
				{
					message = "Command execution complete.";
				}

				MessageBox.Show(message, this.title, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private bool FillSet()
		{
			this.ds = new DataSet();
			this.da.Fill(ds);

			// No tables, or a single table with zero rows, counts as nothing to show; two or more
			// tables are shown even if every one is empty.
			if (ds.Tables.Count == 0) return false;

			if (ds.Tables.Count == 1 ) 
			{
				if (ds.Tables[0].Rows.Count == 0) return false;
			}

			// fill comboBox and fill dataGrid with first table
			comboBoxResultSet.Items.Clear();
			foreach (DataTable table in ds.Tables)
			{
				comboBoxResultSet.Items.Add(table.TableName);
			}

			// Setting index 0 raises SelectedIndexChanged, which binds the first table to the
			// grid.
			comboBoxResultSet.SelectedIndex = 0;
			return true;
		}
		
		private void comboBoxResultSet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo box text is a table name added by FillSet, so the lookup finds that table
			// by name.
			if (ds.Tables[comboBoxResultSet.Text] != null)
				dataGrid.DataSource = ds.Tables[comboBoxResultSet.Text];
		}
		
		/// <summary>
		/// Attaching a handler stops DataGridView from showing its default error dialog for cell
		/// values it cannot display.
		/// </summary>
		private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// suppress all errors...
		}

	    protected override object GetEditableObject()
	    {
            return _component;
	    }
	}
}
