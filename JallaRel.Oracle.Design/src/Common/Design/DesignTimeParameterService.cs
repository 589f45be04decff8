using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Web.UI.WebControls;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The design-time values of a data source's command parameters: one store a component, kept in
  /// the dictionary of the component's site, so a command opened again in the editor gets the values last entered.
  /// </summary>
  internal class DesignTimeParameterService
  {
    private readonly Hashtable values = new Hashtable(StringComparer.OrdinalIgnoreCase);

    public static DesignTimeParameterService GetDesignTimeParameterService(IComponent component)
    {
      IDictionaryService dictionary = (IDictionaryService)component.Site.GetService(typeof(IDictionaryService));
      DesignTimeParameterService service = (DesignTimeParameterService)dictionary.GetValue(typeof(DesignTimeParameterService));
      if (service == null)
      {
        service = new DesignTimeParameterService();
        dictionary.SetValue(typeof(DesignTimeParameterService), service);
      }
      return service;
    }

    public static SqlDataSourceCommandType ToCommandType(CommandType commandType)
    {
      return commandType == CommandType.StoredProcedure ? SqlDataSourceCommandType.StoredProcedure : SqlDataSourceCommandType.Text;
    }

    /// <summary>The value last entered for the parameter of that name (prefix left off), or null.</summary>
    public object this[string name]
    {
      get { return values[name]; }
    }

    public ICollection Names
    {
      get { return values.Keys; }
    }

    /// <summary>Keeps the values of the input parameters, under their names without the prefixes.</summary>
    public void UpdateInputParameterValues(IDataParameterCollection parameters, char[] prefixes)
    {
      foreach (IDataParameter parameter in parameters)
        if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
          values[parameter.ParameterName.TrimStart(prefixes)] = parameter.Value;
    }
  }
}
