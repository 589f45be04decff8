/*
 * Checks how licensing is set up in every project of the open Visual Studio solution and shows the
 * findings in a report. ShowLicenseInformation stores the DTE object and calls ScanProjects before
 * the dialog opens. ScanProjects collects message rows in a DataTable, from an installation check,
 * a check of the loaded product assemblies and a per-project check picked by project kind and
 * output type, and passes the table to a fresh LicenseReportControl. A link click in the report
 * runs the action stored in its row and then rescans, which rebuilds the report. Subclasses supply
 * the product names, expected version, owner type and help topic that the checks compare against.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data ;
using System.Reflection;
using System.Web.Compilation;
using System.Windows.Forms;
using System.IO;
using EnvDTE ;
using Microsoft.Win32;
using JallaRel.Common.Addin ;
using JallaRel.Common.Wizards;
using VSLangProj ;
using System.Globalization ;

namespace JallaRel.Common.Design
{
	internal abstract class LicenseDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Hides Form.ProductName with a field; it is the caption of the message boxes and the
		/// product name inside report texts.
		/// </summary>
		protected new string ProductName ;
		/// <summary>
		/// Builds the assembly names "JallaRel.&lt;short name&gt;" used for reference lookups,
		/// assembly loading and licenses.licx matching.
		/// </summary>
		protected string ProductShortName ;
		/// <summary>
		/// Together with ProductShortName, forms the type name
		/// "JallaRel.&lt;short&gt;.&lt;ComponentName&gt;Connection" that a licenses.licx line must
		/// name.
		/// </summary>
		protected string ComponentName ;
		/// <summary>
		/// Compared with the "Version=" part of a licenses.licx entry; a differing version produces
		/// a report row.
		/// </summary>
		protected string ExpectedVersion ;
		protected string SecondaryName ;
		/// <summary>
		/// Its assembly-qualified name is the type key passed to LicenseResourceReader, so it must
		/// be set before any scan reads a license resource.
		/// </summary>
		protected Type OwnerType ;
		protected abstract string HelpTopicUrl { get ; }

		/// <summary>
		/// Set by ShowLicenseInformation; ScanProjects reads its Solution, and the help button
		/// needs it to be non-null.
		/// </summary>
		private EnvDTE._DTE MDEApplication ;
		/// <summary>
		/// Set at the start of each project pass in ScanProjects and read by CheckLibraryUsage to
		/// find dependent projects.
		/// </summary>
		private Solution objSolution ;
		/// <summary>
		/// Null until the first scan; PrepareInfoControl replaces it with a new instance on every
		/// scan.
		/// </summary>
		private LicenseReportControl lvItems ;
		private System.Windows.Forms.Button btnClose ;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.Button btnHelp ;
		private System.Windows.Forms.DataGrid dataGridView2;

		public LicenseDialog()
		{
			InitializeComponent();

			// The grid stays hidden and serves only as a layout placeholder: the first report
			// control copies its location and size, and ScanProjects uses its size to compute the
			// form size.
			dataGridView2.Visible = false ;
		}
	

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.dataGridView2 = new System.Windows.Forms.DataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.TitleLabel = new System.Windows.Forms.Label();
			this.btnHelp = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(528, 299);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			// 
			// dataGridView2
			// 
			this.dataGridView2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.dataGridView2.DataMember = "";
			this.dataGridView2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridView2.Location = new System.Drawing.Point(8, 69);
			this.dataGridView2.Name = "dataGridView2";
			this.dataGridView2.Size = new System.Drawing.Size(678, 220);
			this.dataGridView2.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.TitleLabel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(694, 63);
			this.panel1.TabIndex = 12;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label2.ForeColor = System.Drawing.Color.Navy;
			this.label2.Location = new System.Drawing.Point(37, 38);
			this.label2.Name = "lbEdition";
			this.label2.Size = new System.Drawing.Size(127, 17);
			this.label2.TabIndex = 4;
			this.label2.Text = "License Information";
			// 
			// TitleLabel
			// 
			this.TitleLabel.AutoSize = true;
			this.TitleLabel.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.TitleLabel.ForeColor = System.Drawing.Color.Navy;
			this.TitleLabel.Location = new System.Drawing.Point(19, 12);
			this.TitleLabel.Name = "label1";
			this.TitleLabel.Size = new System.Drawing.Size(118, 23);
			this.TitleLabel.TabIndex = 3;
			this.TitleLabel.Text = "Direct .NET";
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(610, 299);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 23);
			this.btnHelp.TabIndex = 13;
			this.btnHelp.Text = "&Help";
			this.btnHelp.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// LicenseDialog
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(694, 334);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.dataGridView2);
			this.Controls.Add(this.btnClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(250, 220);
			this.Name = "LicenseInformationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License Information";
			this.Load += new System.EventHandler(this.LicenseInformationDialog_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DesignForm_KeyUp);

			((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void LicenseInformationDialog_Load(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Builds a fresh report control in place of the old one, so that each scan starts from an
		/// empty control.
		/// </summary>
		private void PrepareInfoControl()
		{
			LicenseReportControl oldItems = null;
			// A previous control is removed first, so only one report control is on the form at a
			// time.
			if (lvItems != null)
			{
				oldItems = lvItems;
				Controls.Remove(oldItems);
			}
			lvItems = new LicenseReportControl();
			lvItems.LinkClick += new System.EventHandler(lvItems_Click);
			// On the first scan the geometry comes from the hidden placeholder grid, and after
			// that from the control being replaced, so resizing by ScanProjects carries over
			// between scans.
			if (oldItems == null)
			{
				lvItems.Location = dataGridView2.Location ;
				lvItems.Size = dataGridView2.Size;
			}
			else
			{
				lvItems.Location = oldItems.Location ;
				lvItems.Size = oldItems.Size;
			}
			Controls.Add(lvItems);

		}

		/// <summary>
		/// Runs the repair that a report row offers; the clicked link is a Button whose Tag is the
		/// DataRow that AddRow created.
		/// </summary>
		private void lvItems_Click(object sender, System.EventArgs e)
		{
			try
			{
				DataRow row = (DataRow) ((Button) sender).Tag ;
				object project = row["Project"];
				// AddRow stores the action as an int; unboxing it straight to ConnectionStage
				// works because the enum's underlying type is int.
				ConnectionStage action = (ConnectionStage) row["Action"];
				string fileName = row["File"] as string;
				object param1 = row["Parameter1"];
				
				switch (action)
				{
					// Rows with this action carry the ProjectItem of a file whose Build Action is
					// not 3, the value every check here accepts as Embedded Resource.
					case ConnectionStage.Fifth:
						bool changed = false;
						ProjectItem projectItem = param1 as ProjectItem;
						// EnvDTE property collections are 1-based, hence the loop from 1 to Count
						// inclusive.
						for (int i = 1 ; i <= projectItem.Properties.Count ; i++)
						{
							Property property = projectItem.Properties.Item(i);
							if (property.Name == "BuildAction")
							{
								// Only the first property named BuildAction is changed, and the
								// loop stops there.
								property.Value = 3;
								changed = true;
								break;
							}
						}
						if (changed)
							MessageBox.Show("Build Action was changed to Embedded Resource for " + fileName);
						else
							MessageBox.Show("Cannot change Build Action for " + fileName);
						break;
					case ConnectionStage.Second:
					case ConnectionStage.Third:
					case ConnectionStage.Fourth:
						// Rows with these actions hand the whole row and the owner type to the
						// wizard; its errors are shown with a stop icon and do not leave this
						// case.
						try
						{
							LicenseWizard wizard = new LicenseWizard();
							wizard.DoLinkLibraryToWeb(row, OwnerType);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message,ProductName, MessageBoxButtons.OK,MessageBoxIcon.Stop);
						}
						break;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, ProductName);
			}
			finally
			{
				// The rescan runs whether or not the action worked, so the report reflects the
				// project state after the change; a rescan error is shown and then rethrown.
				try
				{
					ScanProjects();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, ProductName);
					throw ;
				}
			}
		}

		#region Scan
		#region Overloaded Scan procedure
		/// <summary>
		/// Builds the report table and the report control; both ShowLicenseInformation and every
		/// link click call it, and each call starts with an empty table.
		/// </summary>
		private void ScanProjects()
		{
			// Columns: Type holds the CommandKind, Description the text, Project the EnvDTE
			// project or DBNull, File and Parameter1 the target of a repair, and Action the
			// ConnectionStage that lvItems_Click switches on.
			DataTable dt = new DataTable();
			dt.Columns.Add("Type", typeof(int));
			dt.Columns.Add("Description", typeof(string));
			dt.Columns.Add("Project", typeof(object));
			dt.Columns.Add("File", typeof(string));
			dt.Columns.Add("Action", typeof(int));
			dt.Columns.Add("Parameter1", typeof(object));

			string strErrMsg, strFile ;
			// A nonzero code from the installation check adds one row; codes 1 to 3 have fixed
			// texts and any other code is turned into text by GetSummary.
			int n = LicenseChecker.GetInstance().CheckLicenseFile(out strErrMsg, out strFile);
			if (n != 0)
			{
				string strMsg;
				switch (n)
				{
					case 1:
						strMsg = ProductName + " is not installed or installed not correctly.";
						break;
					case 2:
						strMsg = ProductName + " is installed not correctly.";
						break;
					case 3:
						strMsg = "Sorry, your trial period has expired.\r\nTo order registered version please visit JallaRel site";
						break;
					default:
						strMsg = LicenseChecker.GetInstance().GetSummary(n, strFile);
						break;
				}
				AddRow(dt, null, CommandKind.Third, strMsg);
			}



			// The three product assemblies whose configuration attributes are compared for
			// edition.
			string[] tracedAssemblyNames = new string[]{"JallaRel." + ProductShortName,
														   "JallaRel." + ProductShortName + ".Design",
														   "JallaRel." + ProductShortName + ".Vs"} ;
			Assembly[] tracedAssemblies = new Assembly[tracedAssemblyNames.Length] ;
			for (int i = 0 ; i < tracedAssemblyNames.Length ; i++)
			{
				try
				{
					// A failed load is swallowed and leaves the array entry null, which
					// IsCommercial counts as 0.
					tracedAssemblies[i] = Assembly.LoadWithPartialName(tracedAssemblyNames[i]);
					if (tracedAssemblies[i] == null)
						tracedAssemblies[i] = AppDomain.CurrentDomain.Load(tracedAssemblyNames[i]) ;
				}
				catch
				{
				}
			}

			// IsCommercial returns 2 for trial and 1 for standard, so OR-ing the results gives 3
			// only when at least one trial and one standard assembly are loaded together, and 0
			// when none of them reports either edition.
			int[] isCommercialAssemblies = new int[tracedAssemblyNames.Length] ;
			int isCommercial = 0 ;
			for (int i = 0 ; i < tracedAssemblyNames.Length ; i++)
			{
				isCommercialAssemblies[i] = IsCommercial(tracedAssemblies[i]) ;
				isCommercial |= isCommercialAssemblies[i] ;
			}

			if (isCommercial == 3)
			{
				string strIsNotCommercial = ""  ;
				for (int i = 0 ; i < tracedAssemblyNames.Length ; i++)
				{
					Assembly a = tracedAssemblies[i] ;
					if (a != null)
					{
						// Lists each loaded assembly as "name: configuration", with "unknown" when
						// it has no configuration attribute.
						strIsNotCommercial += (strIsNotCommercial==""?"":", ") + a.GetName().Name + ": " + (AssemblyConfiguration(tracedAssemblies[i])==""?"unknown":AssemblyConfiguration(a)) ;
					}
				}
				AddRow(dt, null, CommandKind.Third, "Incompatible "+ProductName+" assemblies are loaded :" + strIsNotCommercial) ;
			}
			if (isCommercial == 0)
			{
				string strNotLoaded = "" ;
				for (int i = 0 ; i < tracedAssemblyNames.Length ; i++)
				{
					strNotLoaded += (strNotLoaded!=""?", ":"") + (isCommercialAssemblies[i] == 0 ? tracedAssemblyNames[i] : "");
				}
				AddRow(dt, null, CommandKind.Second, "Cannot get information about versions for " + strNotLoaded) ;
			}


			// Iterates the solution's projects with a 1-based index, as EnvDTE collections
			// require.
			objSolution = MDEApplication.Solution ;
			for (int i = 1 ; i <= objSolution.Projects.Count ; i++)
			{
				EnvDTE.Project proj = objSolution.Projects.Item(i) ;

				// Project kinds are compared in upper case with the invariant culture, so a kind
				// reported in lower case still matches these four values.
				switch (proj.Kind.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					case "{D183A3D8-5FD8-494B-B014-37F57B35E655}" :
					case "{D2ABAB84-BF74-430A-B69E-9DC6D40DDA17}" :
					case "{999D2CB9-9277-4465-A902-1604ED3686A3}" :
					case "{F14B399A-7131-4C87-9E4B-1186C45EF12D}" :
						// Projects of these four kinds get one row and skip every other check.
						AddRow(dt, proj, CommandKind.First, "Application with this project type will run with installed "+ProductName) ;
						continue ;
				}

				// Reading these properties can throw for some project kinds; that case is reported
				// as an unknown project type, while a project with no file name or configuration
				// manager is skipped without a row.
				try
				{
					if (proj.FileName == null || proj.FileName == "" || proj.ConfigurationManager == null)
					{
						continue ;
					}
				}
				catch
				{
					AddRow(dt, proj, CommandKind.Second, "Unknown project type. Embed licensing information according to "+ProductName+" documentation") ;
					continue ;
				}

				Reference r = ProjectHelper.GetReference(proj, "JallaRel." + ProductShortName) ;
				// The licx items are passed on to the type-specific checks, which examine each
				// file; more than one file also adds a warning here.
				ProjectItem[] items = ProjectHelper.GetProjectItems(proj, "licenses.licx") ;
				if (items!=null && items.Length>1)
				{
					AddRow(dt, proj, CommandKind.Second, "Project has " + items.Length.ToString() + " licenses.licx files.") ;
				}
				
				// The output type decides the check: Second and Fourth get the application checks,
				// Third the library checks, Eighth the library checks with isService set, Fifth
				// the web checks, and all others a generic warning.
				DesignerStage projectType = GetProjectType(proj) ;
				switch (projectType)
				{
					case DesignerStage.First :
						AddRow(dt, proj, CommandKind.Second, "Unknown project type. Embed licensing information according to "+ProductName+" documentation") ;
						break ;
					case DesignerStage.Second :
					case DesignerStage.Fourth :
						CheckWindowsApplication(dt, proj, r, items) ;
						break ;
					case DesignerStage.Third :
						CheckWindowsDynamicLibrary(dt, proj, r, items, false) ;
						break ;
					case DesignerStage.Eighth :
						CheckWindowsDynamicLibrary(dt, proj, r, items, true) ;
						break ;
					case DesignerStage.Fifth :
						CheckWeb(dt, proj, r, items) ;
						break ;
					default :
						AddRow(dt, proj, CommandKind.Second, "Unknown project type. Embed licensing information according to "+ProductName+" documentation") ;
						break ;
				}
			}
			// An empty table gets one informational row, so the report is never blank.
			if (dt.Rows.Count == 0)
			{
				AddRow(dt, null, CommandKind.First, "There is no opened projects.");
			}

			// Only the first scan sizes the whole form; later scans keep the form size and shrink
			// the new control by 3 pixels each way.
			if (lvItems == null)
			{
				PrepareInfoControl();
				lvItems.DisplayItems(dt);
				// The form grows or shrinks by the difference between the placeholder grid and the
				// message area of the control; the height is then clamped to 250..500, so a
				// computed 620 becomes 500 and 180 becomes 250.
				Size size = Size - dataGridView2.Size + lvItems.lbMessage.Size;
				size.Height = Math.Max(250, Math.Min(500, size.Height));
				this.Size = size ;
				lvItems.Progress(false) ;
			}
			else
			{
				PrepareInfoControl();
				lvItems.DisplayItems(dt);
				lvItems.Size -= new Size(3,3);
				lvItems.Progress(true) ;
			}

			// Centers the control horizontally but keeps its vertical position.
			lvItems.Location = new Point((ClientSize.Width - lvItems.Width) / 2, lvItems.Location.Y);
			// Moves both buttons so that the help button's right edge ends one pixel past the
			// control's right edge; with the control at left 8 and width 678 and help at left 610
			// and width 75, delta is 2 and help moves to 612.
			int delta = lvItems.Width + lvItems.Left - btnHelp.Left - btnHelp.Width + 1;
			btnHelp.Left += delta;
			btnClose.Left += delta;
			// Centers the buttons vertically in the space between the control's bottom and the
			// bottom of the client area.
			btnHelp.Top = (ClientSize.Height - lvItems.Bottom - btnHelp.Height) / 2 + lvItems.Bottom + 1;
			btnClose.Top = btnHelp.Top ;
		}
		#endregion

		/// <summary>
		/// Maps the project's OutputType and WebSiteType properties to a DesignerStage value that
		/// ScanProjects switches on.
		/// </summary>
		private static DesignerStage GetProjectType(EnvDTE.Project proj)
		{
			DesignerStage ret = DesignerStage.First;
			
			object property;
			property = ProjectHelper.GetProperty(proj.Properties, "OutputType");
			bool isService = false;
			// The property must be a boxed int; a missing or differently typed OutputType leaves
			// First, which ScanProjects reports as unknown.
			if (property != null && property.GetType() == typeof(int))
			{
				switch ((int) property)
				{
					case 0:
						ret = (isService ? DesignerStage.Sixth : DesignerStage.Second) ;
						break;
					case 1:
						ret = (isService ? DesignerStage.Sixth : DesignerStage.Fourth) ;
						break;
					case 2:
						ret = (isService ? DesignerStage.Seventh : DesignerStage.Third) ;
						break;

				}
			}
			// Any int WebSiteType overrides the OutputType result, so a web site is classed as
			// Fifth whatever its OutputType is.
			property = ProjectHelper.GetProperty(proj.Properties, "WebSiteType");
			if (property != null && property.GetType() == typeof(int))
			{
				ret = DesignerStage.Fifth ;
			}
			return ret ;
		}
		
		/// <summary>
		/// Adds a row without a repair action: ConnectionStage.First and no file or parameter.
		/// </summary>
		private static void AddRow(DataTable table, object project, CommandKind msgType, string msgText)
		{
			AddRow(table, project, msgType, msgText, ConnectionStage.First, null, null);
		}
		
		private static void AddRow(DataTable table, object project, CommandKind msgType, string msgText, ConnectionStage action, string fileName, object param1)
		{
			// Uses object.Equals on the Type, Description and Project cells and returns without
			// adding when all three match an existing row, so checks that run several times for a
			// project do not repeat their message.
			for (int i = 0 ; i < table.Rows.Count ; i++)
			{
				DataRow row = table.Rows[i] ;
				if (Equals(row["Type"], (int) msgType) && Equals(row["Description"], msgText) && Equals(row["Project"], project))
					return ;
			}

			DataRow newRow = table.NewRow() ;
			newRow["Type"] = (int) msgType ;
			newRow["Description"] = msgText ;
			// Null arguments are stored as DBNull.Value because DataRow cells are not set to null.
			newRow["Project"] = project == null ? DBNull.Value : project ;
			newRow["Action"] = (int) action ;
			newRow["File"] = fileName != null ? (object) fileName : (object) DBNull.Value;
			newRow["Parameter1"] = param1 == null ? DBNull.Value : param1;
			table.Rows.Add(newRow) ;
		}

		#region Web procedures
		/// <summary>
		/// Reports the licenses.licx state of a web project and then always checks its compiled
		/// App_Licenses.dll.
		/// </summary>
		private void CheckWeb(DataTable dt, EnvDTE.Project proj, Reference reference, EnvDTE.ProjectItem[] items)
		{
			int res = CheckLineConnectionLicx(dt, proj, reference, false, items);
			// -1 means no licx file named the connection type; that row carries action Second,
			// which lvItems_Click handles with the license wizard, while result 1 relies on the
			// rows the licx check already added.
			if (res == -1)
			{
				AddRow(dt, proj, CommandKind.Second, "The web project does not have JallaRel license.", ConnectionStage.Second, null, null);
			}
			else if (res == 0)
			{
				AddRow(dt, proj, CommandKind.First, "The project has correct licenses.licx file.");
			}

			TraceLicResourceInProject(dt, proj, reference, items);
		}

		/// <summary>
		/// Finds the top-level "bin" folder, matched case-insensitively, and checks each
		/// App_Licenses.dll found under it.
		/// </summary>
		private void TraceLicResourceInProject(DataTable dt, Project proj, Reference reference, ProjectItem[] items)
		{
			ProjectItem appDataProjectItem = null;
			for (int i = 1 ; i <= proj.ProjectItems.Count ; i++)
			{
				ProjectItem item = proj.ProjectItems.Item(i) ;
				if (item.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "bin")
				{
					appDataProjectItem = item ;
					break ;
				}
			}
			ProjectItem[] licDlls = null ;
			if (appDataProjectItem != null)
			{
				licDlls = ProjectHelper.GetProjectItems(appDataProjectItem, "App_Licenses.dll");
			}
			if (licDlls != null && licDlls.Length > 1)
			{
				AddRow(dt, proj, CommandKind.Second, "The project has " + licDlls.Length.ToString() + " App_Licenses.dll files.") ;
			}
			
			// A project with no bin folder or no App_Licenses.dll gets one warning and no further
			// rows from this method.
			if (licDlls == null)
			{
				AddRow(dt, proj, CommandKind.Second, "The web project does not have App_Licenses.dll file. Choose \"Build Runtime Licenses\" from the popup menu of the licenses.licx file to produce App_Licenses.dll.") ;
				return ;
			}

			for (int i = 0 ; i < licDlls.Length ; i++)
			{
				ProjectItem item = licDlls[i];
				string fileName = ProjectHelper.GetProperty(item.Properties, "FullPath") as string;
				Stream stream = GetLicResourceFromFile(dt, proj, fileName);
				if (stream != null)
				{
					string data;
					string assemblyFriendlyName = null;
					// Both the reader and IsLicensed return 0 on success, so IsLicensed runs only
					// when reading worked, and the same switch below turns a nonzero code from
					// either call into text.
					int n = LicenseResourceReader.InstanceAux.LoadFromStream(stream, "APP_LICENSES.DLL", this.LicensedType.AssemblyQualifiedName, out data);
					if (n ==0)
						n = LicenseChecker.GetInstance().IsLicensed(data, "App_Licenses", true, out assemblyFriendlyName);
					if (n != 0)
					{
						string strMsg ;
						switch (n)
						{
							case 1:
								strMsg = "App_Licenses.dll file has no information about "+ ProductName +".";
								break;
							case 2:
								strMsg = "License is not valid in App_Licenses.dll file." ;
								break;
							case 3:
								strMsg = "License is expired in App_Licenses.dll file." ;
								break ;
							default :
								strMsg = LicenseChecker.GetInstance().GetSummary(n, assemblyFriendlyName);
								break ;
						}
						AddRow(dt, proj, CommandKind.Third, strMsg);
					}
					else
					{
						AddRow(dt, proj, CommandKind.First, "The project has correct license in App_Licenses.dll file.");
					}
				}
			}
		}

		#region Windows Dynamic Library/Window/Service procedures
		/// <summary>
		/// Library checks: licx and resource files first, and the compiled output only when the
		/// project references the product assembly.
		/// </summary>
		private void CheckWindowsDynamicLibrary(DataTable dt, EnvDTE.Project proj, Reference reference, EnvDTE.ProjectItem[] items, bool isService)
		{
			CheckLibraryUsage(dt, proj, reference, items, isService);
			if (reference != null)
				CheckLicenseInCompiledApplication(dt, proj);
		}

		private void CheckLibraryUsage(DataTable dt, EnvDTE.Project proj, Reference reference, EnvDTE.ProjectItem[] items, bool isService)
		{
			// With no licx items the loop still runs once with a null item, which
			// CheckOnefileLineConnectionLicx answers with -1.
			for (int j = items == null ? 1 : items.Length, ll=0 ; ll < j; ll++)
			{
				ProjectItem item = items == null ? null : items[ll];
				// A project without the product reference may accept a short licx entry, so
				// isDefaultAccepted is set exactly when the reference is missing.
				int licxResult = CheckOnefileLineConnectionLicx(dt, proj, reference, reference == null, item);
				int resourceResult = CheckLicensesConfig(dt, proj);
				if (licxResult == 0)
				{
					AddRow(dt, proj, CommandKind.First, "The project has correct licenses.licx file.");
				}
				if (resourceResult == 0)
				{
					AddRow(dt, proj, CommandKind.First, "The project has correct license in *.licenses recourse.");
				}
				if (reference == null)
				{
					AddRow(dt, proj, CommandKind.First, "License is not needed. The library does not have reference to JallaRel." + ProductShortName + ".");
					// Returns from the whole method, so no later licx items are visited for this
					// project.
					return ;
				}
				if (!isService)
				{
					ArrayList usedBy = new ArrayList();
					string[] configEntries = null;
					string licxFileName = null;
					if (item != null)
					{
						licxFileName = ProjectHelper.GetProperty(item.Properties, "FullPath") as string;
						// The applications listed for this licx file are the names a dependent
						// project's output is matched against.
						configEntries = LicenseChecker.GetInstance().GetLicensedApplications(licxFileName);
					}
					ArrayList dependentProjects = new ArrayList();
					ProjectHelper.GetDependentProjects(objSolution, proj, dependentProjects);
					if (dependentProjects.Count == 0)
					{
						AddRow(dt, proj, CommandKind.Second, "The library has a reference to JallaRel." + ProductShortName + " but cannot check if the library is used by an additional executable.", ConnectionStage.Fourth, null, null);
						// Returns from the whole method when no project in the solution depends on
						// this one.
						return ;
					}
					for (int i = 0 ; i < dependentProjects.Count ; i++)
					{
						Project usingProject = dependentProjects[i] as Project;
						string outputFileName = ProjectHelper.GetProperty(usingProject.Properties, "OutputFileName") as string;
						// configState is -1 when there are no listed applications, 0 when the
						// dependent output is not listed, and 1 when it is listed, compared
						// case-insensitively.
						int configState = -1;
						if (configEntries != null && configEntries.Length > 0)
						{
							configState = 0;
							if (outputFileName != null)
							{
								for (int k = 0 ; k < configEntries.Length ; k++)
								{
									if (string.Compare(configEntries[k], outputFileName, true) == 0)
									{
										configState = 1;
										break;
									}
								}
							}
						}
						bool isLicensed = true;
						// A listed dependent counts as licensed if the library has a correct licx
						// or resource; otherwise the dependent project's own licx and resource are
						// checked.
						if (configState <= 0 || (licxResult != 0 && resourceResult != 0))
						{
							Reference usingReference = ProjectHelper.GetReference(usingProject, "JallaRel." + ProductShortName);
							ProjectItem[] usingItems = ProjectHelper.GetProjectItems(usingProject, "licenses.licx");
							isLicensed = CheckLineConnectionLicx(dt, usingProject, usingReference, usingReference == null, usingItems) == 0 || CheckLicensesConfig(dt, usingProject) == 0;
						}
						if (isLicensed)
						{
							usedBy.Add(outputFileName);
						}
						else
						{
							// Each failing dependent can add up to two rows: one when the library
							// has neither licx link nor resource, and one for the state of the
							// application list.
							if (licxResult == -1 && resourceResult == -1)
							{
								AddRow(dt, proj, CommandKind.Third, "The library is used by " + usingProject.Name + " but licenses.licx is not found in " + proj.Name + ".", ConnectionStage.Fourth, licxFileName, item);
							}
							if (configState == -1)
							{
								AddRow(dt, proj, CommandKind.Third, "The library is used by " + usingProject.Name + " but licenses.config is not found in " + proj.Name + ".", ConnectionStage.Fourth, licxFileName, item);
							}
							else if (configState == 0)
							{
								AddRow(dt, proj, CommandKind.Third, "The library is used by " + usingProject.Name + " but licenses.config does not have a reference.", ConnectionStage.Third, licxFileName, item);
							}
						}
					}
					string usedByText = "";
					for (int i = 0 ; i < usedBy.Count ; i++)
					{
						if (usedByText != "")
							usedByText += ", ";
						usedByText += (string) usedBy[i];
					}
					if (configEntries != null)
					{
						// The usage list is wrapped in ", " on both sides so that IndexOf finds
						// whole entries.
						string upperUsedBy = ", " + usedByText.ToUpper(System.Globalization.CultureInfo.InvariantCulture) + ", ";
						// Listed applications not already among the licensed dependents are
						// appended, so the final row names both sources once each.
						for (int k = 0 ; k < configEntries.Length ; k++)
						{
							if (upperUsedBy.IndexOf(", " + configEntries[k].ToUpper(System.Globalization.CultureInfo.InvariantCulture) + ", ") < 0)
							{
								if (usedByText != "")
									usedByText += ", ";
								usedByText += configEntries[k];
							}
						}
					}
					if (usedByText != "")
					{
						AddRow(dt, proj, CommandKind.First, "The library can be used by " + usedByText + ".");
					}
				}
			}
		}

		/// <summary>
		/// Finds the built output file of the active configuration and checks the license resource
		/// embedded in it.
		/// </summary>
		private void CheckLicenseInCompiledApplication(DataTable dt, EnvDTE.Project proj)
		{
			string outputFileName = ProjectHelper.GetProperty(proj.Properties, "OutputFileName") as string;
			string outputPath = ProjectHelper.GetProperty(proj.ConfigurationManager.ActiveConfiguration.Properties, "OutputPath") as string ;
			string fileName ;
			// A rooted OutputPath is used as is; a relative one is joined to the project's
			// FullPath, so FullPath "proj", OutputPath "bin\Debug" and OutputFileName "Lib.dll"
			// give "proj\bin\Debug\Lib.dll".
			if (Path.IsPathRooted(outputPath))
			{
				fileName = Path.Combine(outputPath, outputFileName);
			}
			else
			{
				fileName = Path.Combine(ProjectHelper.GetProperty(proj.Properties, "FullPath") as string, Path.Combine(outputPath, outputFileName));
			}
			string assemblyName = Path.GetFileNameWithoutExtension(outputFileName) ;
			if (!File.Exists(fileName))
			{
				AddRow(dt, proj, CommandKind.Second, "Cannot check license information in the compiled module, file does not exist: " + fileName);
				return ;
			}
			Stream stream = GetLicResourceFromFile(dt, proj, fileName);
			if (stream == null)
				return ;
			string data;
			string assemblyFriendlyName = null;
			// The resource is looked up by the upper-cased output file name, and the assembly name
			// without extension is passed to IsLicensed.
			int n = LicenseResourceReader.InstanceAux.LoadFromStream(stream, outputFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), this.LicensedType.AssemblyQualifiedName, out data);
			if (n ==0)
				n = LicenseChecker.GetInstance().IsLicensed(data, assemblyName, true, out assemblyFriendlyName);
			if (n != 0)
			{
				string strMsg;
				switch (n)
				{
					case 2:
						strMsg = "License is not valid in " + fileName + " file.";
						break;
					case 3:
						strMsg = "License is expired in " + fileName + " file.";
						break;
					default:
						strMsg = LicenseChecker.GetInstance().GetSummary(n, assemblyFriendlyName) ;
						break;
				}
				AddRow(dt, proj, CommandKind.Third, "Error in the compiled module: " + strMsg);
			}
			else
			{
				AddRow(dt, proj, CommandKind.First, "The compiled module has correct license information.");
			}
		}

		/// <summary>
		/// Runs the same steps as CheckLicenseInCompiledApplication on the compiled output;
		/// CheckWindowsApplication calls this one.
		/// </summary>
		private void CheckLicenseInCompiledExecutable(DataTable dt, EnvDTE.Project proj)
		{
			string outputFileName = ProjectHelper.GetProperty(proj.Properties, "OutputFileName") as string;
			string outputPath = ProjectHelper.GetProperty(proj.ConfigurationManager.ActiveConfiguration.Properties, "OutputPath") as string ;
			string fileName ;
			if (Path.IsPathRooted(outputPath))
			{
				fileName = Path.Combine(outputPath, outputFileName);
			}
			else
			{
				fileName = Path.Combine(ProjectHelper.GetProperty(proj.Properties, "FullPath") as string, Path.Combine(outputPath, outputFileName));
			}
			string assemblyName = Path.GetFileNameWithoutExtension(outputFileName) ;
			if (!File.Exists(fileName))
			{
				AddRow(dt, proj, CommandKind.Second, "Cannot check license information in the compiled module, file does not exist: " + fileName);
				return ;
			}
			Stream stream = GetLicResourceFromFile(dt, proj, fileName);
			if (stream == null)
				return ;
			string data;
			string assemblyFriendlyName = null;
			int n = LicenseResourceReader.InstanceAux.LoadFromStream(stream, outputFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), this.LicensedType.AssemblyQualifiedName, out data);
			if (n ==0)
				n = LicenseChecker.GetInstance().IsLicensed(data, assemblyName, true, out assemblyFriendlyName);
			if (n != 0)
			{
				string strMsg;
				switch (n)
				{
					case 2:
						strMsg = "License is not valid in " + fileName + " file.";
						break;
					case 3:
						strMsg = "License is expired in " + fileName + " file.";
						break;
					default:
						strMsg = LicenseChecker.GetInstance().GetSummary(n, assemblyFriendlyName) ;
						break;
				}
				AddRow(dt, proj, CommandKind.Third, "Error in the compiled module: " + strMsg);
			}
			else
			{
				AddRow(dt, proj, CommandKind.First, "The compiled module has correct license information.");
			}
		}

		/// <summary>
		/// Application checks: licx links and .licenses resources, and the compiled executable when
		/// either source was found.
		/// </summary>
		private void CheckWindowsApplication(DataTable dt, EnvDTE.Project proj, Reference reference, EnvDTE.ProjectItem[] items)
		{
			int r = CheckLineConnectionLicx(dt, proj, reference, reference == null, items);
			int n = CheckLicensesConfig(dt,proj);
			// Neither source found is fine without the product reference and an error with it;
			// that error row offers action Second, the license wizard.
			if (r == -1 && n == -1)
			{
				if (reference == null)
				{
					AddRow(dt, proj, CommandKind.First, "License is not needed. Application does not have a reference to JallaRel." + ProductShortName + ".");
				}
				else
				{
					AddRow(dt, proj, CommandKind.Third, "The executable has a reference to JallaRel." + ProductShortName + ". It must have license information inside.", ConnectionStage.Second, null, null);
				}
			}
			else
			{
				if (r == 0)
				{
					AddRow(dt, proj, CommandKind.First, "The project has correct licenses.licx file.");
				}
				if (n == 0)
				{
					AddRow(dt, proj, CommandKind.First, "The project has correct license resource.");
				}
			}
			
			// When both checks return -1, nothing in the project can have been compiled in, so the
			// compiled file is not examined.
			if (r != -1 || n != -1)
			{
				CheckLicenseInCompiledExecutable(dt, proj) ;
			}
		}

		/// <summary>
		/// Return 0 if license Resource is OK. 1 if error in the resource
		/// else return -1.
		/// </summary>
		private int CheckLicensesConfig(DataTable dt, EnvDTE.Project proj)
		{
			bool result = false;
			bool resultgood = false;
			// Without an OutputFileName property there is no resource name to look for, so the
			// result is "not found".
			string outputFileName = ProjectHelper.GetProperty(proj.Properties, "OutputFileName") as string;
			if (outputFileName == null)
				return -1 ;
			string assemblyName = Path.GetFileNameWithoutExtension(outputFileName) ;
			ProjectItem[] items = ProjectHelper.GetProjectItems(proj, outputFileName + ".licenses", true);

			for (int j = items == null ? 0 : items.Length, ll=0 ; ll < j; ll++)
			{
				ProjectItem item = items[ll];
				string fileName = ProjectHelper.GetProperty(item.Properties, "FullPath") as string;
				if (fileName == null)
					continue ;
				object property = ProjectHelper.GetProperty(item.Properties, "BuildAction");
				// A Build Action other than 3 gets a row with action Fifth, which lvItems_Click
				// repairs by setting it to 3.
				if (property != null && property.GetType() == typeof(int) && (int) property != 3)
				{
					AddRow(dt, proj, CommandKind.Third, "Build Action must be \"Embedded Resource\" for " + fileName + " file.", ConnectionStage.Fifth, fileName, item) ;
				}

				FileStream fs = null ;
				try
				{
					fs = new FileStream(fileName, FileMode.Open, FileAccess.Read) ;
				}
				catch (Exception)
				{
					// An unreadable file adds a row but changes neither result flag.
					AddRow(dt, proj, CommandKind.Third, "Cannot read from file " + fileName + ".") ;
				}
				if (fs != null)
				{
					try
					{
						string data;
						string assemblyFriendlyName = null;

						int n = LicenseResourceReader.InstanceAux.LoadFromStream(fs, outputFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), this.LicensedType.AssemblyQualifiedName, out data);
						if (n == 0)
							n = LicenseChecker.GetInstance().IsLicensed(data, assemblyName, true, out assemblyFriendlyName);
						// Code 1 does not count as having a resource, so with two files returning
						// 2 and 1 the method returns 1, and with a single file returning 1 it
						// returns -1.
						if (n != 1)
							result = true;
						if (n != 0)
						{
							string strMsg;
							switch (n)
							{
								case 2:
									strMsg = "License is not valid in " + fileName + " file.";
									break;
								case 3:
									strMsg = "License is expired in " + fileName + " file.";
									break;
								default:
									strMsg = LicenseChecker.GetInstance().GetSummary(n, assemblyFriendlyName);
									break;
							}
							AddRow(dt, proj, CommandKind.Third, strMsg);
						}
						else
						{
							resultgood = true;
						}
					}
					finally
					{
						// The stream is closed in the finally block, so a throwing reader or
						// checker does not leave the file open.
						fs.Close();
					}
				}
			}

			if (result == false)
				return -1 ;
			if (!resultgood)
				return 1;
			return 0;
		}

		/// <summary>
		/// Returns 2 when the first AssemblyConfiguration attribute contains "trial", 1 when it
		/// contains "standard", and 0 otherwise or for a null assembly; "trial" is tested first, so
		/// a value containing both words gives 2.
		/// </summary>
		private int IsCommercial(Assembly a)
		{
			if (a == null)
				return 0 ;
			object[] customAttributes = a.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true) ;
			if (customAttributes != null && customAttributes.Length > 0)
			{
				if (((AssemblyConfigurationAttribute) customAttributes[0]).Configuration.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf("trial") >= 0)
					return 2 ;
				else if (((AssemblyConfigurationAttribute) customAttributes[0]).Configuration.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf("standard") >= 0)
					return 1 ;
				else
					return 0 ;
			}
			return 0 ;
		}

		/// <summary>
		/// Returns the first AssemblyConfiguration value, or "" for a null assembly or one without
		/// the attribute.
		/// </summary>
		private string AssemblyConfiguration(Assembly a)
		{
			if (a == null)
				return "" ;
			object[] customAttributes = a.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true) ;
			if (customAttributes != null && customAttributes.Length > 0)
			{
				return ((AssemblyConfigurationAttribute) customAttributes[0]).Configuration;
			}
			return "" ;
		}

		/// <summary>
		/// Combines the results of all licx files: -1 when no file named the connection type, 1
		/// when any file reported a problem, and 0 otherwise; files returning -1 and 0 give 0, and
		/// -1 and 1 give 1.
		/// </summary>
		private int CheckLineConnectionLicx(DataTable dt, EnvDTE.Project proj, Reference reference, bool isDefaultAccepted, EnvDTE.ProjectItem[] items)
		{
			bool result = false;
			bool resultgood = true;
			for (int j = items == null ? 1 : items.Length, ll=0 ; ll < j; ll++)
			{
				ProjectItem item = items == null ? null : items[ll];
				int n = CheckOnefileLineConnectionLicx(dt, proj, reference, isDefaultAccepted, item);
				if (n != -1) result = true ;
				if (n == 1) resultgood = false;
			}

			if (result == false)
				return -1 ;
			if (!resultgood)
				return 1;
			return 0;
		}

		/// <summary>
		/// Checks one licenses.licx file: -1 when no line names the connection type, 0 when such
		/// lines have no problems, and 1 when any problem row was added or reading failed.
		/// </summary>
		private int CheckOnefileLineConnectionLicx(DataTable dt, EnvDTE.Project proj, Reference reference, bool isDefaultAccepted, EnvDTE.ProjectItem item)
		{
			if (item == null)
				return -1 ;
			bool result = false;
			object property = ProjectHelper.GetProperty(item.Properties, "BuildAction");
			string fileName = ProjectHelper.GetProperty(item.Properties, "FullPath") as string;
			if (property != null && property.GetType() == typeof(int) && (int) property != 3)
			{
				AddRow(dt, proj, CommandKind.Third, "Build Action must be \"Embedded Resource\" for licenses.licx file.", ConnectionStage.Fifth, fileName, item) ;
			}
			try
			{
				// Unsaved editor changes are written first so the file read from disk matches what
				// is open in the editor.
				if (item.IsDirty)
					item.Save(fileName);
			
				StreamReader reader = new  StreamReader(fileName) ;
				bool IsLinkToLineConnection = false;
				try
				{
					string line ;
					while (null != (line = reader.ReadLine()))
					{
						if (line == "")
							continue ;
						// Splitting on commas with empty parts removed gives type, assembly,
						// version, culture and token parts;
						// "JallaRel.<short>.<component>Connection, JallaRel.<short>" gives two
						// parts and passes unless isDefaultAccepted is set.
						string[] parts = line.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length < 1)
							continue ;
						string typeName = parts[0].Trim();

						if (typeName == "JallaRel." + ProductShortName + "." + ComponentName + "Connection")
						{
							IsLinkToLineConnection = true ;

							if (parts.Length < 2 || parts[1].Trim() != "JallaRel." + ProductShortName)
							{
								AddRow(dt, proj, CommandKind.Third, "Invalid link to JallaRel." + ProductShortName + "." + ComponentName + "Connection in licenses.licx file.", ConnectionStage.Second, fileName, item) ;
								result = true;
							}
							else
							{
								if (parts.Length != 2)
								{
									// A version that differs from ExpectedVersion but equals a
									// non-zero version of the project's reference is reported as
									// an error; any other differing version only as a warning.
									if (parts.Length >= 3 && parts[2].Trim().StartsWith("Version") && parts[2].Trim() != "Version=" + ExpectedVersion)
									{
										if (reference != null && reference.Version != "0.0.0.0" && parts[2].Trim() == "Version=" + reference.Version)
										{
											AddRow(dt, proj, CommandKind.Third, "Wrong JallaRel." + ProductShortName + " version in licenses.licx file.", ConnectionStage.Second, fileName, item);
										}
										else
										{
											AddRow(dt, proj, CommandKind.Second, "Possibly JallaRel." + ProductShortName + " version is wrong in licenses.licx file.", ConnectionStage.First, fileName, item);
										}
										result = true;
									}
									// A full entry must have exactly five parts, with neutral
									// culture and this public key token as the fourth and fifth
									// parts.
									if (parts.Length != 5 || parts[3].Trim() != "Culture=neutral" || parts[4].Trim() != "PublicKeyToken=09af7300eec23701")
									{
										AddRow(dt, proj, CommandKind.Third, "Invalid link to JallaRel." + ProductShortName + "." + ComponentName + "Connection in licenses.licx file.", ConnectionStage.Second, fileName, item) ;
										result = true;
									}
								}
								if (isDefaultAccepted && parts.Length <= 2)
								{
									AddRow(dt, proj, CommandKind.Third, "Project does not have a reference to JallaRel." + ProductShortName + ". It is recommended to write a complete link to JallaRel." + ProductShortName + "." + ComponentName + "Connection in the licenses.licx file.", ConnectionStage.Second, fileName, item) ;
									result = true ;
								}
							}

							// Spaces are checked on the raw line, because the part comparisons
							// above use trimmed values and would not see them.
							if (((line.Length >= 1 && line[0] == ' ') || line[line.Length-1] == ' '))
							{
								AddRow(dt, proj, CommandKind.Third, "Link to JallaRel." + ProductShortName + "." + ComponentName + "Connection must have no leading and trailing spaces in the licenses.licx file.", ConnectionStage.Second, fileName, item) ;
								result = true;
							}
						}
					}
				}
				finally
				{
					if (reader != null)
						reader.Close() ;
				}
				
				if (!IsLinkToLineConnection)
				{
					// This return happens inside the try, so a Build Action row may exist even
					// when the result is -1.
					return -1 ;
				}
			}
			catch (Exception E)
			{
				AddRow(dt, proj, CommandKind.Third, E.Message) ;
				result = true ;
			}

			if (result == false)
				return 0 ;
			return 1 ;
		}
		#endregion
		#endregion
		/// <summary>
		/// Loads the file through AssemblyLoader in a separate AppDomain and returns its license
		/// resource bytes as a MemoryStream, or null after adding a row.
		/// </summary>
		private Stream GetLicResourceFromFile(DataTable dt, EnvDTE.Project proj, string fileName)
		{
			AssemblyLoader assemblyLoader;
			AppDomain appDomain = AssemblyLoader.LoadAssembly(fileName, out assemblyLoader);
			try
			{
				string retFileName = assemblyLoader.AssemblyFileName ;
				string assemblyName = Path.GetFileNameWithoutExtension(retFileName);
				string extension = Path.GetExtension(retFileName).ToUpper(System.Globalization.CultureInfo.InvariantCulture) ;
				string abcResourceName ;
				byte[] licRes ;
				// The resource name is the file name plus ".licenses"; for another extension,
				// "Lib.tmp" first tries "Lib.exe.licenses" and then "Lib.dll.licenses".
				if (extension == ".EXE" || extension == ".DLL")
				{
					abcResourceName = retFileName + ".licenses" ;
					licRes = assemblyLoader.GetAssemblyLicenseResource(abcResourceName);
				}
				else
				{
					retFileName = assemblyName + ".exe";
					abcResourceName = retFileName + ".licenses" ;
					licRes = assemblyLoader.GetAssemblyLicenseResource(abcResourceName);
					if (licRes == null)
					{
						retFileName = assemblyName + ".dll";
						abcResourceName = retFileName + ".licenses" ;
						licRes = assemblyLoader.GetAssemblyLicenseResource(abcResourceName);
					}
				}
				if (licRes == null)
				{
					AddRow(dt, proj, CommandKind.Second, "The compilled module does not have license information.");
					return null ;
				}
				
				return new MemoryStream(licRes) ;
				
			}
			catch (Exception ex)
			{
				AddRow(dt, proj, CommandKind.Third, ex.Message);
			}
			finally
			{
				// The AppDomain is unloaded on every path, including the successful return.
				AppDomain.Unload(appDomain);
			}
			return null ;
		}
		#endregion

		/// <summary>
		/// Entry point: the DTE object must be stored before scanning because ScanProjects reads
		/// its Solution; a scan error is shown and rethrown, and the modal dialog then does not
		/// open.
		/// </summary>
		public void ShowLicenseInformation(EnvDTE._DTE DTEApplication)
		{
			this.MDEApplication = DTEApplication;
			try
			{
				ScanProjects();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, ProductName);
				throw ;
			}
			ShowDialog();
		}

		private Type LicensedType
		{
			get { return OwnerType ; }
		}

		private void DesignForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F1 runs the same handler as the help button.
			if ((System.Windows.Forms.Keys) e.KeyCode == Keys.F1)
			{
				HelpButton_Click(null, null);
			}
		}

		private void HelpButton_Click(object sender, System.EventArgs e)
		{
			// Help is shown only with a non-empty topic URL and a DTE object whose "Help" object
			// implements IHelp; otherwise nothing happens.
			if (HelpTopicUrl != null && HelpTopicUrl != string.Empty && MDEApplication != null)
			{
				Microsoft.VisualStudio.Help.Interop.IHelp help = MDEApplication.GetObject("Help") as Microsoft.VisualStudio.Help.Interop.IHelp ;
				if (help != null)
				{
					help.DisplayTopicFromURL(HelpTopicUrl);
				}
			}
		}
	}
}
