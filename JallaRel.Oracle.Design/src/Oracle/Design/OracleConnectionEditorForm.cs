using System;
using System.Drawing;
using System.Windows.Forms;

using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>
  /// The connection editor for an OracleConnection: its properties (with the home and server
  /// drop-downs), and a Connect button that opens the Connect dialog on the connection.
  /// </summary>
  internal class OracleConnectionEditorForm : ConnectionEditorForm
  {
    private IServiceProvider provider;
    private Button btConnect;

    public OracleConnectionEditorForm(IServiceProvider provider)
    {
      this.provider = provider;
      btConnect = new Button();
      btConnect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btConnect.Location = new Point(8, 296);
      btConnect.Name = "btConnect";
      btConnect.Size = new Size(75, 23);
      btConnect.Text = "Connect...";
      btConnect.Click += new EventHandler(btConnect_Click);
      Controls.Add(btConnect);
    }

    /// <summary>The component's site serves first, then the editor's provider.</summary>
    protected override object GetService(Type serviceType)
    {
      object service = base.GetService(serviceType);
      if (service == null && provider != null)
        service = provider.GetService(serviceType);
      return service;
    }

    private void btConnect_Click(object sender, EventArgs e)
    {
      using (ConnectDialog dialog = new ConnectDialog((OracleConnection)Component))
        dialog.ShowDialog(this);
      propertyGrid.Refresh();
    }
  }
}
