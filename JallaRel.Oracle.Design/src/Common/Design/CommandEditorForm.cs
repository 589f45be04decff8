/*
 * Edits a copy of an IDbCommand. Setting Component clones the command and loads its type, text,
 * connection and parameters into the controls. Each control's change handler then writes straight
 * into the copy, and OnFormClosing copies the result onto the original only when the dialog closes
 * with OK. Connections and parameter descriptions come from the command's CommandDesigner, found
 * through the designer host that the base form reaches from the component's site.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits a command: its connection, type and text on the text tab, its parameters on the
  /// parameters tab. The form works on a copy, which OK writes back to the command.
  /// </summary>
  public class CommandEditorForm : ComponentEditorForm
  {
    private const string NoConnection = "(none)";
    private TabControl tabControl;
    private TabPage tabText;
    private TabPage tabParameters;
    private Label lbConnection;
    private ComboBox cbConnection;
    private Label lbCommandType;
    private ComboBox cbCommandType;
    private TextBox edCommandText;
    private ListBox lbParameters;
    private PropertyGrid pgParameter;
    private Button btAdd;
    private Button btRemove;
    private Button btDescribe;
    private Button btValue;
    private IDbCommand command;

    public CommandEditorForm()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      tabControl = new TabControl();
      tabText = new TabPage();
      tabParameters = new TabPage();
      lbConnection = new Label();
      cbConnection = new ComboBox();
      lbCommandType = new Label();
      cbCommandType = new ComboBox();
      edCommandText = new TextBox();
      lbParameters = new ListBox();
      pgParameter = new PropertyGrid();
      btAdd = new Button();
      btRemove = new Button();
      btDescribe = new Button();
      btValue = new Button();
      SuspendLayout();
      tabControl.Name = "tabControl";
      tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      tabControl.Location = new Point(8, 8);
      tabControl.Size = new Size(488, 256);
      tabControl.TabPages.AddRange(new TabPage[] { tabText, tabParameters });
      tabText.Name = "tabText";
      tabText.Text = "Command Text";
      tabParameters.Name = "tabParameters";
      tabParameters.Text = "Parameters";
      lbConnection.Name = "lbConnection";
      lbConnection.Location = new Point(8, 11);
      lbConnection.Size = new Size(80, 14);
      lbConnection.Text = "&Connection:";
      cbConnection.Name = "cbConnection";
      cbConnection.DropDownStyle = ComboBoxStyle.DropDownList;
      cbConnection.Location = new Point(96, 8);
      cbConnection.Size = new Size(140, 21);
      cbConnection.SelectedIndexChanged += new EventHandler(cbConnection_SelectedIndexChanged);
      lbCommandType.Name = "lbCommandType";
      lbCommandType.Location = new Point(248, 11);
      lbCommandType.Size = new Size(80, 14);
      lbCommandType.Text = "Command &type:";
      cbCommandType.Name = "cbCommandType";
      cbCommandType.DropDownStyle = ComboBoxStyle.DropDownList;
      cbCommandType.Location = new Point(336, 8);
      cbCommandType.Size = new Size(136, 21);
      cbCommandType.Items.AddRange(new object[] { CommandType.Text, CommandType.StoredProcedure, CommandType.TableDirect });
      cbCommandType.SelectedIndexChanged += new EventHandler(cbCommandType_SelectedIndexChanged);
      edCommandText.Name = "edCommandText";
      edCommandText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      edCommandText.Location = new Point(8, 36);
      edCommandText.Multiline = true;
      edCommandText.ScrollBars = ScrollBars.Vertical;
      edCommandText.Size = new Size(464, 186);
      edCommandText.TextChanged += new EventHandler(edCommandText_TextChanged);
      tabText.Controls.AddRange(new Control[] { lbConnection, cbConnection, lbCommandType, cbCommandType, edCommandText });
      lbParameters.Name = "lbParameters";
      lbParameters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      lbParameters.Location = new Point(8, 8);
      lbParameters.Size = new Size(136, 180);
      lbParameters.SelectedIndexChanged += new EventHandler(lbParameters_SelectedIndexChanged);
      pgParameter.Name = "pgParameter";
      pgParameter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      pgParameter.HelpVisible = false;
      pgParameter.ToolbarVisible = false;
      pgParameter.Location = new Point(152, 8);
      pgParameter.Size = new Size(320, 214);
      btAdd.Name = "btAdd";
      btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btAdd.Location = new Point(8, 196);
      btAdd.Size = new Size(64, 23);
      btAdd.Text = "&Add";
      btAdd.Click += new EventHandler(btAdd_Click);
      btRemove.Name = "btRemove";
      btRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btRemove.Location = new Point(80, 196);
      btRemove.Size = new Size(64, 23);
      btRemove.Text = "&Remove";
      btRemove.Click += new EventHandler(btRemove_Click);
      tabParameters.Controls.AddRange(new Control[] { lbParameters, pgParameter, btAdd, btRemove });
      btDescribe.Name = "btDescribe";
      btDescribe.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btDescribe.Location = new Point(8, 272);
      btDescribe.Size = new Size(96, 23);
      btDescribe.Text = "&Describe";
      btDescribe.Click += new EventHandler(btDescribe_Click);
      btValue.Name = "btValue";
      btValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btValue.Location = new Point(112, 272);
      btValue.Size = new Size(96, 23);
      btValue.Text = "&Value...";
      btValue.Click += new EventHandler(btValue_Click);
      btOK.Location = new Point(336, 272);
      btOK.Visible = true;
      btCancel.Location = new Point(416, 272);
      btCancel.Visible = true;
      AcceptButton = null;
      ClientSize = new Size(504, 304);
      Controls.AddRange(new Control[] { tabControl, btDescribe, btValue });
      MinimumSize = new Size(420, 280);
      Name = "CommandEditorForm";
      Text = "Command Editor";
      ResumeLayout(false);
    }

    /// <summary>The command edited; setting it loads a copy of it into the form.</summary>
    public override IComponent Component
    {
      get { return base.Component; }
      set
      {
        base.Component = value;
        // The clone is made before any control is set, because setting the combo box and text
        // below fires the handlers, which write into command and would fail on null.
        command = (IDbCommand)((ICloneable)value).Clone();
        cbCommandType.SelectedItem = command.CommandType;
        edCommandText.Text = command.CommandText;
        LoadConnections();
        LoadParameters(0);
        if (value.Site != null)
          Text = Text + ": " + value.Site.Name;
      }
    }

    /// <summary>The copy the form edits.</summary>
    public IDbCommand Command
    {
      get { return command; }
    }

    public void SelectTextTab()
    {
      tabControl.SelectedTab = tabText;
    }

    public void SelectParametersTab()
    {
      tabControl.SelectedTab = tabParameters;
    }

    /// <summary>The dialog that edits a parameter's value.</summary>
    protected virtual Form CreateParameterValueEditor(IDataParameter parameter)
    {
      return new ParameterValueEditorForm(parameter);
    }

    private CommandDesigner Designer
    {
      get
      {
        // Looked up anew on each use through GetService, which the base form routes to the edited
        // component's site; null when there is no host or the host's designer is not a
        // CommandDesigner.
        IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
        return host == null ? null : host.GetDesigner(Component) as CommandDesigner;
      }
    }

    private void LoadConnections()
    {
      cbConnection.Items.Clear();
      // Index 0 is a plain string, not a ConnectionItem, so choosing it makes the handler set the
      // copy's connection to null.
      cbConnection.Items.Add(NoConnection);
      CommandDesigner designer = Designer;
      ConnectionHelperService helper = designer == null ? null :
        (ConnectionHelperService)((IServiceProvider)designer).GetService(typeof(ConnectionHelperService));
      if (helper != null)
        foreach (IDbConnection connection in helper.GetConnections())
          cbConnection.Items.Add(new ConnectionItem(connection));
      int selected = 0;
      // Connections are matched by reference; a set connection not among the helper's is appended
      // so the list still shows it, e.g. no helper and a set connection give (none) and that
      // connection, with index 1 selected.
      for (int i = 1; i < cbConnection.Items.Count; i++)
        if (((ConnectionItem)cbConnection.Items[i]).Connection == command.Connection)
          selected = i;
      if (command.Connection != null && selected == 0)
        selected = cbConnection.Items.Add(new ConnectionItem(command.Connection));
      cbConnection.SelectedIndex = selected;
    }

    private void LoadParameters(int selected)
    {
      lbParameters.Items.Clear();
      foreach (IDataParameter parameter in command.Parameters)
        lbParameters.Items.Add(parameter);
      // Keeps the wanted index inside the list: removing the third of three parameters reloads
      // with 2 and selects index 1; an empty list gives -1, no selection.
      lbParameters.SelectedIndex = Math.Min(selected, lbParameters.Items.Count - 1);
      // Called directly so the grid and the Remove and Value buttons follow the reloaded list
      // whether or not the event fires.
      lbParameters_SelectedIndexChanged(this, EventArgs.Empty);
    }

    private void cbConnection_SelectedIndexChanged(object sender, EventArgs e)
    {
      ConnectionItem item = cbConnection.SelectedItem as ConnectionItem;
      command.Connection = item == null ? null : item.Connection;
    }

    private void cbCommandType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbCommandType.SelectedItem != null)
        command.CommandType = (CommandType)cbCommandType.SelectedItem;
    }

    private void edCommandText_TextChanged(object sender, EventArgs e)
    {
      command.CommandText = edCommandText.Text;
    }

    private void lbParameters_SelectedIndexChanged(object sender, EventArgs e)
    {
      pgParameter.SelectedObject = lbParameters.SelectedItem;
      btRemove.Enabled = lbParameters.SelectedItem != null;
      btValue.Enabled = lbParameters.SelectedItem != null;
    }

    private void btAdd_Click(object sender, EventArgs e)
    {
      IDbDataParameter parameter = command.CreateParameter();
      // Names follow the count: with two parameters the new one is p3.
      parameter.ParameterName = "p" + (command.Parameters.Count + 1);
      command.Parameters.Add(parameter);
      LoadParameters(command.Parameters.Count - 1);
    }

    private void btRemove_Click(object sender, EventArgs e)
    {
      int index = lbParameters.SelectedIndex;
      // Remove is enabled only while an item is selected, so index is a valid position.
      command.Parameters.RemoveAt(index);
      LoadParameters(index);
    }

    private void btDescribe_Click(object sender, EventArgs e)
    {
      CommandDesigner designer = Designer;
      try
      {
        if (designer == null)
          throw new InvalidOperationException("The command has no designer to describe it.");
        designer.DescribeCommand(command);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Reloads whether or not describing failed, so the list shows what the copy now holds.
      LoadParameters(0);
      SelectParametersTab();
    }

    private void btValue_Click(object sender, EventArgs e)
    {
      using (Form form = CreateParameterValueEditor((IDataParameter)lbParameters.SelectedItem))
        form.ShowDialog(this);
      // Refreshes the grid to show the value the dialog may have changed.
      pgParameter.Refresh();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      // The base runs first so a cancel set there stops the write-back.
      if (e.Cancel || DialogResult != DialogResult.OK)
        return;
      IDbCommand target = (IDbCommand)Component;
      target.Connection = command.Connection;
      target.CommandType = command.CommandType;
      target.CommandText = command.CommandText;
      // The original's parameters are replaced by the copy's parameter objects, in the same order.
      target.Parameters.Clear();
      foreach (object parameter in command.Parameters)
        target.Parameters.Add(parameter);
    }

    private class ConnectionItem
    {
      public readonly IDbConnection Connection;

      public ConnectionItem(IDbConnection connection)
      {
        Connection = connection;
      }

      public override string ToString()
      {
        IComponent component = Connection as IComponent;
        // Shows the connection's site name, or its connection string when it has no site.
        return component != null && component.Site != null ? component.Site.Name : Connection.ConnectionString;
      }
    }
  }
}
