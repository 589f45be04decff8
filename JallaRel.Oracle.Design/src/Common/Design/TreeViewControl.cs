using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The drop-down tree of a ParentTypeEditor: "(none)", then each component of the edited type
  /// on the form, and "(new)" (when allowed), which creates one. Picking a node closes the drop-down.
  /// </summary>
  public class TreeViewControl : TreeView
  {
    private const string NoneText = "(none)";
    private const string NewText = "(new)";
    private readonly bool allowNew;
    private IDesignerHost host;
    private Type componentType;

    public TreeViewControl(bool allowNew)
    {
      this.allowNew = allowNew;
      BorderStyle = BorderStyle.None;
      HideSelection = false;
      ShowLines = false;
      ShowRootLines = false;
    }

    internal IWindowsFormsEditorService EditorService { get; set; }

    /// <summary>True once a node was picked; Value is then the component picked (null for none).</summary>
    public bool Picked { get; private set; }

    public object Value { get; private set; }

    internal void Fill(IDesignerHost host, Type componentType, object value)
    {
      this.host = host;
      this.componentType = componentType;
      Picked = false;
      Value = value;
      BeginUpdate();
      Nodes.Clear();
      Nodes.Add(new TreeNode(NoneText));
      foreach (IComponent component in host.Container.Components)
        if (componentType.IsInstanceOfType(component))
        {
          TreeNode node = new TreeNode(component.Site.Name);
          node.Tag = component;
          Nodes.Add(node);
          if (component == value)
            SelectedNode = node;
        }
      if (allowNew)
        Nodes.Add(new TreeNode(NewText));
      EndUpdate();
    }

    /// <summary>Picks a node as a click would; "(new)" adds a new component to the form.</summary>
    public void Pick(TreeNode node)
    {
      if (node.Tag == null && node.Text == NewText)
        node.Tag = host.CreateComponent(componentType);
      Value = node.Tag;
      Picked = true;
      if (EditorService != null)
        EditorService.CloseDropDown();
    }

    protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
    {
      base.OnNodeMouseClick(e);
      Pick(e.Node);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Enter && SelectedNode != null)
        Pick(SelectedNode);
    }
  }
}
