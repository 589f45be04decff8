/*
 * Edits the given command itself, not a copy: the combo box and text box handlers write type and
 * text straight into it as they change, and do nothing while no command is set.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>Edits a command's type and text in place.</summary>
  public class CommandTextFrame : UserControl
  {
    private ComboBox cbCommandType;
    private TextBox edCommandText;
    private IDbCommand command;

    public CommandTextFrame()
    {
      cbCommandType = new ComboBox();
      edCommandText = new TextBox();
      SuspendLayout();
      cbCommandType.Name = "cbCommandType";
      edCommandText.Name = "edCommandText";
      cbCommandType.DropDownStyle = ComboBoxStyle.DropDownList;
      cbCommandType.Location = new Point(8, 8);
      cbCommandType.Size = new Size(160, 21);
      // The list holds every CommandType value, so any command's type can be selected.
      cbCommandType.Items.AddRange(new object[] { CommandType.Text, CommandType.StoredProcedure, CommandType.TableDirect });
      cbCommandType.SelectedIndexChanged += delegate { if (command != null) command.CommandType = (CommandType)cbCommandType.SelectedItem; };
      edCommandText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      edCommandText.Location = new Point(8, 36);
      edCommandText.Multiline = true;
      edCommandText.ScrollBars = ScrollBars.Vertical;
      edCommandText.Size = new Size(464, 200);
      edCommandText.TextChanged += delegate { if (command != null) command.CommandText = edCommandText.Text; };
      Controls.AddRange(new Control[] { cbCommandType, edCommandText });
      Size = new Size(480, 244);
      ResumeLayout(false);
    }

    /// <summary>The command edited.</summary>
    public IDbCommand Command
    {
      get { return command; }
      set
      {
        // command is cleared while the controls are loaded, so the change events fired by setting
        // them write neither into the previous command nor back into the new one; it is assigned
        // last.
        command = null;
        cbCommandType.SelectedItem = value.CommandType;
        edCommandText.Text = value.CommandText;
        command = value;
      }
    }
  }
}
