/*
 * Offers to download an add-in from a given URL and remembers a per-user "do not show again"
 * choice in the registry. The constructor splits regKeyName at its last backslash into a key path
 * (showDialogKeyName) and a value name (productPage). Form_Load reads that value and closes the
 * form at once when it is set, or when helpLibrary names an existing HKEY_LOCAL_MACHINE key. Every
 * close, including that early one, raises FormClosed, which writes the checkbox state back. The
 * static helpers let callers check the same flag and the machine key without creating the form.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;

using EnvDTE;
using Microsoft.VisualStudio.Help.Interop;

namespace JallaRel.Common.Design
{
	public class DownloadDialog : System.Windows.Forms.Form
	{
		string productPage = "";
		string trialUrl = "";
		string showDialogKeyName = "";
		string helpLibrary = "";
		string helpPath = "";
		_DTE dte;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lbMessage;
		private System.Windows.Forms.Button btYes;
		private System.Windows.Forms.Button btNo;
		private System.Windows.Forms.CheckBox cbDontShow;
		private System.Windows.Forms.Button btHelp;

		public DownloadDialog(string url, string productName, string productDesc, string regKeyName, 
			string helpLibrary, string helpPath, _DTE dte)
		{
			InitializeComponent();

			// Empty strings are rejected the same way as null, both with ArgumentNullException.
			if (url == null || url == String.Empty)
			{
				throw new ArgumentNullException("url");
			}

			if (regKeyName == null || regKeyName == String.Empty)
			{
				throw new ArgumentNullException("regKeyName");
			}

			trialUrl = url;
			this.helpLibrary = helpLibrary;
			this.helpPath = helpPath;
			this.dte = dte;

			// This replaces the designer text set in InitializeComponent, so this wording is the
			// one the user sees.
			this.lbMessage.Text = "Would you like to download {0} now?\r\n\r\n{0} is a powerful add-in designed to simplify the\r\ndatabase application development and administration process.\r\n\r\nYou can also quickly download the Trial Edition of {0} using\r\nthe button below.";

			// make form smaller
			this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 35);
			
			// Example: "Software\A\B" gives the key path "Software\A" and the value name "B";
			// without a backslash the whole string becomes the key path.
			if(regKeyName.LastIndexOf(@"\") != -1)
			{
				showDialogKeyName = regKeyName.Remove(regKeyName.LastIndexOf(@"\"), regKeyName.Length - regKeyName.LastIndexOf(@"\"));
				productPage = regKeyName.Substring(regKeyName.LastIndexOf(@"\") + 1);
			}
			else
			{
				showDialogKeyName = regKeyName;
			}
			
			// {0} in both strings becomes productName; the title format also receives productDesc
			// as a second argument.
			this.lbMessage.Text = String.Format(this.lbMessage.Text, productName);
			this.Text = String.Format(this.Text, productName, productDesc);

			this.FormClosed += new FormClosedEventHandler(DownloadDialog_Closed);
		}

		private void DownloadDialog_Closed(object sender, FormClosedEventArgs e)
		{
			SaveDontShowAgain(cbDontShow.Checked);
		}

		public bool ReadDontShowFlag()
		{
			// If the key is missing, it is created with the value set to 0, so the first run
			// reports false.
			RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(showDialogKeyName);

			if ( parentKey == null )
			{
				parentKey = Registry.CurrentUser.CreateSubKey(showDialogKeyName);
				parentKey.SetValue(productPage, 0);
				parentKey.Close();

				return false;
			}

			// Convert.ToBoolean gives false for a missing value (null) and true for any non-zero
			// number.
			bool dontShow = Convert.ToBoolean(parentKey.GetValue(productPage));
			parentKey.Close();

			return dontShow;
		}

		/// <summary>
		/// Performs the same split and read as ReadDontShowFlag, but on a key name passed in, so it
		/// can be used before any dialog exists.
		/// </summary>
		public static bool ReadUserFlag(string regKeyName)
		{
			if (regKeyName == null || regKeyName == String.Empty)
			{
				throw new ArgumentNullException("regKeyName");
			}

			string productPage = "";

			// split keyname into path and page name
			if(regKeyName.LastIndexOf(@"\") != -1)
			{
				productPage = regKeyName.Substring(regKeyName.LastIndexOf(@"\") + 1);
				regKeyName = regKeyName.Remove(regKeyName.LastIndexOf(@"\"), regKeyName.Length - regKeyName.LastIndexOf(@"\"));
			}

			RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(regKeyName);

			if (parentKey == null)
			{
				parentKey = Registry.CurrentUser.CreateSubKey(regKeyName);
				parentKey.SetValue(productPage, 0);
				parentKey.Close();

				return false;
			}

			bool dontShow = Convert.ToBoolean(parentKey.GetValue(productPage));
			parentKey.Close();

			return dontShow;
		}

		/// <summary>
		/// Only reports whether the key exists under HKEY_LOCAL_MACHINE; it never creates the key.
		/// </summary>
		public static bool MachineKeyExists(string regKeyName)
		{
			if (regKeyName == null || regKeyName == String.Empty)
			{
				// no parameter passed in... just return false
				
				return false;
			}

			RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(regKeyName);
        	
			if ( parentKey == null )
			{
				return false;
			}

			parentKey.Close();
			return true;
		}

		private void SaveDontShowAgain(bool newValue)
		{
			// Save value back to registry

			RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(showDialogKeyName, true);

			if ( parentKey == null )
			{
				parentKey = Registry.CurrentUser.CreateSubKey(showDialogKeyName);
			}

			// The flag is stored as 1 for checked and 0 for unchecked, which matches the 0 written
			// on the first read.
			parentKey.SetValue(productPage, Convert.ToInt32(newValue));
			parentKey.Close();
		}

		private void Form_Load(object sender, System.EventArgs e)
		{
			cbDontShow.Checked = ReadDontShowFlag();

			// Closing here still raises FormClosed, so the flag is saved again.
			if( cbDontShow.Checked || MachineKeyExists(helpLibrary))
				this.Close();
		}

		private void btNo_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		private void btYes_Click(object sender, System.EventArgs e)
		{
			// Process.Start hands the URL to the shell, which opens it in the default handler.
			Process.Start(trialUrl);
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(DownloadDialog));

			this.lbMessage = new Label();
			this.btYes = new Button();
			this.btNo = new Button();
			this.cbDontShow = new CheckBox();
			this.btHelp = new Button();
			this.SuspendLayout();

			this.lbMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lbMessage.Location = new System.Drawing.Point(9, 19);
			this.lbMessage.Name = "lbMessage";
			this.lbMessage.Size = new System.Drawing.Size(557, 137);
			this.lbMessage.TabIndex = 0;
			this.lbMessage.Text = "Would you like to download {0} now?\r\n\r\n{0} is a powerful add-in designed to simplify the\r\ndatabase application development and administration process.\r\n\r\nAs a registered user of {1}, you are entitled\r\nto use the licensed version of {0}. To download the licensed\r\nversion use the information provided in the registration e-mail you received.\r\nYou can also quickly download the Trial Edition of {0} using\r\nthe button below.";

			this.btYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btYes.DialogResult = DialogResult.Yes;
			this.btYes.Location = new System.Drawing.Point(161, 188);
			this.btYes.Name = "btYes";
			this.btYes.TabIndex = 1;
			this.btYes.Text = "&Download";
			this.btYes.Click += new System.EventHandler(this.btYes_Click);

			this.btNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btNo.DialogResult = DialogResult.Cancel;
			this.btNo.Location = new System.Drawing.Point(241, 188);
			this.btNo.Name = "btNo";
			this.btNo.TabIndex = 2;
			this.btNo.Text = "&Cancel";
			this.btNo.Click += new System.EventHandler(this.btNo_Click);

			this.cbDontShow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cbDontShow.Location = new System.Drawing.Point(12, 161);
			this.cbDontShow.Name = "cbDontShow";
			this.cbDontShow.Size = new System.Drawing.Size(192, 17);
			this.cbDontShow.TabIndex = 4;
			this.cbDontShow.Text = "Do not show this dialog any more";

			this.btHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btHelp.Location = new System.Drawing.Point(321, 188);
			this.btHelp.Name = "btHelp";
			this.btHelp.TabIndex = 3;
			this.btHelp.Text = "&Help";
			this.btHelp.Click += new System.EventHandler(this.btHelp_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 224);
			this.Controls.AddRange(new Control[] { this.btHelp, this.cbDontShow, 
													 this.btNo, this.btYes, this.lbMessage });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Download {0}?";
			this.Load += new System.EventHandler(this.Form_Load);
			this.ResumeLayout(false);
		}

		private void btHelp_Click(object sender, System.EventArgs e)
		{
			// Help needs both a topic path and a DTE object; if either is missing, the button does
			// nothing.
			if (helpPath != null && helpPath != String.Empty && dte != null)
			{
				Microsoft.VisualStudio.Help.Interop.IHelp help = dte.GetObject("Help") as Microsoft.VisualStudio.Help.Interop.IHelp;

				if (help != null)
				{
					help.DisplayTopicFromURL(helpPath);
				}
			}
		}
	}
}
