/*
 * Modal dialog that lets the user pick a DataSet, or one of its tables, from the design container
 * of a data adapter, and then fills it through that adapter. FillDataSet builds the form and
 * copies the adapter's Container into m_container. It then calls Init, which builds a tree of
 * DataSet nodes with DataTable children. If the tree is empty, a message is shown and null is
 * returned without showing the dialog. While the dialog is open, treeView_AfterSelect keeps the
 * table name box in step with the selected node, and on OK the chosen DataSet is filled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
	internal class DataSetFillForm : ComponentEditorForm
	{
    /// <summary>
    /// Table name suggested when a DataSet node, rather than one of its tables, is selected.
    /// </summary>
    private const string DefTableName = "Table";

		#region Variables declaration
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.TextBox edTableName;
    private System.Windows.Forms.Label lbTableName;
    private System.ComponentModel.IContainer m_container;
    #endregion
    /// <summary>
    /// Object handed in by the caller; GetSourceComponent returns it.
    /// </summary>
    private object m_component;

    public DataSetFillForm(object component)
		{
      m_component = component;
			InitializeComponent();
    }
		/// <summary>
		/// components owns imageList, so disposing it releases the image list too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) 
      {
        if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataSetFillForm));
			this.label1 = new System.Windows.Forms.Label();
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.edTableName = new System.Windows.Forms.TextBox();
			this.lbTableName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// button 
			this.btCancel.Location = new Point(157, 192);
      this.btCancel.TabIndex = 3;
			this.btCancel.Visible = true;
			this.btOK.DialogResult = DialogResult.OK;
			this.btOK.Location = new Point(77, 192);
      this.btOK.TabIndex = 2;
			this.btOK.Text = "Fill";
			this.btOK.Visible = true;
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
      this.label1.Size = new Size(228, 14);
			this.label1.TabIndex = 4;
			this.label1.Text = "Select dataset and data table you want to fill";
			// treeView
			this.treeView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.treeView.HideSelection = false;
      this.treeView.ImageList = this.imageList;
      this.treeView.Location = new System.Drawing.Point(8, 24);
      this.treeView.Name = "treeView";
      this.treeView.Size = new Size(224, 112);
			this.treeView.TabIndex = 0;
      this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
      // imageList
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
      // edTableName
      this.edTableName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.edTableName.Location = new System.Drawing.Point(8, 160);
      this.edTableName.Name = "edTableName";
      this.edTableName.Size = new System.Drawing.Size(224, 21);
      this.edTableName.TabIndex = 1;
      this.edTableName.Text = "";
      // lbTableName
      this.lbTableName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.lbTableName.AutoSize = true;
      this.lbTableName.Location = new System.Drawing.Point(8, 144);
      this.lbTableName.Name = "lbTableName";
      this.lbTableName.Size = new Size(116, 14);
      this.lbTableName.TabIndex = 7;
      this.lbTableName.Text = "Enter data table name";
      // Form
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(240, 221);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.btCancel,
                                                                    this.btOK,
                                                                    this.edTableName,
                                                                    this.treeView,
                                                                    this.label1,
                                                                    this.lbTableName});
			this.MinimumSize = new System.Drawing.Size(248, 248);
			this.Name = "FillDataSetForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Fill DataSet";
			this.ResumeLayout(false);
		}
		#endregion
    /// <summary>
    /// Returns the filled DataSet, or null when no DataSet is found or the dialog is cancelled. The
    /// cast at the start throws if the adapter is not a Component. A null Container leaves the tree
    /// empty, which leads to the null return.
    /// </summary>
    public static DataSet FillDataSet(IDbDataAdapter adapter, object component)
    {
      using (DataSetFillForm form = new DataSetFillForm(component))
      {
        form.m_container = ((System.ComponentModel.Component)adapter).Container;

        // try to list all datasets that currently exist on the form
        form.Init();

        if(form.treeView.Nodes.Count == 0)
        {
          MessageBox.Show("There are no datasets on the form to fill."
            , form.Text
            , MessageBoxButtons.OK
            , MessageBoxIcon.Information);
          return null;
        }

        DataSet ds = null;

        // show fill form
        if(form.ShowDialog() == DialogResult.OK)
        {
          // A table node's parent is its DataSet node, so either kind of selection resolves to a
          // DataSet. OK is enabled only while a node is selected, so SelectedNode is set here.
          if(form.treeView.SelectedNode.Tag is DataTable)
            ds = (DataSet)form.treeView.SelectedNode.Parent.Tag;
          else
            ds = (DataSet)form.treeView.SelectedNode.Tag;

          // fill dataset
          if(adapter is DbDataAdapter)
            ((DbDataAdapter)adapter).Fill(ds, form.edTableName.Text);
          else
            adapter.Fill(ds);
        }
        return ds;
      }
    }

    /// <summary>
    /// Init
    /// </summary>
    private void Init()
    {
      // Walks every component in the container and skips anything that is not a DataSet. Image
      // index 0 marks DataSet nodes and 1 marks table nodes, and Site.Name gives the DataSet's
      // node text.
      if (m_container != null)
      {
        IComponent component = null;
        for(int i = 0; i < m_container.Components.Count; i ++)
        {
          component = m_container.Components[i];

          if(component is DataSet)
          {
            // dataset
            TreeNode nodeDataSet = new TreeNode(component.Site.Name, 0, 0);
            nodeDataSet.Tag = component;
            treeView.Nodes.Add(nodeDataSet);

            // datatables
            for(int j = 0; j < ((DataSet)component).Tables.Count; j ++)
            {
              TreeNode nodeDataTable = new TreeNode(((DataSet)component).Tables[j].TableName, 1, 1);
              nodeDataTable.Tag = ((DataSet)component).Tables[j];
              nodeDataSet.Nodes.Add(nodeDataTable);
            }
          }
        }
      }
    }

    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if(e.Node != null)
      {
        // The name box is editable only for a DataSet node. For a table node, the box shows that
        // table's name and is locked, so the fill targets that existing table.
        lbTableName.Enabled = (e.Node.Tag is DataSet);
        edTableName.Enabled = lbTableName.Enabled;

        if(e.Node.Tag is DataSet)
          edTableName.Text = DefTableName;
        else
          edTableName.Text = ((DataTable)e.Node.Tag).TableName;
      }
      btOK.Enabled = (treeView.SelectedNode != null);
    }

    /// <summary>
    /// Setting SelectedNode to the first node raises AfterSelect, which fills in the default name
    /// "Table" before the dialog appears.
    /// </summary>
    protected override void UpdateButtonState()
    {
      if(treeView.Nodes.Count > 0)
        treeView.SelectedNode = treeView.Nodes[0];
      btOK.Enabled = (treeView.SelectedNode != null);
    }

    protected override object GetSourceComponent()
    {
      return m_component;
    }
  }
}
