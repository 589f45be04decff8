using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits one command of a data source (the property edited: SelectCommand, InsertCommand, ...) in
  /// its designer's command editor form. A derived editor sets CommandType and Text from the form;
  /// GetValue writes the command type to the data source and hands the text to the property.
  /// </summary>
  internal class CommandTextEditor : ModalEditor
  {
    // The data source and the form, typed as the derived editors use them.
    protected new IComponent component;
    protected new CommandEditorForm form;
    private string commandName;
    private SqlDataSourceCommandType commandType;
    private string text;

    protected SqlDataSourceCommandType CommandType
    {
      get { return commandType; }
      set { commandType = value; }
    }

    protected string Text
    {
      get { return text; }
      set { text = value; }
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // "SelectCommand" names the command "Select", whose type and parameters sit beside it.
      commandName = context.PropertyDescriptor.Name.Substring(0, context.PropertyDescriptor.Name.Length - "Command".Length);
      return base.EditValue(context, provider, value);
    }

    protected override Form CreateForm(object instance)
    {
      component = (IComponent)instance;
      DbDataSourceDesigner designer = (DbDataSourceDesigner)((IDesignerHost)component.Site.GetService(typeof(IDesignerHost))).GetDesigner(component);
      form = designer.CreateCommandEditorForm();
      form.Component = designer.GetCommand(commandName);
      return form;
    }

    protected virtual char[] GetParameterPrefixes()
    {
      return DbDataSourceDesigner.ParameterPrefixes;
    }

    protected override object GetValue()
    {
      TypeDescriptor.GetProperties(component)[commandName + "CommandType"].SetValue(component, commandType);
      return text;
    }
  }
}
