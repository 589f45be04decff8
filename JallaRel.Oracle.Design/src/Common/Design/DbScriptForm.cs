using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits a script's text and connection. The form works on a copy made by CreateScript and
  /// CopyScript, which OK copies back to the script.
  /// </summary>
  public abstract class DbScriptForm : ComponentEditorForm
  {
    private const string NoConnection = "(none)";
    protected Label lbConnection;
    protected ComboBox cbConnection;
    protected TextBox edScript;
    private DbScript script;

    protected DbScriptForm()
    {
      lbConnection = new Label();
      cbConnection = new ComboBox();
      edScript = new TextBox();
      SuspendLayout();
      lbConnection.Name = "lbConnection";
      cbConnection.Name = "cbConnection";
      edScript.Name = "edScript";
      lbConnection.Location = new Point(8, 11);
      lbConnection.Size = new Size(72, 14);
      lbConnection.Text = "&Connection:";
      cbConnection.DropDownStyle = ComboBoxStyle.DropDownList;
      cbConnection.Location = new Point(88, 8);
      cbConnection.Size = new Size(160, 21);
      cbConnection.Format += delegate (object sender, ListControlConvertEventArgs e)
      {
        IComponent item = e.ListItem as IComponent;
        if (item != null && item.Site != null)
          e.Value = item.Site.Name;
      };
      edScript.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      edScript.Location = new Point(8, 36);
      edScript.Multiline = true;
      edScript.ScrollBars = ScrollBars.Both;
      edScript.WordWrap = false;
      edScript.Size = new Size(488, 228);
      btOK.Location = new Point(336, 272);
      btCancel.Location = new Point(416, 272);
      Controls.AddRange(new Control[] { lbConnection, cbConnection, edScript });
      Name = "DbScriptForm";
      ResumeLayout(false);
    }

    /// <summary>An empty script of the provider.</summary>
    protected abstract DbScript CreateScript();

    /// <summary>Copies the text and connection of one script to another.</summary>
    protected abstract void CopyScript(DbScript source, DbScript target);

    /// <summary>The provider's identity with the database tools.</summary>
    protected abstract string GetProviderGuid();

    /// <summary>Finds the provider's connections on the form.</summary>
    protected abstract ConnectionHelperService CreateConnectionHelperService();

    /// <summary>The script edited; setting it loads a copy of it into the form.</summary>
    public override IComponent Component
    {
      get { return base.Component; }
      set
      {
        base.Component = value;
        script = CreateScript();
        CopyScript((DbScript)value, script);
        edScript.Text = script.ScriptText;
        cbConnection.Items.Clear();
        cbConnection.Items.Add(NoConnection);
        foreach (IDbConnection connection in CreateConnectionHelperService().GetConnections())
          cbConnection.Items.Add(connection);
        if (script.Connection != null && !cbConnection.Items.Contains(script.Connection))
          cbConnection.Items.Add(script.Connection);
        cbConnection.SelectedItem = script.Connection != null ? (object)script.Connection : NoConnection;
        if (value.Site != null)
          Text = Text + ": " + value.Site.Name;
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (e.Cancel || DialogResult != DialogResult.OK)
        return;
      script.ScriptText = edScript.Text;
      TypeDescriptor.GetProperties(script)["Connection"].SetValue(script, cbConnection.SelectedItem as IDbConnection);
      CopyScript(script, (DbScript)Component);
    }
  }
}
