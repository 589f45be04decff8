using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits the value of a command parameter: the editor control (a text box here) is made and
  /// loaded when the form opens, and OK saves it back to the parameter. A value that cannot be
  /// saved is reported and the form stays open.
  /// </summary>
  public class ParameterValueEditorForm : ComponentEditorForm
  {
    protected object parameter;
    private Control editor;
    private TextBox textBox;

    public ParameterValueEditorForm(object aParameter)
    {
      parameter = aParameter;
      btOK.Visible = true;
      btCancel.Visible = true;
      ClientSize = new Size(400, 200);
      btOK.Location = new Point(ClientSize.Width - 166, ClientSize.Height - 31);
      btCancel.Location = new Point(ClientSize.Width - 83, ClientSize.Height - 31);
      MinimumSize = new Size(250, 150);
      Text = "Parameter Value: " + ((IDataParameter)aParameter).ParameterName;
    }

    /// <summary>The control that edits the value.</summary>
    protected virtual Control CreateEditorControl()
    {
      textBox = new TextBox();
      textBox.Name = "edValue";
      textBox.Multiline = true;
      textBox.ScrollBars = ScrollBars.Vertical;
      return textBox;
    }

    protected virtual void LoadValue()
    {
      object value = ((IDataParameter)parameter).Value;
      textBox.Text = value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>Saves the text as a value of the type the parameter held; empty text leaves no value.</summary>
    protected virtual void SaveValue()
    {
      IDataParameter p = (IDataParameter)parameter;
      Type type = p.Value == null || p.Value is DBNull ? typeof(string) : p.Value.GetType();
      p.Value = textBox.Text.Length == 0 ? null : Convert.ChangeType(textBox.Text, type, CultureInfo.CurrentCulture);
    }

    /// <summary>The editor control, once the form has opened.</summary>
    public Control EditorControl
    {
      get { return editor; }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      if (editor == null)
      {
        editor = CreateEditorControl();
        editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        editor.Bounds = new Rectangle(8, 8, ClientSize.Width - 16, ClientSize.Height - 47);
        Controls.Add(editor);
        LoadValue();
      }
      base.OnHandleCreated(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (e.Cancel || DialogResult != DialogResult.OK)
        return;
      try
      {
        SaveValue();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        e.Cancel = true;
      }
    }
  }
}
