using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EnvDTE;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The licence dialog's report: one line a finding (information, warning or error, with its
  /// project), and a repair button for each finding that has an action; a button carries its row
  /// in Tag and raises LinkClick.
  /// </summary>
  internal class LicenseReportControl : UserControl
  {
    public Label lbMessage;
    private Label lbProgress;
    private FlowLayoutPanel pnButtons;

    public event EventHandler LinkClick;

    public LicenseReportControl()
    {
      AutoScroll = true;
      BorderStyle = BorderStyle.Fixed3D;
      lbProgress = new Label();
      lbProgress.AutoSize = true;
      lbProgress.Dock = DockStyle.Top;
      lbProgress.ForeColor = Color.Navy;
      lbProgress.Text = "The report was checked again after the repair.";
      lbProgress.Visible = false;
      pnButtons = new FlowLayoutPanel();
      pnButtons.AutoSize = true;
      pnButtons.Dock = DockStyle.Top;
      pnButtons.FlowDirection = FlowDirection.TopDown;
      lbMessage = new Label();
      lbMessage.AutoSize = true;
      lbMessage.Dock = DockStyle.Top;
      lbMessage.Padding = new Padding(4);
      Controls.Add(pnButtons);
      Controls.Add(lbMessage);
      Controls.Add(lbProgress);
    }

    /// <summary>Shows the rows of a report table (Type: 0 information, 1 warning, 2 error).</summary>
    public void DisplayItems(DataTable table)
    {
      string text = "";
      foreach (DataRow row in table.Rows)
      {
        Project project = row["Project"] as Project;
        text += (text == "" ? "" : Environment.NewLine) + Kind((int)row["Type"]) + (project != null ? project.Name + ": " : "") + row["Description"];
        if ((ConnectionStage)(int)row["Action"] == ConnectionStage.First)
          continue;
        Button button = new Button();
        button.AutoSize = true;
        button.Text = "Repair: " + row["Description"];
        button.Tag = row;
        button.Click += new EventHandler(Button_Click);
        pnButtons.Controls.Add(button);
      }
      lbMessage.Text = text;
    }

    private static string Kind(int type)
    {
      switch ((CommandKind)type)
      {
        case CommandKind.First:
          return "Information: ";
        case CommandKind.Second:
          return "Warning: ";
        default:
          return "Error: ";
      }
    }

    /// <summary>Shows whether the report is one checked again after a repair.</summary>
    public void Progress(bool rechecked)
    {
      lbProgress.Visible = rechecked;
    }

    private void Button_Click(object sender, EventArgs e)
    {
      if (LinkClick != null)
        LinkClick(sender, e);
    }
  }
}
