/*
 * Design-time editors and designers for the Oracle components. The modal editors share one
 * pattern: CreateForm builds an editor form around the component being edited, and GetValue later
 * reads the edited property back from the base class's form field. The pop-up editors fill
 * drop-down lists with Oracle homes, servers, packages or table names. The home and server editors
 * offer a drop-down only when the connection or string builder is not in Direct mode. A command
 * builder designer and a script editor form supply Oracle-specific defaults and script handling.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

using JallaRel.Common;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design {
  //----------------------------------------------------------------------------
  public class OracleConnectionStringEditor: ModalEditor {
    private OracleConnection connection;

    /// <summary>
    /// The value passed in is the OracleConnection component itself, not a string. It is cast to
    /// IComponent, OracleConnection and DbConnection in turn, and its Name serves as both signature
    /// arguments of the DesignConnection handed to the form.
    /// </summary>
    protected override Form CreateForm(object value) {
      OracleConnectionEditorForm frmNewConnection = new OracleConnectionEditorForm(provider);
      frmNewConnection.Component = (IComponent)value;

      string connSignature = ((OracleConnection)value).Name;
      DesignConnection designConnection =
        new DesignConnection(((OracleConnection)value).ConnectionString,
          connSignature, connSignature, SourceType.Component,
          (System.Data.Common.DbConnection)value,
          null);

      frmNewConnection.DesignConnection = designConnection;

      IDesignerHost host =
        (IDesignerHost)provider.GetService(typeof(IDesignerHost));
      ConnectionDesigner designer =
        (ConnectionDesigner)host.GetDesigner((IComponent)value);
                          
      return frmNewConnection;
    }
    //------------------------------------------------------------------------
    protected override object GetValue() {
      // This expects form to be the OracleConnectionEditorForm that CreateForm returned. The
      // result is the connection string of the form's component after editing.
      return ((OracleConnection)((OracleConnectionEditorForm)form).Component).
        ConnectionString;
    }
  }

  //----------------------------------------------------------------------------
  public class OracleConnectionHomeEditor: PopUpEditor {
    /// <summary>
    /// This is shown as the first list entry and stands for no explicit home.
    /// ConvertDefaultHomeValue maps it to an empty string.
    /// </summary>
    private const string NONE = "(Default)";

    public OracleConnectionHomeEditor() {
    }

    /// <summary>
    /// The list is "(Default)" followed by the name of each home in OracleConnection.Homes, in that
    /// order, so it is never empty.
    /// </summary>
    protected override ArrayList GetHomeNames(object value) {
      ArrayList list = new ArrayList();
      list.Add(NONE);

      foreach (OracleHome home in OracleConnection.Homes)
        list.Add(home.Name);

      return list;
    }

    protected override void ConvertDefaultHomeValue(ITypeDescriptorContext context,
      object value, ref object listvalue) {
      // For example, picking "(Default)" stores "" and picking a real home name stores that name
      // unchanged. The cast assumes value is a string.
      if (((string)value) == NONE)
        listvalue = "";
      else
        listvalue = value;
    }

    /// <summary>
    /// A drop-down is offered only when the instance is an OracleConnection or an
    /// OracleConnectionStringBuilder whose Direct flag is false. A null context or instance, a
    /// Direct instance, or any other type gets no editor.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(
      ITypeDescriptorContext context) {
      if (context == null || context.Instance == null)
        return UITypeEditorEditStyle.None;

      OracleConnection connection = context.Instance as OracleConnection;
      if (connection != null && !connection.Direct)
        return UITypeEditorEditStyle.DropDown;

      OracleConnectionStringBuilder builder =
        context.Instance as OracleConnectionStringBuilder;
      if (builder != null && !builder.Direct)
        return UITypeEditorEditStyle.DropDown;

      return UITypeEditorEditStyle.None;
    }
  }

  //----------------------------------------------------------------------------
  public class OracleConnectionServerEditor: PopUpEditor {
    /// <summary>
    /// This reads the base class's component field rather than value.
    /// </summary>
    protected override ArrayList GetServerNames(object value) {
      OracleConnection connection = component as OracleConnection;
      ArrayList list = new ArrayList();

      // A Direct connection gets an empty list before any server lookup is made.
      if (connection != null && connection.Direct)
        return list;

      DynamicValueList = true;

      // When the component is not an OracleConnection, an empty home name is passed. Otherwise the
      // servers for the connection's Home are listed.
      string[] servers = OracleConnection.GetServerList(connection == null ?
        "" : connection.Home);
      for (int i = 0; i < servers.Length; i++)
        list.Add(servers[i]);

      return list;
    }

    /// <summary>
    /// This is the same rule as the home editor: a drop-down only for a non-Direct OracleConnection
    /// or string builder.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(
      ITypeDescriptorContext context) {
      if (context == null || context.Instance == null)
        return UITypeEditorEditStyle.None;

      OracleConnection connection = context.Instance as OracleConnection;
      if (connection != null && !connection.Direct)
        return UITypeEditorEditStyle.DropDown;

      OracleConnectionStringBuilder builder =
        context.Instance as OracleConnectionStringBuilder;
      if (builder != null && !builder.Direct)
        return UITypeEditorEditStyle.DropDown;

      return UITypeEditorEditStyle.None;
    }
  }

  //----------------------------------------------------------------------------
  public class OracleCommandBuilderDesigner: CommandBuilderDesigner {
    /// <summary>
    /// The conflict option is set to OverwriteChanges before the base initialization runs.
    /// </summary>
    public override void InitializeNewComponent(IDictionary defaultValues) {
      ((OracleCommandBuilder)Component).ConflictOption = ConflictOption.OverwriteChanges;  
      base.InitializeNewComponent(defaultValues);
    }
  }
  
  //----------------------------------------------------------------------------
  public class OracleCommandTextEditor: ModalEditor {
    /// <summary>
    /// The text and parameters editors share OracleCommandEditorForm. They differ only in the tab
    /// selected here and the property GetValue returns.
    /// </summary>
    protected override Form CreateForm(object value) {

      OracleCommandEditorForm frmNewCommandText = new OracleCommandEditorForm();

      frmNewCommandText.Component = (OracleCommand)value;
      frmNewCommandText.SelectTextTab();

      return frmNewCommandText;
    }
    //------------------------------------------------------------------------
    protected override object GetValue() {
      return ((OracleCommand)((OracleCommandEditorForm)form).Component).CommandText;
    }
  }

  //----------------------------------------------------------------------------
  public class OracleCommandParametersEditor: ModalEditor {
    protected override Form CreateForm(object value) {

      OracleCommandEditorForm frmNewCommandParameters = new OracleCommandEditorForm();

      frmNewCommandParameters.Component = (OracleCommand)value;
      frmNewCommandParameters.SelectParametersTab();

      return frmNewCommandParameters;
    }
    //------------------------------------------------------------------------
    protected override object GetValue() {
      return ((OracleCommand)((OracleCommandEditorForm)form).Component).Parameters;
    }
  }
  
  //----------------------------------------------------------------------------
  public class OracleScriptTextEditor: ModalEditor {
    protected override Form CreateForm(object value) {
      OracleScriptEditorForm frmNewScriptText = new OracleScriptEditorForm(provider);

      frmNewScriptText.Component = (OracleScript)value;

      return frmNewScriptText;
    }
    //------------------------------------------------------------------------
    protected override object GetValue() {
      return ((OracleScript)((OracleScriptEditorForm)form).Component).ScriptText;
    }
  }

  /// <summary>
  /// This is the script editor form used by OracleScriptTextEditor. It keeps the service provider
  /// only to build the connection helper.
  /// </summary>
  internal class OracleScriptEditorForm : DbScriptForm {
    private System.ComponentModel.IContainer components;
    private System.IServiceProvider _provider;

    public OracleScriptEditorForm(System.IServiceProvider provider) {
      this._provider = provider;
      this.InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Both dialog buttons are shown. AcceptButton is cleared so that Enter is not bound to OK.
    /// </summary>
    private void InitializeComponent() {      
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = 
        new System.Resources.ResourceManager(typeof(OracleScriptEditorForm));

      this.SuspendLayout();

      this.btCancel.Visible = true;
      this.btOK.Visible = true;
      this.AcceptButton = null;

      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.ClientSize = new System.Drawing.Size(504, 305);
      this.Text = "OracleScript Editor";
      this.ResumeLayout(false);
    }

    protected override JallaRel.Common.DbScript CreateScript() {
      return new OracleScript();
    }

    /// <summary>
    /// Both scripts must be OracleScript instances. Only the text and the connection are carried
    /// across.
    /// </summary>
    protected override void CopyScript(JallaRel.Common.DbScript source, JallaRel.Common.DbScript target) {
      target.ScriptText = source.ScriptText;
      ((OracleScript)target).Connection = ((OracleScript)source).Connection;
    }

    protected override string GetProviderGuid() {
      return OracleDbToolsProviderHelper.Instance.DbToolsProviderGuid;
    }

    protected override ConnectionHelperService CreateConnectionHelperService() {
      // The form's stored provider is passed on, with null as the second argument.
      return new OracleConnectionHelper(this._provider, null);
    }
  }

  //----------------------------------------------------------------------------
  public class OraclePackageNameEditor: PopUpEditor {
    protected override ArrayList GetPackageNames(object value) {
      ArrayList list = new ArrayList();

      DynamicValueList = true;      

      // The list is built only when the package has a connection. Otherwise an empty list is
      // returned.
      OracleConnection connection = ((OraclePackage)value).Connection;

      if (connection != null) {
        // Despite its name, opened is true when the connection was not already open. In that case
        // it is opened here and closed in the finally block, so the connection is left in the
        // state it was found in.
        bool opened = connection.State != ConnectionState.Open;
        if (opened)
          connection.Open();

        // Each row is owner.name, with " (INVALID)" appended for invalid packages. For example,
        // package B owned by A with status INVALID yields "A.B (INVALID)". Rows are sorted by that
        // text.
        string select =
          "SELECT owner || '.' || object_name || "+
            "Decode(status, 'INVALID', ' (INVALID)', '') package_name " +
          "FROM all_objects "+
          "WHERE object_type = 'PACKAGE' "+
          "ORDER BY 1";

        try {
          OracleCommand command = new OracleCommand(select, connection);
          // The reader is disposed when the loop ends or throws, and the finally block then closes
          // the connection if it was opened here.
          using (OracleDataReader reader = command.ExecuteReader()) {
            while (reader.Read())
              list.Add(reader.GetString(0));
          }
        }
        finally {
          if (opened)
            connection.Close();
        }
      }
      return list;
    }
  }

  //----------------------------------------------------------------------------
  public class OracleLoaderTableNameEditor: PopUpEditor {
    protected override ArrayList GetTableNames(object value) {
      DynamicValueList = true;
      // The list comes straight from the schema reader for the loader's connection.
      return OracleSchemaReader.GetTableNames(
        ((OracleLoader)value).Connection, true);
    }
  }

  //----------------------------------------------------------------------------
  public class OracleMonitorDesigner : DbMonitorDesigner {
  }

}
