/*
 * Command text editor for a web data source component that opens the command editor form on its
 * text tab. When the value is read back, it copies the edited command's parameter values, command
 * type and text into the base editor. It then reports a component change so the designer shows the
 * new preview.
 */
using System.Web;
using JallaRel.Common;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using JallaRel.Data;

namespace JallaRel.Common.Design
{
  internal class DbSqlDataSourceCommandTextEditor : CommandTextEditor
  {    
    protected override Form CreateForm(object instance)
    {
      CommandEditorForm form = (CommandEditorForm)base.CreateForm(instance);      

      form.SelectTextTab();
        
      return form;
    }

    protected override object GetValue()
    {
      DesignTimeParameterService pms =
        DesignTimeParameterService.GetDesignTimeParameterService(component);

      IDbCommand command = (IDbCommand)form.Component;
      // Parameter input values are updated using the prefixes from GetParameterPrefixes before the
      // type and text are copied.
      pms.UpdateInputParameterValues(command.Parameters, GetParameterPrefixes());            
      base.CommandType = DesignTimeParameterService.ToCommandType(command.CommandType);
      
      base.Text = command.CommandText;            
      
      // trigger refresh the datasource preview :)
      IComponentChangeService ccs = (IComponentChangeService)((System.Web.UI.Control)component).Site.GetService(typeof(IComponentChangeService));
      // With no change service on the site, the notice is skipped and the value is still returned.
      if (ccs != null)
      {
        // Null member and null old and new values report the whole component as changed.
        ccs.OnComponentChanged(component, null, null, null);
      }

      return base.GetValue();
    }
  }
}
