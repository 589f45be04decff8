using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// A drop-down editor for a property that refers to another component (a command of an
  /// adapter, say): its tree lists the components of parentComponentType on the form, and the
  /// one picked becomes the property's value.
  /// </summary>
  public abstract class ParentTypeEditor : UITypeEditor
  {
    protected Type parentComponentType;
    private readonly TreeViewControl treeView;

    protected ParentTypeEditor(TreeViewControl treeView)
    {
      this.treeView = treeView;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      IWindowsFormsEditorService editorService = provider == null ? null :
        (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
      IDesignerHost host = provider == null ? null : (IDesignerHost)provider.GetService(typeof(IDesignerHost));
      if (editorService == null || host == null)
        return value;
      treeView.Fill(host, parentComponentType, value);
      treeView.EditorService = editorService;
      editorService.DropDownControl(treeView);
      treeView.EditorService = null;
      return treeView.Picked ? treeView.Value : value;
    }
  }
}
