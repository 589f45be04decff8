/*
 * Modal dialog that hosts a connection-properties panel and tries to open a connection when
 * Connect is pressed. InitializeConnection must run before the form is shown, because it supplies
 * the host, panel and properties that OnConnect uses. OnConnect writes the edited properties back
 * to the host as a connection string, opens it and sets DialogResult from the outcome. Exceptions
 * count down a retry budget.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Common.Vs.DDEX
{
    #region ConnectForm

    /// <summary>
    /// Summary description for ConnectForm.
    /// </summary>
    public class ConnectForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Failed attempts allowed before the dialog closes with Cancel; set to 3 in the
        /// constructor and decremented only when opening throws.
        /// </summary>
        int retryCount;
        private ConnectionSupportHost owner;
        private ConnectionPropertiesPanel uiControl;
        private AdoDotNetConnectionProperties properties;

        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btConnect;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ConnectForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            retryCount = 3;
        }

        internal void InitializeConnection(ConnectionSupportHost host, ConnectionPropertiesPanel panel, AdoDotNetConnectionProperties connectionProperties)
        {
            owner = host;
            uiControl = panel;
            properties = connectionProperties;

            // Parsing comes before Initialize so that the panel loads values taken from the host's
            // existing connection string.
            properties.Parse(host.ConnectionString);
            panel.Initialize(connectionProperties);
            panel.LoadProperties();
            panel.Parent = this;
            panel.Left = 4;
            panel.Top = 2;
            // The form grows to the panel's size plus a margin, and the extra height leaves room
            // for the bottom-anchored buttons.
            Width = panel.Width + 14;
            Height = panel.Height + 75;
        }

        private void OnConnect(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                owner.ConnectionString = properties.ToString();

                // Setting DialogResult closes the modal dialog, so a false return from Open ends
                // it with Abort instead of letting the user try again.
                if (owner.Open(false))
                    DialogResult = DialogResult.OK;
                else
                    DialogResult = DialogResult.Abort;

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                retryCount--;
                // With 3 allowed attempts, the first two exceptions show their message and keep
                // the form open; the third closes it with Cancel without showing the error.
                if (retryCount == 0)
                {
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btConnect = new System.Windows.Forms.Button();
            btCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            //
            // btConnect
            //
            btConnect.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btConnect.Location = new System.Drawing.Point(124, 231);
            btConnect.Name = "btConnect";
            btConnect.Size = new System.Drawing.Size(75, 23);
            btConnect.TabIndex = 0;
            btConnect.Text = "Connect";
            btConnect.UseVisualStyleBackColor = true;
            btConnect.Click += new System.EventHandler(OnConnect);
            //
            // btCancel
            //
            btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btCancel.Location = new System.Drawing.Point(205, 231);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(75, 23);
            btCancel.TabIndex = 1;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            //
            // ConnectForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(292, 266);
            Controls.Add(btCancel);
            Controls.Add(btConnect);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConnectForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Connect";
            ResumeLayout(false);
        }
        #endregion
    }

    #endregion
}
