/*
 * Acts as Visual Studio around the provider's package and add-in. It creates two object types
 * through a plain OracleConnection, loads the package into a VisualStudioHost and then drives its
 * menu commands. The Objects wizard opens first with no project, then on a new project with
 * Form1.cs in the designer. The Package wizard opens with, then without, an active designer
 * window. Last come the add-in's migration wizard, help, database-tools helper, host form and
 * licence dialog. Each dialog is handled by a lambda passed to Dialogs.CloseWhenOpen, and the
 * results are written to the output.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Common.Addin;
using JallaRel.Oracle;
using JallaRel.Oracle.Addin;
using Microsoft.VisualStudio.Shell.Interop;

namespace JallaRel.Example
{
    /// <summary>Plays Visual Studio: loads the package, runs its menu commands and wizards, and the add-in's services.</summary>
    public static class VsJob
    {
        /// <summary>Two object types of the connection's user.</summary>
        public static void CreateTypes(OracleConnection connection)
        {
            // StepObjectsWizard unchecks Nodes[0].Nodes[2] as ZIP. That holds when ADDRESS is
            // listed first and its attributes appear in the declared order STREET, CITY, ZIP.
            Program.Execute(connection,
                "CREATE TYPE ADDRESS AS OBJECT (STREET VARCHAR2(40), CITY VARCHAR2(30), ZIP NUMBER(5))",
                "CREATE TYPE PERSON AS OBJECT (NAME VARCHAR2(40), BORN DATE)");
        }

        /// <summary>The user at the Objects wizard: lists user's and all types, checks two, drops ZIP from ADDRESS, clicks Next.</summary>
        public static void StepObjectsWizard(Form wizard, TextWriter output)
        {
            TreeView tree = Dialogs.Find<TreeView>(wizard, "tvObjects");
            output.WriteLine("  " + wizard.Text + ", the user's types: " + NodeTexts(tree.Nodes));
            Dialogs.Find<RadioButton>(wizard, "rbAll").Checked = true;
            output.WriteLine("  all users' types: " + NodeTexts(tree.Nodes));
            // rbUser is set again before the loop, so the nodes checked are the user's types, as
            // first listed, not all users' types.
            Dialogs.Find<RadioButton>(wizard, "rbUser").Checked = true;
            foreach (TreeNode node in tree.Nodes)
                node.Checked = true;
            // Only the first node is expanded, through its BeforeExpand handler, so that its
            // attributes exist as child nodes to uncheck; the second node stays unexpanded.
            VisualStudioHost.ClickExpand(tree, tree.Nodes[0]);
            output.WriteLine("  " + tree.Nodes[0].Text + " expanded: " + NodeTexts(tree.Nodes[0].Nodes) + "; ZIP unchecked; " +
                tree.Nodes[1].Text + " not expanded, so none of its attributes are chosen; Next");
            tree.Nodes[0].Nodes[2].Checked = false;
            Dialogs.Find<Button>(wizard, "btNext").PerformClick();
        }

        static string NodeTexts(TreeNodeCollection nodes)
        {
            string texts = "";
            foreach (TreeNode node in nodes)
                texts += (texts == "" ? "" : ", ") + node.Text;
            return texts;
        }

        [Job("vs")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection connection = new OracleConnection(connectionString))
            {
                connection.Open();
                CreateTypes(connection);
            }
            // The fixed temp folder is deleted recursively first, so the project starts empty and
            // the items listed later come only from this run.
            string folder = Path.Combine(Path.GetTempPath(), "jallarel-vs-example");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            VisualStudioHost vs = new VisualStudioHost();

            output.WriteLine("Package load");
            vs.LoadPackage();
            string name;
            ((IVsInstalledProduct)vs.Package).OfficialName(out name);
            output.WriteLine("  " + name + " loaded; the data tools get its factory: " + vs.ProvidedService().GetType().FullName);
            foreach (ToolboxItem item in vs.Toolbox.GetToolboxItems())
                output.WriteLine("  toolbox: " + item.TypeName + " (" + item.GetType().Name + ")");

            output.WriteLine("Objects wizard with no project selected");
            // No project is selected yet, so the Open command is expected to answer with a message
            // box, whose title and text are printed.
            Dialogs.CloseWhenOpen(() => vs.Invoke(VisualStudioHost.OpenCommandId),
                box => output.WriteLine("  message box " + box.Text + ": " + VisualStudioHost.MessageText(box)));

            output.WriteLine("Objects wizard on a project, with Form1.cs and its OracleConnection in the designer");
            // The project and the designer holding an OracleConnection are set up before the
            // command runs; the files the wizard adds are then read back through each item's
            // FullPath property.
            Project project = vs.SelectNewProject(folder);
            IDesignerHost designer = vs.OpenDesigner(connectionString);
            Dialogs.CloseWhenOpen(() => vs.Invoke(VisualStudioHost.OpenCommandId), wizard => StepObjectsWizard(wizard, output));
            foreach (ProjectItem item in project.ProjectItems)
            {
                output.WriteLine("  " + item.Name + " added to the project:");
                output.WriteLine(File.ReadAllText((string)item.Properties.Item("FullPath").Value));
            }

            output.WriteLine("Package wizard with the designer: placement shown, \"Add this OraclePackage to designer\" ticked, Finish");
            Dialogs.CloseWhenOpen(() => vs.Invoke(VisualStudioHost.ConfigCommandId), wizard =>
            {
                // With the designer window active, the placement option is shown; it is ticked
                // before Next, and the loop below lists what Form1.cs holds afterwards.
                CheckBox add = Dialogs.Find<CheckBox>(wizard, "cbAddToDesigner");
                output.WriteLine("  " + wizard.Text + ": " + Dialogs.Find<Label>(wizard, "lbComment2").Text);
                add.Checked = true;
                Dialogs.Find<Button>(wizard, "btNext").PerformClick();
            });
            foreach (IComponent component in designer.Container.Components)
                output.WriteLine("  on Form1.cs: " + component.GetType().Name);
            output.WriteLine("Package wizard with no designer");
            // Clearing the active window removes the designer, so this run only reports whether
            // cbAddToDesigner is visible.
            vs.Dte.ActiveWindow = null;
            Dialogs.CloseWhenOpen(() => vs.Invoke(VisualStudioHost.ConfigCommandId), wizard =>
                output.WriteLine("  placement shown: " + Dialogs.Find<CheckBox>(wizard, "cbAddToDesigner").Visible));

            OracleAddin addin = new OracleAddin(vs.Dte);
            output.WriteLine("Migration wizard");
            Dialogs.CloseWhenOpen(() => addin.LaunchMigrationWizard(), wizard =>
                output.WriteLine("  " + wizard.Text + ": " + Dialogs.Find<Button>(wizard, "btBack").Text + ", " +
                    Dialogs.Find<Button>(wizard, "btNext").Text + ", " + Dialogs.Find<Button>(wizard, "btCancel").Text));

            output.WriteLine("Add-in services");
            addin.ShowHelp();
            output.WriteLine("  help topics shown: " + string.Join(", ", vs.Help.Topics.ToArray()));
            output.WriteLine("  database tools know the provider as " + addin.GetDbToolsHelper().DbToolsProviderGuid);
            // The form is disposed of after the check; the == comparison tells whether the form
            // reaches the same DTE the add-in was built on.
            using (Form form = addin.OpenHostForm())
                output.WriteLine("  host form " + form.GetType().Name + " works in the DTE: " + (((HostForm)form).Ide.Dte == vs.Dte));
            Dialogs.CloseWhenOpen(() => addin.ShowLicenseDialog(), dialog => output.WriteLine("  licence dialog: " + dialog.Text));
        }
    }
}
