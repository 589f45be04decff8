using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits an adapter's commands: the select command's text and parameters, and the insert,
  /// update and delete commands that the command builder generates from it (the update tab).
  /// The form works on an adapter of its own, made with the form, whose commands InitDataAdapter
  /// makes; opened for a DataTable, they start as copies of the table's commands and OK writes
  /// them back to the table.
  /// </summary>
  public abstract class DataAdapterEditorForm : ComponentEditorForm
  {
    protected TabControl tabControl;
    protected TabPage tabSelect;
    protected TabPage tabParameters;
    protected TabPage tabGenerate;
    protected Button btPreview;
    protected Button btDerive;
    protected Button btGenerate;
    protected CheckBox chkQuoteNames;
    protected TextBox edGenerated;
    protected CommandTextFrame selectCommandTextFrame;
    protected ParametersFrame selectParametersFrame;
    protected IDbDataAdapter localDataAdapter;
    protected JallaRel.Common.DbCommandBuilder commandBuilder;
    // A form opened for a component that is not an adapter: its container and name.
    protected IContainer components;
    protected string componentName;
    private DbDataTable dataTable;
    private IDesignerHost designerHost;

    protected DataAdapterEditorForm()
      : this(false)
    {
    }

    protected DataAdapterEditorForm(bool hideUpdateTabs)
    {
      tabControl = new TabControl();
      tabSelect = new TabPage("Select");
      tabParameters = new TabPage("Parameters");
      tabGenerate = new TabPage("Update Commands");
      btPreview = new Button();
      btDerive = new Button();
      btGenerate = new Button();
      chkQuoteNames = new CheckBox();
      edGenerated = new TextBox();
      SuspendLayout();
      tabControl.Name = "tabControl";
      tabSelect.Name = "tabSelect";
      tabParameters.Name = "tabParameters";
      tabGenerate.Name = "tabGenerate";
      btPreview.Name = "btPreview";
      btDerive.Name = "btDerive";
      btGenerate.Name = "btGenerate";
      chkQuoteNames.Name = "chkQuoteNames";
      edGenerated.Name = "edGenerated";
      tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tabControl.Location = new Point(8, 8);
      tabControl.Size = new Size(489, 299);
      tabControl.TabPages.AddRange(new TabPage[] { tabSelect, tabParameters, tabGenerate });
      chkQuoteNames.Location = new Point(8, 8);
      chkQuoteNames.Size = new Size(160, 20);
      chkQuoteNames.Text = "&Quote names";
      chkQuoteNames.Checked = true;
      btGenerate.Location = new Point(176, 6);
      btGenerate.Size = new Size(120, 23);
      btGenerate.Text = "&Generate";
      btGenerate.Click += new EventHandler(btGenerate_Click);
      edGenerated.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      edGenerated.Location = new Point(8, 36);
      edGenerated.Multiline = true;
      edGenerated.ReadOnly = true;
      edGenerated.ScrollBars = ScrollBars.Vertical;
      edGenerated.Size = new Size(464, 228);
      tabGenerate.Controls.AddRange(new Control[] { chkQuoteNames, btGenerate, edGenerated });
      btPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btPreview.Location = new Point(8, 318);
      btPreview.Size = new Size(75, 23);
      btPreview.Text = "&Preview...";
      btPreview.Click += new EventHandler(btPreview_Click);
      btDerive.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btDerive.Location = new Point(91, 318);
      btDerive.Size = new Size(110, 23);
      btDerive.Text = "&Derive Parameters";
      btDerive.Click += new EventHandler(btDerive_Click);
      btOK.Location = new Point(336, 318);
      btOK.Visible = true;
      btCancel.Location = new Point(416, 318);
      btCancel.Visible = true;
      AcceptButton = null;
      ClientSize = new Size(504, 350);
      Controls.AddRange(new Control[] { tabControl, btPreview, btDerive });
      Name = "DataAdapterEditorForm";
      Text = "DataAdapter Editor";
      ResumeLayout(false);
      if (hideUpdateTabs)
        HideUpdateTabs();
      localDataAdapter = CreateAdapter();
    }

    protected DataAdapterEditorForm(DbDataTable dataTable)
      : this(false)
    {
      this.dataTable = dataTable;
      Component = dataTable;
      InitDataAdapter();
    }

    /// <summary>The designer host the commands are made in, where the form has one.</summary>
    public IDesignerHost DesignerHost
    {
      get { return designerHost; }
      set { designerHost = value; }
    }

    /// <summary>The adapter the form edits; setting it shows its select command.</summary>
    public IDbDataAdapter DataAdapter
    {
      get { return localDataAdapter; }
      set
      {
        localDataAdapter = value;
        selectCommandTextFrame.Command = value.SelectCommand;
        selectParametersFrame.Command = value.SelectCommand;
      }
    }

    /// <summary>An empty adapter of the provider.</summary>
    protected abstract IDbDataAdapter CreateAdapter();

    /// <summary>An empty command of the provider; text names its role ("" for the select command).</summary>
    protected abstract IDbCommand CreateEmptyCommand(string text);

    protected abstract void DeriveCommandParameters(IDbCommand command);

    protected abstract CommandEditorForm CreateCommandEditorForm();

    /// <summary>Makes selectCommandTextFrame and selectParametersFrame.</summary>
    protected abstract void CreateFrames();

    /// <summary>A name as the generated commands write it.</summary>
    protected abstract string QuoteIdentifier(string name);

    public void HideUpdateTabs()
    {
      tabControl.TabPages.Remove(tabGenerate);
    }

    /// <summary>Gives the form's adapter its four commands, then initializes the form for it.</summary>
    protected void InitDataAdapter()
    {
      localDataAdapter.SelectCommand = StartCommand("SelectCommand", "");
      localDataAdapter.InsertCommand = StartCommand("InsertCommand", "Insert");
      localDataAdapter.UpdateCommand = StartCommand("UpdateCommand", "Update");
      localDataAdapter.DeleteCommand = StartCommand("DeleteCommand", "Delete");
      InitializeWithTableName();
    }

    /// <summary>A copy of the table's command where it has one, else an empty command.</summary>
    private IDbCommand StartCommand(string property, string text)
    {
      ICloneable command = dataTable == null ? null : TypeDescriptor.GetProperties(dataTable)[property].GetValue(dataTable) as ICloneable;
      return command != null ? (IDbCommand)command.Clone() : CreateEmptyCommand(text);
    }

    protected virtual void InitializeWithTableName()
    {
      Init();
    }

    /// <summary>Puts the frames on their tabs, showing the select command.</summary>
    protected void Init()
    {
      CreateFrames();
      selectCommandTextFrame.Dock = DockStyle.Fill;
      selectParametersFrame.Dock = DockStyle.Fill;
      tabSelect.Controls.Add(selectCommandTextFrame);
      tabParameters.Controls.Add(selectParametersFrame);
      selectCommandTextFrame.Command = localDataAdapter.SelectCommand;
      selectParametersFrame.Command = localDataAdapter.SelectCommand;
    }

    /// <summary>The container whose connections the commands can use.</summary>
    protected virtual IContainer GetDesignContainer()
    {
      if (designerHost != null)
        return designerHost.Container;
      return Component != null && Component.Site != null ? Component.Site.Container : null;
    }

    /// <summary>
    /// Gives the select command a connection if it has none: the table's, else the first on the
    /// form. False when there is none to give.
    /// </summary>
    protected virtual bool PickAdapterConnection()
    {
      IDbCommand select = localDataAdapter.SelectCommand;
      if (select.Connection == null && dataTable != null)
        select.Connection = TypeDescriptor.GetProperties(dataTable)["Connection"].GetValue(dataTable) as IDbConnection;
      IContainer container = GetDesignContainer();
      if (select.Connection == null && container != null)
        foreach (IComponent component in container.Components)
          if (component is IDbConnection)
          {
            select.Connection = (IDbConnection)component;
            break;
          }
      if (select.Connection != null)
        return true;
      MessageBox.Show("Connection property has not been initialized.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      return false;
    }

    protected virtual void PreviewAdapter()
    {
      PreviewDataAdapter(null);
    }

    /// <summary>Shows the rows the select command returns.</summary>
    protected void PreviewDataAdapter(IIdeProject project)
    {
      new CommandPreviewForm(localDataAdapter, Text, Component, true).ShowPreview();
    }

    /// <summary>Runs an action that needs the select command's connection, opened for it if closed; errors are shown.</summary>
    private void WithConnection(Action action)
    {
      if (!PickAdapterConnection())
        return;
      IDbConnection connection = localDataAdapter.SelectCommand.Connection;
      bool opened = connection.State != ConnectionState.Open;
      try
      {
        if (opened)
          connection.Open();
        action();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        if (opened)
          connection.Close();
      }
    }

    private void btPreview_Click(object sender, EventArgs e)
    {
      WithConnection(PreviewAdapter);
    }

    private void btDerive_Click(object sender, EventArgs e)
    {
      WithConnection(delegate { DeriveCommandParameters(localDataAdapter.SelectCommand); });
      selectParametersFrame.Command = localDataAdapter.SelectCommand;
      tabControl.SelectedTab = tabParameters;
    }

    /// <summary>
    /// Generates the insert, update and delete commands from the select command, names quoted as
    /// QuoteIdentifier quotes them, into the form's own commands.
    /// </summary>
    private void btGenerate_Click(object sender, EventArgs e)
    {
      WithConnection(delegate
      {
        string quotes = QuoteIdentifier("");
        commandBuilder.QuotePrefix = quotes.Substring(0, quotes.Length / 2);
        commandBuilder.QuoteSuffix = quotes.Substring(quotes.Length / 2);
        commandBuilder.RefreshSchema();
        CopyCommand(commandBuilder.GetInsertCommand(true), localDataAdapter.InsertCommand);
        CopyCommand(commandBuilder.GetUpdateCommand(true), localDataAdapter.UpdateCommand);
        CopyCommand(commandBuilder.GetDeleteCommand(true), localDataAdapter.DeleteCommand);
      });
      edGenerated.Text = string.Join(Environment.NewLine + Environment.NewLine, new string[] {
        localDataAdapter.InsertCommand.CommandText, localDataAdapter.UpdateCommand.CommandText, localDataAdapter.DeleteCommand.CommandText });
    }

    private static void CopyCommand(IDbCommand source, IDbCommand target)
    {
      target.Connection = source.Connection;
      target.CommandType = source.CommandType;
      target.CommandText = source.CommandText;
      target.Parameters.Clear();
      foreach (ICloneable parameter in source.Parameters)
        target.Parameters.Add(parameter.Clone());
    }

    /// <summary>OK writes the commands back to the table; one without text leaves the table's command empty.</summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (e.Cancel || DialogResult != DialogResult.OK || dataTable == null)
        return;
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dataTable);
      properties["SelectCommand"].SetValue(dataTable, localDataAdapter.SelectCommand);
      properties["InsertCommand"].SetValue(dataTable, TextOrNull(localDataAdapter.InsertCommand));
      properties["UpdateCommand"].SetValue(dataTable, TextOrNull(localDataAdapter.UpdateCommand));
      properties["DeleteCommand"].SetValue(dataTable, TextOrNull(localDataAdapter.DeleteCommand));
    }

    private static IDbCommand TextOrNull(IDbCommand command)
    {
      return command.CommandText.Length > 0 ? command : null;
    }
  }
}
