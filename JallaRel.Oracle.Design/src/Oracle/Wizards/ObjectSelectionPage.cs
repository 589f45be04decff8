/*
 * Lists Oracle object types from sys.ALL_TYPES in a check-box tree, so the user can choose the
 * types and attributes passed to the wizard's WrapperGenerator when moving forward. Activation
 * opens the wizard's connection, fills the owner list and current user, then builds the tree from
 * one of two selection lists held by OracleWizard, querying only while that list is empty. A
 * type's attributes are read from SYS.ALL_TYPE_ATTRS when its node first expands. Check states,
 * including Indeterminate for partly chosen types, and expand buttons are set by native messages
 * in TreeViewNative.
 */
#pragma warning disable 612,618

namespace JallaRel.Oracle.Wizards
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using JallaRel.Common.Design.WizardBase;
  using System.Data;
  using System.Runtime.InteropServices;

  internal class ObjectSelectionPage : JallaRel.Common.Design.WizardBase.InteriorPage
  {
    private const int imgStateUnchecked = 0;
    private const int imgStateChecked = 1;
    private Label label2;
    private Label label3;
    private RadioButton rbAll;
    private RadioButton rbUser;
    private IContainer components;
    /// <summary>
    /// Opened in OnActivate; FillTreeView and FillAttributeNodes run their commands on it.
    /// </summary>
    private OracleConnection oraDbConnection;
    private PictureBox pictureBox1;
    private TreeView tvObjects;
    private ComboBox cbUsers;
    private ImageList ilState;
    private ImageList ilTree;
    /// <summary>
    /// Login user from SELECT USER FROM DUAL, used to preselect the owner in cbUsers.
    /// </summary>
    private string currentUser = "";

    public ObjectSelectionPage(Wizard owner) : base(owner)
    {
        this.InitializeComponent();
      // Makes ilState the tree's state image list, so NodeCheckState values select its pictures,
      // Indeterminate included.
      TreeViewNative.SetImageList(tvObjects, ilState);
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {        
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Returns only checked type nodes, keyed by their tag's text, after resetting each tag's
    /// SelectedAttributes to the names of its checked attribute nodes; a type that was never
    /// expanded gets an empty list.
    /// </summary>
    private SortedList GetSelection()
    {
      SortedList selection = new SortedList();

      for (int i = 0 ; i < tvObjects.Nodes.Count ; i++)
      {
        TreeNode typeNode = tvObjects.Nodes[i];
        if (!typeNode.Checked)
          continue;
        DbObjectTag oracleClass = (DbObjectTag)typeNode.Tag;

        // SortedList.Add throws on a duplicate key, which OnDeactivate then reports.
        selection.Add(oracleClass.ToString(), typeNode.Tag);
        
        if (oracleClass.SelectedAttributes == null)
          oracleClass.SelectedAttributes = new ArrayList();
        oracleClass.SelectedAttributes.Clear();
        
        for (int j = 0 ; j < typeNode.Nodes.Count ; j++)
        {
          if (!typeNode.Nodes[j].Checked)
            continue;
          oracleClass.SelectedAttributes.Add(typeNode.Nodes[j].Text);
        }  
      }

      return selection;
    }

    protected override bool OnDeactivate(bool forward)
    {
      try
      {
                WrapperGenerator generator = ((OracleWizard)Wizard).Generator();
                // Code is generated only going forward. Any exception here makes the method return
                // false, which keeps the wizard on this page and shows the error message.
                if (forward)
                  generator.GenerateCode(GetSelection());
      }
      catch (Exception e)
      {        
        Wizard.ShowErrorMessage(e.Message);
        return false;
      }
      return base.OnDeactivate(forward);
    }

    /// <summary>
    /// Fills the tree with one checked node per type. An empty cached list is first filled from
    /// sqlCommand, binding owner to :OWNER unless it is null; a non-empty list is reused without a
    /// query.
    /// </summary>
    private void FillTreeView(string sqlCommand, SortedList selected, string owner)
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        tvObjects.Nodes.Clear();
        if (selected.Count == 0)
        {
          OracleWizard wizard = (OracleWizard)Wizard;

          wizard.UserName = oraDbConnection.UserId;
          wizard.Server = oraDbConnection.Server;


          OracleCommand cmd = new OracleCommand(sqlCommand, oraDbConnection);
          if (owner != null)
            cmd.Parameters.Add(new OracleParameter("OWNER", owner));
          OracleDataReader reader = cmd.ExecuteReader();
        
          selected.Clear();
          DbObjectTag oracleClass = null;
          while (reader.Read())
          {
            // The quoted owner and type are joined as owner.type; an empty owner leaves just the
            // type name as the key.
            string typeOwner = OracleUtils.QuoteIfNeed(reader.GetString(0));
            string typeName = OracleUtils.QuoteIfNeed(reader.GetString(1));
            string key;
            if (typeOwner == null || typeOwner == "")
              key = typeName;
            else
              key = typeOwner + "." + typeName; 
            oracleClass = new DbObjectTag();
            oracleClass.FOwner     = typeOwner;
            oracleClass.Name       = typeName;
            selected.Add(key, oracleClass);
          }
          reader.Close();
          cmd.Dispose();
        }
        foreach (DictionaryEntry entry in selected)
        {
          DbObjectTag oracleClass = (DbObjectTag)entry.Value;
          TreeNode treeNode = new TreeNode(oracleClass.ToString(), 0, 0);
          treeNode.Tag = oracleClass;
          tvObjects.Nodes.Add(treeNode);
          // Sets the native child count to 1 so the type shows an expand button before its
          // attributes are loaded; it must follow Nodes.Add because it messages item.TreeView.
          TreeViewNative.SetNodeChecked(treeNode, true);
        }
        if (tvObjects.Nodes.Count > 0)
          tvObjects.SelectedNode = tvObjects.Nodes[0];
      }
      catch (Exception e)
      {
        Wizard.ShowErrorMessage(e.Message);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      System.Resources.ResourceManager resources = 
          new System.Resources.ResourceManager(typeof(ObjectSelectionPage));
      label2 = new Label();
      label3 = new Label();
      this.rbAll = new RadioButton();
      this.rbUser = new RadioButton();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.tvObjects = new System.Windows.Forms.TreeView();
      this.cbUsers = new System.Windows.Forms.ComboBox();

      this.ilState = new ImageList(this.components);
      this.ilTree = new ImageList(this.components);
      this.pnHeader.SuspendLayout();
      this.pnPage.SuspendLayout();
      this.SuspendLayout();
      //
      // pnHeader
      //
      this.pnHeader.Controls.AddRange(new Control[] {  this.pictureBox1 });
      //
      // pnPage
      //
      this.pnPage.Controls.AddRange(new Control[] {
                                                    this.cbUsers,
                                                    this.tvObjects,
                                                    this.label3,
                                                    this.label2,
                                                    this.rbAll,
                                                    this.rbUser});
      //
      // lbHeaderTitle
      //
      this.lbHeaderTitle.Size = new System.Drawing.Size(114, 14); 
      this.lbHeaderTitle.Text = "Choose Oracle type";
      
      //
      // lbHeaderSubtitle
      //
      this.lbHeaderSubtitle.Text = "From list below choose Oracle types to create wrapper class for.";
      // 
      // label2
      //
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(16, 8);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(95, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "&Available Objects:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.label3.Location = new System.Drawing.Point(288, 24);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(164, 14);
      this.label3.TabIndex = 5;
      this.label3.Text = "What Oracle types to show?";
      //
      // rbAll
      //
      this.rbAll.Location = new System.Drawing.Point(291, 49);
      this.rbAll.Name = "rbAll";
      this.rbAll.TabIndex = 7;
      this.rbAll.Text = "&All";
      this.rbAll.CheckedChanged += new System.EventHandler(this.rbAll_CheckedChanged);
      //
      // rbUser
      //
      this.rbUser.Checked = true;
      this.rbUser.Location = new System.Drawing.Point(291, 71);
      this.rbUser.Name = "rbUser";
      this.rbUser.TabIndex = 6;
      this.rbUser.TabStop = true;
      this.rbUser.Text = "&User";
      this.rbUser.CheckedChanged += new System.EventHandler(this.rbUser_CheckedChanged);
      //
      // pictureBox1
      //
      this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.pictureBox1.Location = new System.Drawing.Point(404, 3);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabIndex = 3;
      this.pictureBox1.TabStop = false;
      //
      // tvObjects
      //
      this.tvObjects.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | 
        System.Windows.Forms.AnchorStyles.Left) | 
        System.Windows.Forms.AnchorStyles.Right;
      this.tvObjects.CheckBoxes = true;
      this.tvObjects.HideSelection = false;
      this.tvObjects.ImageList = ilTree;
      this.tvObjects.Location = new System.Drawing.Point(16, 24);
      this.tvObjects.Name = "tvObjects";
      this.tvObjects.Size = new System.Drawing.Size(264, 224);
      this.tvObjects.TabIndex = 6;
      this.tvObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvObjects_MouseDown);
      this.tvObjects.Click += new System.EventHandler(this.tvObjects_Click);
      this.tvObjects.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvObjects_AfterCheck);
      this.tvObjects.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvObjects_BeforeCheck);
      this.tvObjects.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvObjects_BeforeExpand);
      //
      // cbUsers
      //
      this.cbUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbUsers.Location = new System.Drawing.Point(303, 93);
      this.cbUsers.Name = "cbUsers";
      this.cbUsers.Size = new System.Drawing.Size(121, 21);
      this.cbUsers.TabIndex = 8;
      this.cbUsers.SelectionChangeCommitted += new System.EventHandler(this.cbUsers_SelectionChangeCommitted);
      // 
      // ilState
      // 
      this.ilState.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.ilState.ImageSize = new System.Drawing.Size(16, 16);
      this.ilState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilState.ImageStream")));
      this.ilState.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // ilTree
      // 
      this.ilTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.ilTree.ImageSize = new System.Drawing.Size(16, 16);
      this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
      this.ilTree.TransparentColor = System.Drawing.Color.Magenta;
      //
      // ObjectsWizStep2Page
      //
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.pnPage, 
                                                                  this.pnHeader});
      this.Name = "ObjectsWizStep2Page";
      this.pnHeader.ResumeLayout(false);
      this.pnPage.ResumeLayout(false);
      this.ResumeLayout(false);

    }

   /// <summary>
   /// Each activation reopens the connection, fills cbUsers from the first column of the users
   /// schema table, preselects the login user and rebuilds the tree; a failure is shown and returns
   /// false.
   /// </summary>
   protected override bool OnActivate(bool forward)
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
          OracleWizard wizard = (OracleWizard)Wizard;
          oraDbConnection = wizard.Connection();        

          oraDbConnection.Open();

          DataTable usersTable = oraDbConnection.GetSchema("users");
          cbUsers.Items.Clear();
          for (int i = 0; i < usersTable.Rows.Count; i++)
              cbUsers.Items.Add(usersTable.Rows[i][0]);
          OracleCommand cmd = new OracleCommand("SELECT USER FROM DUAL", oraDbConnection);
          currentUser = (string)cmd.ExecuteScalar();
          cbUsers.Text = currentUser;
          // The User handler builds the tree only while rbUser is checked.
          this.rbUser_CheckedChanged(this.rbUser, new System.EventArgs());
      }
      catch (Exception e)
      {        
        Wizard.ShowErrorMessage(e.Message);
        return false;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
      return base.OnActivate(forward);
    }

    #region Method for filling treeView according to selected radioButton
    private void rbUser_CheckedChanged(object sender, System.EventArgs e)
    {
        cbUsers.Enabled = true;
        if (rbUser.Checked)
        {
            string sqlCommand =
@"SELECT DISTINCT o.OWNER owner, o.type_name FROM sys.ALL_TYPES o
          WHERE o.TYPECODE = 'OBJECT' AND INCOMPLETE <> 'YES' AND o.OWNER = :OWNER
ORDER BY 1,2";
            // Results are cached in SelectionByUser; cbUsers_SelectionChangeCommitted clears that
            // list so a newly chosen owner is queried.
            this.FillTreeView(sqlCommand, ((OracleWizard)Wizard).SelectionByUser(), cbUsers.Text);
        }
    }

    private void rbAll_CheckedChanged(object sender, System.EventArgs e)
    {
        cbUsers.Enabled = false;
        if (rbAll.Checked)
        {
            string sqlCommand =
@"SELECT DISTINCT o.OWNER owner, o.type_name attr FROM sys.ALL_TYPES o
          WHERE o.TYPECODE = 'OBJECT' AND INCOMPLETE <> 'YES'
ORDER BY 1,2";
            // A null owner adds no :OWNER parameter; results are cached in SelectionAll, separate
            // from the per-owner list.
            this.FillTreeView(sqlCommand, ((OracleWizard)Wizard).SelectionAll(), null);

        }
    }
    #endregion

    private void tvObjects_Click(object sender, System.EventArgs e)
    {
    }

    private void tvObjects_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
    }

    private void tvObjects_MouseDown(object sender, MouseEventArgs e)
    {
      TreeNode node = tvObjects.GetNodeAt(e.X, e.Y);
      if (node != null)
        tvObjects.SelectedNode = node;
    }

    /// <summary>
    /// Sets the tri-state of the given node's parent from all of its children: all checked gives
    /// Checked, none gives Unchecked, anything else gives Indeterminate. For example, 2 of 3
    /// attributes checked gives Indeterminate. A top-level node has no parent and is skipped.
    /// </summary>
    private static void CheckParentNode(TreeNode parentNode)
    {
      TreeNode parent = parentNode.Parent;
      if (parent == null)
        return;
      bool allSelected = true;
      bool allUnselected = true; 
      foreach (TreeNode childNode in parent.Nodes)
      {
        if (childNode.Checked)
          allUnselected = false;
        else
          allSelected = false;
      }
      if (allSelected)
        TreeViewNative.SetNodeCheckState(parent, TreeViewNative.NodeCheckState.Checked);
      else if (allUnselected)
        TreeViewNative.SetNodeCheckState(parent, TreeViewNative.NodeCheckState.Unchecked);
      else
        TreeViewNative.SetNodeCheckState(parent, TreeViewNative.NodeCheckState.Indeterminate);
    }

    /// <summary>
    /// Pushes the node's new state down to its children, then recomputes its parent, so checking a
    /// type checks all its loaded attributes.
    /// </summary>
    private void tvObjects_AfterCheck(object sender, TreeViewEventArgs e)
    {      
      foreach (TreeNode childNode in e.Node.Nodes)
        if (e.Node.Checked)
          TreeViewNative.SetNodeCheckState(childNode, TreeViewNative.NodeCheckState.Checked);
        else
          TreeViewNative.SetNodeCheckState(childNode, TreeViewNative.NodeCheckState.Unchecked);

      CheckParentNode(e.Node);
    }

    /// <summary>
    /// Runs once per type: each attribute becomes a child node sharing the parent's DbObjectTag, is
    /// added to ClassAttributes, and starts in the parent's check state.
    /// </summary>
    private void FillAttributeNodes(TreeNode node)
    {
      if (node.Nodes == null || node.Nodes.Count > 0)
        return;

      DbObjectTag oracleClass = (DbObjectTag)node.Tag;
      if (oracleClass.ClassAttributes == null)
        oracleClass.ClassAttributes = new ArrayList();
      TreeViewNative.NodeCheckState state = node.Checked ? TreeViewNative.NodeCheckState.Checked : TreeViewNative.NodeCheckState.Unchecked;
      string sqlCommand = 
        "SELECT DISTINCT a.ATTR_NAME attr FROM SYS.ALL_TYPE_ATTRS a\r\n" +
@"          WHERE a.TYPE_NAME = :TYPE_name AND a.OWNER = :OWNER
ORDER BY 1";
      OracleCommand cmd = new OracleCommand(sqlCommand, oraDbConnection);
      // Parameters are set by position: index 0 takes the type name and index 1 the owner,
      // following the order of :TYPE_name and :OWNER in the text.
      OracleCommandBuilder.DeriveParameters(cmd);
      // Names were quoted for display, so they are unquoted before binding.
      cmd.Parameters[0].Value = OracleUtils.UnQuote(oracleClass.Name);
      cmd.Parameters[1].Value = OracleUtils.UnQuote(oracleClass.FOwner);
      
      OracleDataReader reader = cmd.ExecuteReader();
      while (reader.Read())
      {
        string attrName = OracleUtils.QuoteIfNeed((string)reader.GetValue(0));
        oracleClass.ClassAttributes.Add(attrName);

        TreeNode childNode = new TreeNode(attrName, 1, 1);
        childNode.Tag = oracleClass;
        childNode.Checked = node.Checked;
        node.Nodes.Add(childNode);
        // Copies the parent's check image, then sets child count 0 so attributes show no expand
        // button.
        TreeViewNative.SetNodeCheckState(childNode, state);
        TreeViewNative.SetNodeChecked(childNode, false);
      }
      reader.Close();
      // A type with no attributes loses its expand button.
      if (node.Nodes.Count == 0)
        TreeViewNative.SetNodeChecked(node, false);
    }

    /// <summary>
    /// Only top-level type nodes load attributes; a query error is shown and the expansion is not
    /// cancelled.
    /// </summary>
    private void tvObjects_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {

      try
      {
        if (e.Node.Parent == null)
          FillAttributeNodes(e.Node);
      }
      catch (Exception ex)
      {      
        Wizard.ShowErrorMessage(ex.Message);
      }
    }

    /// <summary>
    /// Empties the cached per-owner list so FillTreeView queries again for the new owner.
    /// </summary>
    private void cbUsers_SelectionChangeCommitted(object sender, System.EventArgs e)
    {
        ((OracleWizard)Wizard).SelectionByUser().Clear();
        this.rbUser_CheckedChanged(this.rbUser, new System.EventArgs());
    }

    /// <summary>
    /// Talks to the tree's window with TVM_SETITEM, TVM_GETITEM and TVM_SETIMAGELIST to reach item
    /// state and child counts that TreeNode does not expose.
    /// </summary>
    private sealed class TreeViewNative
    {
      private TreeViewNative()
      {
      }

      //Constant and Struct for CheckBox
      private const int TV_FIRST = 0x1100;
      /// <summary>
      /// TV_FIRST + 12 and + 13 are the ANSI get and set item messages, matching Text's LPStr
      /// marshaling.
      /// </summary>
      private const int TVM_SETIMAGELIST = TV_FIRST + 9;
      private const int TVM_GETITEM = TV_FIRST + 12;
      private const int TVM_SETITEM = TV_FIRST + 13;
      private const uint TVIF_STATE = 0x8;
      private const uint TVIF_HANDLE = 0x0010;
      private const uint TVIF_CHILDREN = 0x40;
      private static readonly int TVITEMSIZE = Marshal.SizeOf(typeof(NativeTreeItem));
      private const uint TVIF_IMAGE = 0x2;
      private const uint TVIS_STATEIMAGEMASK = 61440;

      /// <summary>
      /// State image indexes kept in bits 12 to 15 of an item's state; 0 shows no check box.
      /// </summary>
      public enum NodeCheckState
      {
          None = 0,
          Unchecked = 1,
          Checked = 2,
          Indeterminate = 3
      }

      [DllImport("user32.DLL", EntryPoint = "SendMessage")]
      private static extern IntPtr SendMessage(IntPtr hWnd, int msg, uint wParam, IntPtr lParam);

      /// <summary>
      /// Follows the field order of the Win32 TVITEM structure.
      /// </summary>
      private struct NativeTreeItem
      {
        public uint Mask;
        public IntPtr ItemHandle;
        public uint State;
        public uint StateMask;

        [MarshalAs(UnmanagedType.LPStr)]
        public string Text;
        public int TextMaxLength;
        public int ImageIndex;
        public int SelectedImageIndex;
        public int ChildCount;
        public int LParam;
      }

      /// <summary>
      /// Despite its name, sets only the item's child count: true gives 1 and an expand button,
      /// false gives 0 and none. Null or handle-less nodes are ignored.
      /// </summary>
      public static void SetNodeChecked(TreeNode item, bool checkState)
      {
        if (item == null || item.Handle == IntPtr.Zero)
          return;

        NativeTreeItem tvitem;
        tvitem.Mask = TVIF_CHILDREN;
        tvitem.ItemHandle = item.Handle;
        tvitem.ChildCount = checkState ? 1 : 0;
        tvitem.ImageIndex = 0;
        tvitem.SelectedImageIndex = 0;
        tvitem.LParam = 0;
        tvitem.TextMaxLength = 0;
        tvitem.Text = "";
        tvitem.State = 0;
        tvitem.StateMask = 0;
        IntPtr nativeTVItem = Marshal.AllocHGlobal(TVITEMSIZE);
        Marshal.StructureToPtr(tvitem, nativeTVItem, false);
        try
        {
          SendMessage(item.TreeView.Handle, TVM_SETITEM, 0, nativeTVItem);
        }
        finally
        {
          // DestroyStructure frees the unmanaged copy of Text before the block itself is freed,
          // even if SendMessage throws.
          Marshal.DestroyStructure(nativeTVItem, typeof(NativeTreeItem));
          Marshal.FreeHGlobal(nativeTVItem);
        }
      }

      public static void SetNodeCheckState(TreeNode item, NodeCheckState state)
      {
        NativeTreeItem tvitem;
        tvitem.Mask = TVIF_HANDLE | TVIF_STATE;
        tvitem.ItemHandle = item.Handle;
        tvitem.ChildCount = 0;
        tvitem.ImageIndex = 0;
        tvitem.SelectedImageIndex = 0;
        tvitem.LParam = 0;
        tvitem.TextMaxLength = 0;
        tvitem.Text = "";
        // Puts the index in the 0xF000 mask bits: Indeterminate, 3, becomes 3 << 12 = 0x3000, and
        // the mask leaves other state bits alone.
        tvitem.State = (((uint)state) << 12);
        tvitem.StateMask = TVIS_STATEIMAGEMASK;
        IntPtr nativeTVItem = Marshal.AllocHGlobal(TVITEMSIZE);
        Marshal.StructureToPtr(tvitem, nativeTVItem, false);
        try
        {
          SendMessage(item.TreeView.Handle, TVM_SETITEM, 0, nativeTVItem);
        }
        finally
        {
          Marshal.DestroyStructure(nativeTVItem, typeof(NativeTreeItem));
          Marshal.FreeHGlobal(nativeTVItem);
        }

      }

      public static NodeCheckState GetNodeCheckState(TreeNode item)
      {
        NativeTreeItem tvitem;
        tvitem.Mask = TVIF_HANDLE | TVIF_STATE;
        tvitem.ItemHandle = item.Handle;
        tvitem.ChildCount = 0;
        tvitem.ImageIndex = 0;
        tvitem.SelectedImageIndex = 0;
        tvitem.LParam = 0;
        tvitem.TextMaxLength = 0;
        tvitem.Text = "";
        tvitem.State = 0;
        tvitem.StateMask = TVIS_STATEIMAGEMASK;
        IntPtr nativeTVItem = Marshal.AllocHGlobal(TVITEMSIZE);
        Marshal.StructureToPtr(tvitem, nativeTVItem, false);
        try
        {
          SendMessage(item.TreeView.Handle, TVM_GETITEM, 0, nativeTVItem);
          tvitem = (NativeTreeItem)Marshal.PtrToStructure(nativeTVItem, typeof(NativeTreeItem));
          // Shifting right by 12 drops the lower bits, so a state of 0x2002 yields 2, Checked.
          return (NodeCheckState)(tvitem.State >> 12);
        }
        finally
        {
          Marshal.DestroyStructure(nativeTVItem, typeof(NativeTreeItem));
          Marshal.FreeHGlobal(nativeTVItem);
        }
      }

      public static void SetImageList(TreeView tree, ImageList imageList)
      {
        // wParam 2 picks the state image list, leaving the normal one from ImageList untouched.
        SendMessage(tree.Handle, TVM_SETIMAGELIST, 2, imageList.Handle);
      }
    }
  }
}
