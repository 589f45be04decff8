/*
 * Oracle add-in for Visual Studio built on AddinBase, supplying product metadata, help, wizards,
 * the host form, toolbox items and the database-tools helper. GetAddinInfo builds a fresh
 * AddinInfo on each call, and the launch methods call it again just to take the product name for
 * message box captions. The three wizard launchers share one pattern. Each resolves the current
 * designer, project and file through VsIdeProject.GetCurrentProject and stops with a warning when
 * no project is selected. Otherwise it hands off to a launcher service and reports any exception
 * in an error box.
 */
using System;
using System.IO;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

using JallaRel.Data;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;
using JallaRel.Oracle.Wizards;

using JallaRel.Common;
using JallaRel.Common.Addin;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Addin
{
    internal class OracleAddin : AddinBase
    {
        public OracleAddin(EnvDTE._DTE dte)
            : base(dte)
        {
        }

        internal override AddinInfo GetAddinInfo()
        {
            const string version = "4.70.35.0";
            AddinInfo info = new AddinInfo();
            info.FeedbackUrl = String.Format("http://feedback.example/oranet/feedback/?pn=OraDirect%20.NET&pv={0}&pe=Professional&pt=yes&pp=FW2.0&s=2", version.Substring(0, version.IndexOf('.', 3)));
            info.g = "Oracle";
            info.h = "Oracle";
            info.Version = version;
            info.ProductName = "OraDirect .NET";
            info.RegistryKey = @"Software\JallaRel\OraDirect";
            info.MenuCaption = "O&racle";
            info.ShortName = "OraDirect";
            // Assembly-qualified type names, so each entry names both the type and the assembly it
            // is loaded from.
            info.ToolboxTypeNames = new String[] {
				"JallaRel.Oracle.OracleConnection, JallaRel.Oracle",
				"JallaRel.Oracle.OracleCommand, JallaRel.Oracle",
				"JallaRel.Oracle.OracleDataAdapter, JallaRel.Oracle",
				"JallaRel.Oracle.OracleCommandBuilder, JallaRel.Oracle",
				"JallaRel.Oracle.OracleScript, JallaRel.Oracle",
				"JallaRel.Oracle.OracleDataTable, JallaRel.Oracle",
				"JallaRel.Oracle.OracleDataSet, JallaRel.Oracle",
				"JallaRel.Oracle.OraclePackage, JallaRel.Oracle",
				"JallaRel.Oracle.OracleLoader, JallaRel.Oracle",
				"JallaRel.Oracle.OracleAlerter, JallaRel.Oracle",
				"JallaRel.Oracle.OraclePipe, JallaRel.Oracle",
				"JallaRel.Oracle.OracleTrace, JallaRel.Oracle",
				"JallaRel.Oracle.OracleQueue, JallaRel.Oracle",
				"JallaRel.Oracle.OracleQueueTable, JallaRel.Oracle",
				"JallaRel.Oracle.OracleQueueAdmin, JallaRel.Oracle",
				"JallaRel.Oracle.OracleMonitor, JallaRel.Oracle",
				"JallaRel.Oracle.Web.OracleDataSource, JallaRel.Oracle.Web",
				"JallaRel.Data.DataLink, JallaRel.Data"};
            return info;
        }

        internal override void ShowHelp()
        {
            // Help is obtained through DTE.GetObject; if no IHelp comes back, the method does
            // nothing.
            Microsoft.VisualStudio.Help.Interop.IHelp help = dte.GetObject("Help") as Microsoft.VisualStudio.Help.Interop.IHelp;
            if (help != null)
            {
                help.DisplayTopicFromURL("ms-help://JallaRel.Oracle/OraDirect/Overview.html");
            }
        }

        internal override void LaunchMigrationWizard()
        {
            try
            {
                IDesignerHost designer;
                IIdeProject project;
                string fileName;
                // Resolves the designer host, project and file name of whatever is active in the
                // IDE; a null project means nothing usable is selected.
                VsIdeProject.GetCurrentProject(dte, out designer, out project, out fileName);

                if (project == null)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to start wizard. No project selected.", GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }

                // Unlike the package and objects launchers, the migration launcher also receives
                // the DTE object.
                OracleMigrWizardLauncherService.ActivateMigrationWizard(dte, designer, project, fileName);
            }
            catch (Exception ex)
            {
                // Any exception from resolving the project or starting the wizard is shown to the
                // user instead of propagating into the IDE.
                System.Windows.Forms.MessageBox.Show(ex.Message, GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Follows the same steps as the migration wizard, but this launcher is not passed the dte
        /// object.
        /// </summary>
        internal void LaunchPackageWizard()
        {
            try
            {
                IDesignerHost designer;
                IIdeProject project;
                string fileName;
                VsIdeProject.GetCurrentProject(dte, out designer, out project, out fileName);
                if (project == null)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to start wizard. No project selected.", GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
                // Same flow as the migration wizard, ending in the package launcher service
                // without the DTE.
                OraclePackWizardLauncherService.ActivatePackageWizard(designer, project, fileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        internal void LaunchObjectsWizard()
        {
            try
            {
                IDesignerHost designer;
                IIdeProject project;
                string fileName;
                VsIdeProject.GetCurrentProject(dte, out designer, out project, out fileName);
                if (project == null)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to start wizard. No project selected.", GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
                // Same flow again, handing off to the objects launcher service.
                OracleObjectsWizardLauncherService.ActivateObjectsWizard(designer, project, fileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, GetAddinInfo().ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        protected override Form CreateHostForm()
        {
            HostForm form = new HostForm();
            // The host form gets an IDE wrapper built from the same DTE the add-in was created
            // with.
            form.SetIde(VsIde.Create(dte));
            return form;
        }

        protected override ToolboxItem CreateToolboxItem(Type toolboxItemType, Type componentType)
        {
            // DataLink always gets its own toolbox item class, whatever toolbox item type was
            // requested.
            if (componentType == typeof(DataLink))
                return new DataLinkToolboxItem();

            // The Visual Studio DataSet toolbox item type is matched by full name and constructed
            // by reflection with OracleDataSet as its component type, so that item produces an
            // Oracle dataset.
            if (toolboxItemType.FullName == "Microsoft.VSDesigner.Data.VS.DataSetToolboxItem")
                return (ToolboxItem)Activator.CreateInstance(toolboxItemType, new object[] { typeof(OracleDataSet) });

            // Every other combination uses the base class's default toolbox item creation.
            return base.CreateToolboxItem(toolboxItemType, componentType);
        }

        internal override void ShowLicenseDialog()
        {
            OpenLicenseDialog();
        }

        private void OpenLicenseDialog()
        {
            OracleLicenseDialogLauncherService.ShowLicenseDialog(dte);
        }

        public override DbToolsProviderHelper GetDbToolsHelper()
        {
            // Returns one shared helper instance instead of creating a helper per call.
            return OracleDbToolsProviderHelper.Instance;
        }
    }
}
