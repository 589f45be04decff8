/*
 * Loads the Oracle Visual Studio package into a VisualStudioHost and checks what it registers: the
 * object it provides as a service, its menu commands and its toolbox items. Run executes a command
 * while Dialogs.CloseWhenOpen closes the form it opens, and captures either the message box text
 * or the form title. The second test clears the DTE's solution before loading. It then replaces
 * the DTE service with another host's DTE that has a new project selected, and expects the config
 * command to open the package wizard.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Common.Addin;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class VisualStudioPackageTests
    {
        readonly VisualStudioHost vs = new VisualStudioHost();

        string Run(Action command)
        {
            string shown = null;
            // A message box is recognised by its type name, because its title is not the message;
            // for any other form the window title is kept.
            Dialogs.CloseWhenOpen(command, form => shown = form.GetType().Name == "MessageBoxForm" ? VisualStudioHost.MessageText(form) : form.Text);
            return shown;
        }

        [Fact]
        public void PackageLoadRegistersFactoryCommandsAndToolboxItems()
        {
            vs.LoadPackage();
            Assert.Equal("JallaRel.Oracle.Vs.DDEX.OracleProviderObjectFactory", vs.ProvidedService().GetType().FullName);
            // No project is selected in this fresh host, so the open command answers with the
            // no-project message instead of a wizard.
            Assert.Equal("Unable to start wizard. No project selected.", Run(() => vs.Invoke(VisualStudioHost.OpenCommandId)));
            Assert.NotNull(vs.MenuCommands.FindCommand(new CommandID(VisualStudioHost.CommandSet, VisualStudioHost.ConfigCommandId)));
            ToolboxItem[] items = vs.Toolbox.GetToolboxItems().Cast<ToolboxItem>().ToArray();
            Assert.Contains(items, i => i is DataLinkToolboxItem && i.TypeName == "JallaRel.Data.DataLink");
            Assert.Contains(items, i => i.GetType().Name == "DataSetToolboxItem" && i.TypeName == typeof(OracleDataSet).FullName);
            Assert.Contains(items, i => i.TypeName == typeof(OracleConnection).FullName);
        }

        [Fact]
        public void AddinRebuiltFromShellWhenDteHasNoSolution()
        {
            vs.Dte.Solution = null;
            vs.LoadPackage();
            VisualStudioHost later = new VisualStudioHost();
            // The second host only supplies a DTE whose solution has a project in a temp folder;
            // it never loads the package.
            later.SelectNewProject(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jallarel-vs-package-tests"));
            vs.Services.RemoveService(typeof(DTE));
            vs.Services.AddService(typeof(DTE), later.Dte);
            Assert.Equal("OraclePackage Wizard", Run(() => vs.Invoke(VisualStudioHost.ConfigCommandId)));
        }
    }
}
