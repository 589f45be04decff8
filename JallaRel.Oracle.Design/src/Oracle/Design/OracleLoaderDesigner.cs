/*
 * Gives an OracleLoader component its design-time support: a Create Columns verb, table-name
 * lookup and a connection helper service. Initialize runs first, registering an event monitor over
 * the loader's Connection property and switching a shared design-mode flag on. The verb handler
 * opens the connection, asks before replacing existing columns, builds columns from the database
 * and reports the change, while any exception ends in an error message box.
 */
using System;
using System.Data.OleDb;
using JallaRel.Oracle;
using JallaRel.Common;
using JallaRel.Common.Design;
using Microsoft.CSharp;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace JallaRel.Oracle.Design
{
  //   This class is used to provide design time support for <see cref="T:JallaRel.Oracle.OracleLoader"/>.
  // 
  public class OracleLoaderDesigner : JallaRel.Common.Design.DbLoaderDesigner
  {
    private JallaRel.Common.Design.ComponentEventMonitor eventMonitor;

    public override void Initialize(System.ComponentModel.IComponent component)
    {
      base.Initialize(component);
      // The DeclaredOnly flag limits the lookup to the Connection property declared on
      // OracleLoader itself, excluding inherited ones.
      this.eventMonitor = JallaRel.Common.Design.ComponentEventMonitor.RegisterEvent(base.ccs, typeof(OracleLoader), false, new PropertyInfo[] { typeof(OracleLoader).GetProperty("Connection", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly) });
      JallaRel.Common.Utils.DesignMode = true;
    }

    protected override void AddVerbs(System.ComponentModel.Design.DesignerVerbCollection verbs)
    {
      verbs.Add(new System.ComponentModel.Design.DesignerVerb("Create Columns", new EventHandler(this.OnCreateColumns)));
    }

    protected override void OnCreateColumns(object sender, EventArgs e)
    {
      try
      {
        OracleLoader loader = (OracleLoader)base.Component;
        if (loader.Connection != null)
        {
          loader.Connection.Open();
          // With zero columns no prompt appears; otherwise creation goes ahead only when the user
          // answers Yes.
          if (loader.Columns.Count == 0 || MessageBox.Show(string.Format("There are already defined columns in {0}.\nContinue with columns creation?", loader.Site.Name), "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            loader.CreateColumns();
            this.ComponentChanged();
          }
        }
        else
        {
          // Thrown into the catch below so a missing connection shows the same error box as other
          // failures.
          throw new Exception("Connection property was not initialized.");
        }
      }
      catch (Exception exception)
      {
        MessageBox.Show(exception.Message, "OraDirect .NET", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    public override System.Collections.ArrayList GetTableNames(bool quoteNames)
    {
      return OracleSchemaReader.GetTableNames(((OracleLoader)base.Component).Connection, quoteNames);
    }

    protected override object GetService(System.Type serviceType)
    {
      if (serviceType == typeof(ConnectionHelperService))
      {
        // A new helper is built on each request for this service type; every other type is left to
        // the base designer.
        return new OracleConnectionHelper(this, null);
      }
      return base.GetService(serviceType);
    }
  }
}
