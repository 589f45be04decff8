using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// A property editor that opens a dialog for the component whose property is edited: the form
  /// comes from CreateForm (given the component), and when it closes with OK the property gets
  /// GetValue's result; on Cancel it keeps its value.
  /// </summary>
  public abstract class ModalEditor : UITypeEditor
  {
    protected IServiceProvider provider;
    protected object component;
    protected Form form;

    protected abstract Form CreateForm(object value);

    protected abstract object GetValue();

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (context == null || context.Instance == null)
        return value;
      this.provider = provider;
      component = context.Instance;
      form = CreateForm(component);
      try
      {
        IWindowsFormsEditorService editorService = provider == null ? null :
          (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        DialogResult result = editorService != null ? editorService.ShowDialog(form) : form.ShowDialog();
        return result == DialogResult.OK ? GetValue() : value;
      }
      finally
      {
        form.Dispose();
      }
    }
  }
}
