/*
 * Lets the user edit an OracleConnection's login and host settings and try to open it. The
 * constructor copies the connection's settings into the controls and keeps its connection string.
 * btConnect_Click writes the controls back into the connection and opens it. ConnectDialog_Closed
 * restores the kept string unless the dialog ended with OK. The Direct checkbox switches between
 * host, SID and port fields and a server list read using the connection's Home.
 */
namespace JallaRel.Oracle.Design
{
	using System;
  using System.ComponentModel;
	using System.Windows.Forms;
  using System.Drawing;
	using System.Drawing.Design;
  using System.Drawing.Drawing2D;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
	using System.IO.Compression;
  using System.Collections.Generic;

  using JallaRel.Common;
  using JallaRel.Common.Design;

  internal class ConnectDialog : Form
  {
    private Button btCancel;
    private Button btConnect;
    private Panel panel1;
    private Label lbUsername;
    private Label lbPassword;
    private Label lbServer;
    private TextBox edUsername;
    private TextBox edPassword;
    private ComboBox edServer;
    private System.ComponentModel.Container components = null;
    private OracleConnection connection;
    private Panel pDirect;
    private TextBox edSid;
    private NumericUpDown edPort;
    private Label lbSid;
    private Label lbPort;
    private CheckBox cbDirect;
    private Label lbDirect;

    /// <summary>
    /// Connection string as it was when the dialog opened, put back on close unless the connection
    /// succeeded.
    /// </summary>
    String ConnectionString;

    /// <summary>
    /// Failed Oracle login attempts left; when it reaches zero the dialog cancels itself.
    /// </summary>
    int Attempts = 3;

