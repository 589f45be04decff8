using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Edits a connection component's properties in a property grid. Any close other than OK puts
  /// back the connection string the design connection was taken with.
  /// </summary>
  public class ConnectionEditorForm : ComponentEditorForm
  {
    protected PropertyGrid propertyGrid;
    private DesignConnection designConnection;

    public ConnectionEditorForm()
    {
      propertyGrid = new PropertyGrid();
      SuspendLayout();
      propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      propertyGrid.Location = new Point(8, 8);
      propertyGrid.Name = "propertyGrid";
      propertyGrid.Size = new Size(304, 280);
      propertyGrid.ToolbarVisible = false;
      btOK.Location = new Point(156, 296);
      btOK.Visible = true;
      btCancel.Location = new Point(237, 296);
      btCancel.Visible = true;
      ClientSize = new Size(320, 327);
      Controls.Add(propertyGrid);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Text = "Connection Editor";
      ResumeLayout(false);
    }

    public override IComponent Component
    {
      get { return base.Component; }
      set
      {
        base.Component = value;
        propertyGrid.SelectedObject = value;
      }
    }

    /// <summary>The connection being edited, as the designers know it; its name titles the form.</summary>
    public DesignConnection DesignConnection
    {
      get { return designConnection; }
      set
      {
        designConnection = value;
        Text = "Connection Editor: " + value.Name;
      }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (DialogResult != DialogResult.OK && designConnection != null)
        ((DbConnection)Component).ConnectionString = designConnection.ConnectionString;
      base.OnFormClosed(e);
    }
  }
}
