using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// A drop-down list editor for a property: the derived editor fills the list by overriding the
  /// Get...Names method for its kind of value, each given the component being edited.
  /// </summary>
  public class PopUpEditor : UITypeEditor
  {
    /// <summary>The component whose property is edited (the context's instance).</summary>
    protected object component;
    ArrayList values;

    /// <summary>When set, the list is read again on each drop-down instead of kept from the first.</summary>
    protected bool DynamicValueList;

    protected virtual ArrayList GetHomeNames(object value) { return null; }
    protected virtual ArrayList GetServerNames(object value) { return null; }
    protected virtual ArrayList GetPackageNames(object value) { return null; }
    protected virtual ArrayList GetTableNames(object value) { return null; }

    /// <summary>Turns the chosen list entry into the property's value; by default the entry itself.</summary>
    protected virtual void ConvertDefaultHomeValue(ITypeDescriptorContext context, object value, ref object listvalue)
    {
      listvalue = value;
    }

    ArrayList GetValues(object value)
    {
      return GetHomeNames(value) ?? GetServerNames(value) ?? GetPackageNames(value) ?? GetTableNames(value) ?? new ArrayList();
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      IWindowsFormsEditorService service = provider == null ? null :
        (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
      if (context == null || service == null)
        return value;

      component = context.Instance;
      if (values == null || DynamicValueList)
        values = GetValues(component);

      ListBox list = new ListBox();
      list.BorderStyle = BorderStyle.None;
      list.Items.AddRange(values.ToArray());
      list.SelectedItem = value;
      list.Height = Math.Min(list.ItemHeight * (values.Count + 1), list.ItemHeight * 10);
      list.Click += delegate { service.CloseDropDown(); };
      service.DropDownControl(list);

      if (list.SelectedItem == null)
        return value;
      object listvalue = list.SelectedItem;
      ConvertDefaultHomeValue(context, list.SelectedItem, ref listvalue);
      return listvalue;
    }
  }
}
