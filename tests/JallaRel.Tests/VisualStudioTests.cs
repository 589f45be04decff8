/*
 * Drives the Oracle add-in's wizards inside a simulated Visual Studio host against a freshly
 * created database. OpenProject creates the object types through VsJob, keeps the connection
 * string, selects a new project in a temp folder and, if asked, opens a form designer. It must run
 * before a wizard is launched, or the wizards report that no project is selected. Run launches a
 * wizard while Dialogs.CloseWhenOpen hands the open form to a callback that steps or inspects it.
 * Run then returns the wizard title or the message box text. Some tests reach the object selection
 * page's non-public members by reflection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Common.Addin;
using JallaRel.Common.Design.WizardBase;
using JallaRel.Example;
using JallaRel.Oracle;
using JallaRel.Oracle.Addin;
using JallaRel.Oracle.Design;
using Xunit;

namespace JallaRel.Tests
{
    public class VisualStudioTests
    {
        readonly VisualStudioHost vs = new VisualStudioHost();
        /// <summary>
        /// xUnit creates a new instance for each test, so the GUID gives each test its own folder
        /// for generated files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "jallarel-vs-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by OpenProject and used afterwards to open the designer and, in one test, a second
        /// connection.
        /// </summary>
        string connectionString;

        void OpenProject(bool withDesigner)
        {
            using (OracleConnection connection = Database.Open())
            {
                VsJob.CreateTypes(connection);
                connectionString = connection.ConnectionString;
            }
            vs.SelectNewProject(folder);
            if (withDesigner)
                vs.OpenDesigner(connectionString);
        }

        /// <summary>Runs the command; gives the text of the message box, or the title of the wizard, that it opened.</summary>
        string Run(Action command, Action<Form> whileOpen = null)
        {
            string shown = null;
            Dialogs.CloseWhenOpen(command, form =>
            {
                // Wizard forms report their title; any other form is treated as a message box and
                // its message text is read.
                shown = form is Wizard || form is WizardForm ? form.Text : VisualStudioHost.MessageText(form);
                if (whileOpen != null)
                    whileOpen(form);
            });
            return shown;
        }

        [Fact]
        public void ObjectsWizardWritesWrappersOfCheckedTypesAndAttributes()
        {
            OpenProject(true);
            // The open wizard is stepped by VsJob, with its log written to TextWriter.Null and
            // discarded.
            Run(() => new OracleAddin(vs.Dte).LaunchObjectsWizard(), wizard => VsJob.StepObjectsWizard(wizard, TextWriter.Null));
            string address = File.ReadAllText(Path.Combine(folder, "ADDRESS.cs"));
            Assert.Contains("public const string OracleTypeName = \"SCOTT.ADDRESS\";", address);
            Assert.Contains("this.oracleObject[\"CITY\"]", address);
            Assert.Contains("this.oracleObject[\"STREET\"]", address);
            // ZIP must be absent from ADDRESS.cs, and PERSON.cs must have no attribute accessors,
            // matching what StepObjectsWizard leaves checked.
            Assert.DoesNotContain("ZIP", address);
            Assert.DoesNotContain("this.oracleObject[", File.ReadAllText(Path.Combine(folder, "PERSON.cs")));
            // Both generated files must also be added to the first project, in this order.
            Assert.Equal(new[] { "ADDRESS.cs", "PERSON.cs" }, vs.Dte.Solution.Projects.Item(1).ProjectItems.Cast<ProjectItem>().Select(i => i.Name));
        }

        [Fact]
        public void ObjectsWizardKeysTypesByOwnerAndQuotesNamesOracleWouldFold()
        {
            OpenProject(true);
            using (OracleConnection connection = new OracleConnection(connectionString))
            {
                connection.Open();
                // A quoted mixed-case type name with a quoted lowercase attribute and an unquoted
                // Y, which Oracle stores in upper case.
                Program.Execute(connection, "CREATE TYPE \"Point xy\" AS OBJECT (\"x\" NUMBER, Y NUMBER)");
            }
            string[] keys = null, attributes = null;
            Run(() => new OracleAddin(vs.Dte).LaunchObjectsWizard(), wizard =>
            {
                TreeView tree = Dialogs.Find<TreeView>(wizard, "tvObjects");
                // The keys are sorted ordinally: the double quote (0x22) sorts before capital
                // letters (0x41 upwards), so the quoted type comes first.
                keys = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(k => k, StringComparer.Ordinal).ToArray();
                TreeNode point = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "SCOTT.\"Point xy\"");
                VisualStudioHost.ClickExpand(tree, point);
                attributes = point.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
            });
            Assert.Equal(new[] { "SCOTT.\"Point xy\"", "SCOTT.ADDRESS", "SCOTT.PERSON" }, keys);
            // Only names that would change when folded to upper case are shown quoted, so "x"
            // keeps its quotes while Y is shown bare.
            Assert.Equal(new[] { "Y", "\"x\"" }, attributes);
        }

        [Fact]
        public void SelectedAttributesAreRebuiltOnEachPass()
        {
            OpenProject(true);
            ArrayList first = null, second = null;
            Run(() => new OracleAddin(vs.Dte).LaunchObjectsWizard(), wizard =>
            {
                TreeView tree = Dialogs.Find<TreeView>(wizard, "tvObjects");
                Control page = tree.Parent;
                // Walks up from the tree to its enclosing page, which is found by type name.
                while (page.GetType().Name != "ObjectSelectionPage")
                    page = page.Parent;
                // GetSelection is non-public, so it is called by reflection; calling it twice
                // shows whether the second result reflects the unchecked attribute.
                MethodInfo getSelection = page.GetType().GetMethod("GetSelection", BindingFlags.NonPublic | BindingFlags.Instance);
                tree.Nodes[0].Checked = true;
                VisualStudioHost.ClickExpand(tree, tree.Nodes[0]);
                SortedList selection = (SortedList)getSelection.Invoke(page, null);
                // The list is copied, so the first snapshot cannot change if GetSelection reuses
                // or edits the same list later.
                first = new ArrayList(GetAttributes(selection["SCOTT.ADDRESS"]));
                // Unchecks the first attribute, CITY, which must then drop out of the next
                // selection.
                tree.Nodes[0].Nodes[0].Checked = false;
                second = GetAttributes(((SortedList)getSelection.Invoke(page, null))["SCOTT.ADDRESS"]);
            });
            Assert.Equal(new object[] { "CITY", "STREET", "ZIP" }, first.ToArray());
            Assert.Equal(new object[] { "STREET", "ZIP" }, second.ToArray());
        }

        static ArrayList GetAttributes(object tag)
        {
            // Reads the public SelectedAttributes field of a selection entry by reflection; a null
            // tag, or a type without that field, throws.
            return (ArrayList)tag.GetType().GetField("SelectedAttributes").GetValue(tag);
        }

        [Fact]
        public void PackageWizardAddsOraclePackageToDesignerWhenTicked()
        {
            OpenProject(true);
            // The designer host is taken before either wizard runs, so its components can be
            // counted after each pass.
            IDesignerHost host = (IDesignerHost)vs.Designer.GetService(typeof(IDesignerHost));
            // The first pass leaves cbAddToDesigner unticked, so no OraclePackage may be added.
            Run(() => new OracleAddin(vs.Dte).LaunchPackageWizard(), wizard => Dialogs.Find<Button>(wizard, "btNext").PerformClick());
            Assert.DoesNotContain(host.Container.Components.Cast<IComponent>(), c => c is OraclePackage);
            string comment = null;
            Run(() => new OracleAddin(vs.Dte).LaunchPackageWizard(), wizard =>
            {
                comment = Dialogs.Find<Label>(wizard, "lbComment2").Text;
                Dialogs.Find<CheckBox>(wizard, "cbAddToDesigner").Checked = true;
                Dialogs.Find<Button>(wizard, "btNext").PerformClick();
            });
            Assert.StartsWith("Components on Form1.cs were updated.", comment);
            // Exactly one OraclePackage must exist after the ticked pass, so only the second pass
            // added one.
            Assert.Single(host.Container.Components.Cast<IComponent>(), c => c is OraclePackage);
        }

        [Fact]
        public void FinishPageHidesPlacementWithoutDesigner()
        {
            // Without a designer the placement checkbox and its labels are hidden, and the Next
            // button already reads Finish.
            OpenProject(false);
            bool[] shown = null;
            string next = null;
            Run(() => new OracleAddin(vs.Dte).LaunchPackageWizard(), wizard =>
            {
                shown = new[] { "cbAddToDesigner", "lbDescription", "lbComment2" }.Select(n => Dialogs.Find<Control>(wizard, n).Visible).ToArray();
                next = Dialogs.Find<Button>(wizard, "btNext").Text;
            });
            Assert.Equal(new[] { false, false, false }, shown);
            Assert.Equal("Finish", next);
        }

        [Fact]
        public void WizardsWithoutProjectSayNoProjectSelected()
        {
            // OpenProject is not called, so every wizard must refuse with the no-project message.
            OracleAddin addin = new OracleAddin(vs.Dte);
            Assert.Equal("Unable to start wizard. No project selected.", Run(() => addin.LaunchObjectsWizard()));
            Assert.Equal("Unable to start wizard. No project selected.", Run(() => addin.LaunchPackageWizard()));
            Assert.Equal("Unable to start wizard. No project selected.", Run(() => addin.LaunchMigrationWizard()));
        }

        [Fact]
        public void MigrationWizardShowsBackNextAndCancel()
        {
            OpenProject(false);
            bool[] shown = null;
            // Only the title's ending is checked; its prefix is left open.
            Assert.EndsWith(" Migration Wizard", Run(() => new OracleAddin(vs.Dte).LaunchMigrationWizard(),
                wizard => shown = new[] { "btBack", "btNext", "btCancel" }.Select(n => Dialogs.Find<Button>(wizard, n).Visible).ToArray()));
            Assert.Equal(new[] { true, true, true }, shown);
        }

        [Fact]
        public void AddinServices()
        {
            OracleAddin addin = new OracleAddin(vs.Dte);
            addin.ShowHelp();
            // Help for the host's DTE records a single topic, whose address ends in
            // /Overview.html.
            Assert.EndsWith("/Overview.html", Assert.Single(vs.Help.Topics));
            // ShowHelp is also called on an add-in built on a new DTE outside the host; the test
            // only requires the call to return.
            addin = new OracleAddin(new DTE());
            addin.ShowHelp();
            // The DbTools helper is the shared static instance, not a new object per add-in.
            Assert.Same(OracleDbToolsProviderHelper.Instance, addin.GetDbToolsHelper());
            using (Form form = new OracleAddin(vs.Dte).OpenHostForm())
                Assert.Same(vs.Dte, ((HostForm)form).Ide.Dte);
            Assert.Equal("License Information", Run(() => new OracleAddin(vs.Dte).ShowLicenseDialog()));
        }
    }
}
