/*
 * Pairs a list of a command's parameters with a property grid: setting Command refills the list
 * and selects the first parameter when there is one, and each selection change shows that
 * parameter in the grid.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>Lists a command's parameters and edits the selected one's properties.</summary>
  public class ParametersFrame : UserControl
  {
    private ListBox lbParameters;
    private PropertyGrid pgParameter;
    private IDbCommand command;

    public ParametersFrame()
    {
      lbParameters = new ListBox();
      pgParameter = new PropertyGrid();
      SuspendLayout();
      lbParameters.Name = "lbParameters";
      pgParameter.Name = "pgParameter";
      lbParameters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      lbParameters.Location = new Point(8, 8);
      lbParameters.Size = new Size(136, 228);
      // The grid is given the parameter object itself, so its edits change the command's parameter
      // directly.
      lbParameters.SelectedIndexChanged += delegate { pgParameter.SelectedObject = lbParameters.SelectedItem; };
      pgParameter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      pgParameter.HelpVisible = false;
      pgParameter.ToolbarVisible = false;
      pgParameter.Location = new Point(152, 8);
      pgParameter.Size = new Size(320, 228);
      Controls.AddRange(new Control[] { lbParameters, pgParameter });
      Size = new Size(480, 244);
      ResumeLayout(false);
    }

    /// <summary>The command whose parameters are shown; setting it again shows them anew.</summary>
    public IDbCommand Command
    {
      get { return command; }
      set
      {
        command = value;
        lbParameters.Items.Clear();
        // The value must not be null, since its Parameters are read here.
        foreach (IDataParameter parameter in command.Parameters)
          lbParameters.Items.Add(parameter);
        // Setting SelectedIndex fires the handler above, which fills the grid. With no parameters
        // the grid is cleared here, so it does not keep showing the previous command's parameter.
        if (lbParameters.Items.Count > 0)
          lbParameters.SelectedIndex = 0;
        else
          pgParameter.SelectedObject = null;
      }
    }
  }
}