    public ConnectDialog(OracleConnection aConnection)
    {
      InitializeComponent();

      ConnectionString = aConnection.ConnectionString;
      connection = aConnection;
      edUsername.Text = aConnection.UserId;
      edPassword.Text = aConnection.Password;
      edServer.Text = aConnection.Server;
      edPort.Value = aConnection.Port;
      edSid.Text = aConnection.Sid;

      // 170 as the base, plus 30 for the Direct row and 60 for the direct panel, gives 260, the
      // same height cbDirect_CheckedChanged uses when Direct is checked.
      int height = 170;
      cbDirect.Visible = true;
      height += 30;

      // Direct mode
      height += 60;

      ClientSize = new Size(ClientSize.Width, height);

      // If this changes the checkbox state, cbDirect_CheckedChanged runs and lays out the form for
      // the connection's mode.
      cbDirect.Checked = aConnection.Direct;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.edPassword = new System.Windows.Forms.TextBox();
      this.edServer = new System.Windows.Forms.ComboBox();
      this.lbServer = new System.Windows.Forms.Label();
      this.lbUsername = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lbDirect = new System.Windows.Forms.Label();
      this.cbDirect = new System.Windows.Forms.CheckBox();
      this.pDirect = new System.Windows.Forms.Panel();
      this.edPort = new System.Windows.Forms.NumericUpDown();
      this.edSid = new System.Windows.Forms.TextBox();
      this.lbSid = new System.Windows.Forms.Label();
      this.lbPort = new System.Windows.Forms.Label();
      this.edUsername = new System.Windows.Forms.TextBox();
      this.lbPassword = new System.Windows.Forms.Label();
      this.btCancel = new System.Windows.Forms.Button();
      this.btConnect = new System.Windows.Forms.Button();
      this.panel1.SuspendLayout();
      this.pDirect.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.edPort)).BeginInit();
      this.SuspendLayout();
      // 
      // edPassword
      // 
      this.edPassword.Location = new System.Drawing.Point(90, 50);
      this.edPassword.Name = "edPassword";
      this.edPassword.PasswordChar = '*';
      this.edPassword.Size = new System.Drawing.Size(130, 20);
      this.edPassword.TabIndex = 1;
      this.edPassword.Text = "";
      // 
      // edServer
      // 
      this.edServer.Location = new System.Drawing.Point(90, 80);
      this.edServer.Name = "edServer";
      this.edServer.Size = new System.Drawing.Size(130, 21);
      this.edServer.TabIndex = 2;
      // 
      // lbServer
      // 
      this.lbServer.Location = new System.Drawing.Point(12, 80);
      this.lbServer.Name = "lbServer";
      this.lbServer.TabIndex = 2;
      this.lbServer.Text = "Host";
      this.lbServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbUsername
      // 
      this.lbUsername.Location = new System.Drawing.Point(12, 20);
      this.lbUsername.Name = "lbUsername";
      this.lbUsername.TabIndex = 0;
      this.lbUsername.Text = "Username";
      this.lbUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left)));
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                         this.lbDirect,
                                                                         this.cbDirect,
                                                                         this.pDirect,
                                                                         this.edUsername,
                                                                         this.edServer,
                                                                         this.edPassword,
                                                                         this.lbServer,
                                                                         this.lbPassword,
                                                                         this.lbUsername});
      this.panel1.Location = new System.Drawing.Point(14, 10);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(240, 206);
      this.panel1.TabIndex = 0;
      // 
      // lbDirect
      // 
      this.lbDirect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lbDirect.Location = new System.Drawing.Point(12, 170);
      this.lbDirect.Name = "lbDirect";
      this.lbDirect.Size = new System.Drawing.Size(66, 23);
      this.lbDirect.TabIndex = 6;
      this.lbDirect.Text = "Direct";
      this.lbDirect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbDirect
      // 
      this.cbDirect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cbDirect.Checked = true;
      this.cbDirect.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbDirect.Location = new System.Drawing.Point(90, 170);
      this.cbDirect.Name = "cbDirect";
      this.cbDirect.Size = new System.Drawing.Size(23, 24);
      this.cbDirect.TabIndex = 5;
      this.cbDirect.CheckedChanged += new System.EventHandler(cbDirect_CheckedChanged);
      // 
      // pDirect
      // 
      this.pDirect.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.edPort,
                                                                          this.edSid,
                                                                          this.lbSid,
                                                                          this.lbPort});
      this.pDirect.Location = new System.Drawing.Point(0, 110);
      this.pDirect.Name = "pDirect";
      this.pDirect.Size = new System.Drawing.Size(240, 56);
      this.pDirect.TabIndex = 3;
      // 
      // edPort
      // 
      this.edPort.Location = new System.Drawing.Point(90, 30);
      this.edPort.Maximum = new System.Decimal(new int[] {
                                                           65535,
                                                           0,
                                                           0,
                                                           0});
      this.edPort.Name = "edPort";
      this.edPort.Size = new System.Drawing.Size(130, 20);
      this.edPort.TabIndex = 4;
      this.edPort.Value = new System.Decimal(new int[] {
                                                         1521,
                                                         0,
                                                         0,
                                                         0});

      // 
      // edSid
      // 
      this.edSid.Location = new System.Drawing.Point(90, 0);
      this.edSid.Name = "edSid";
      this.edSid.Size = new System.Drawing.Size(130, 20);
      this.edSid.TabIndex = 3;
      this.edSid.Text = "";
      // 
      // lbSid
      // 
      this.lbSid.Location = new System.Drawing.Point(12, 0);
      this.lbSid.Name = "lbSid";
      this.lbSid.Size = new System.Drawing.Size(91, 23);
      this.lbSid.TabIndex = 9;
      this.lbSid.Text = "SID";
      this.lbSid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbPort
      // 
      this.lbPort.Location = new System.Drawing.Point(12, 30);
      this.lbPort.Name = "lbPort";
      this.lbPort.Size = new System.Drawing.Size(86, 23);
      this.lbPort.TabIndex = 7;
      this.lbPort.Text = "Port";
      this.lbPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // edUsername
      // 
      this.edUsername.Location = new System.Drawing.Point(90, 20);
      this.edUsername.Name = "edUsername";
      this.edUsername.Size = new System.Drawing.Size(130, 20);
      this.edUsername.TabIndex = 0;
      this.edUsername.Text = "";
      // 
      // lbPassword
      // 
      this.lbPassword.Location = new System.Drawing.Point(12, 50);
      this.lbPassword.Name = "lbPassword";
      this.lbPassword.TabIndex = 1;
      this.lbPassword.Text = "Password";
      this.lbPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btCancel
      // 
      this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel.Location = new System.Drawing.Point(142, 228);
      this.btCancel.Name = "btCancel";
      this.btCancel.TabIndex = 2;
      this.btCancel.Text = "Cancel";
      // 
      // btConnect
      // 
      this.btConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btConnect.Location = new System.Drawing.Point(56, 228);
      this.btConnect.Name = "btConnect";
      this.btConnect.TabIndex = 1;
      this.btConnect.Text = "Connect";
      this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
      // 
      // ConnectDialog
      // 
      this.AcceptButton = this.btConnect;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btCancel;
      this.ClientSize = new System.Drawing.Size(264, 260);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.panel1,
                                                                  this.btCancel,
                                                                  this.btConnect});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ConnectForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Connect";
      this.Closed += new System.EventHandler(this.ConnectDialog_Closed);
      this.panel1.ResumeLayout(false);
      this.pDirect.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.edPort)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion


    private void btConnect_Click(object sender, EventArgs e)
    {
      // The connection is closed before its settings are overwritten and it is reopened.
      connection.Close();
      connection.Direct = cbDirect.Checked;
      connection.UserId = edUsername.Text;
      connection.Password = edPassword.Text;
      connection.Server = edServer.Text;
      connection.Port = (int)edPort.Value;
      connection.Sid = edSid.Text;

			try 
			{
        Cursor.Current = Cursors.WaitCursor;
			  connection.Open();
			  Cursor.Current = Cursors.Default;
				DialogResult = DialogResult.OK;
			} 
			catch(InvalidOperationException eio) 
			{
			  Cursor.Current = Cursors.Default;
				MessageBox.Show(eio.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);		
			}
			catch(OracleException OraEx) 
			{
			  Cursor.Current = Cursors.Default;
				// Only Oracle errors count against the attempts. With three attempts, the third
				// failure sets Cancel, which closes the dialog after the message is shown.
				Attempts--;
				if (Attempts == 0)
				  DialogResult = DialogResult.Cancel;
				// Moves focus to the field linked to the reported error code; other codes leave
				// focus where it is.
				switch (OraEx.Code) 
				{
					case 1005:
						ActiveControl = edPassword;
						break;
					case 1017:
						if (ActiveControl != edUsername)
							ActiveControl = edPassword;
						break;
					case 12154:				
					case 12203:
						ActiveControl = edServer;
						break;		
				}
				MessageBox.Show(OraEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);		
			}
    }

    private void ConnectDialog_Closed(object sender, EventArgs e)
    {
      if (DialogResult != DialogResult.OK)
        connection.ConnectionString = ConnectionString;
    }

    private void cbDirect_CheckedChanged(object sender, EventArgs e)
    {
      // 200 without the direct panel and 260 with it.
      int height = 200;
      if (cbDirect.Checked) 
      {
        height += 60;
        lbServer.Text = "Host";
        edServer.Items.Clear();
      } 
      else 
      {
        lbServer.Text = "Server";
        edServer.Items.Clear();
        try 
        {
          // Any failure while reading the list leaves the combo empty, so the server name has to
          // be typed.
          string[] servers = OracleConnection.GetServerList(connection == null ? "" : connection.Home);
          for (int i = 0; i < servers.Length; i++)
            edServer.Items.Add(servers[i]);
        }
        catch 
        {
          edServer.Items.Clear();
        }
      }
      pDirect.Visible = cbDirect.Checked;

      ClientSize = new Size(ClientSize.Width, height);
    }
  }
}
