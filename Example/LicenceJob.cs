using System;
using System.Collections;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Common.Design;
using JallaRel.Oracle.Design;
using VSLangProj;

namespace JallaRel.Example
{
    /// <summary>Plays Visual Studio with a solution of four projects and opens the licence information dialog on it.</summary>
    public static class LicenceJob
    {
        public const string GoodLine = "JallaRel.Oracle.OracleConnection, JallaRel.Oracle, Version=4.70.35.0, Culture=neutral, PublicKeyToken=09af7300eec23701";

        /// <summary>A C# project in its own folder under the solution's, with the given output type (0 exe, 1 Windows exe, 2 library).</summary>
        public static Project AddProject(DTE dte, string folder, string name, int outputType, string extension)
        {
            string projectFolder = Path.Combine(folder, name) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(projectFolder);
            Project project = dte.Solution.Projects.Add(new Project(name, "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", projectFolder + name + ".csproj"));
            project.Properties.Add("OutputType", outputType);
            project.Properties.Add("OutputFileName", name + extension);
            project.Properties.Add("FullPath", projectFolder);
            project.ConfigurationManager.ActiveConfiguration.Properties.Add("OutputPath", "bin" + Path.DirectorySeparatorChar);
            new VSProject(project);
            return project;
        }

        /// <summary>Writes the project's licenses.licx under Properties with that line and build action (3 is Embedded Resource).</summary>
        public static ProjectItem AddLicx(Project project, string line, int buildAction)
        {
            string folder = Path.Combine((string)project.Properties.Item("FullPath").Value, "Properties");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "licenses.licx"), line + Environment.NewLine);
            ProjectItem properties = project.ProjectItems.Add(new ProjectItem("Properties", project));
            ProjectItem licx = properties.ProjectItems.AddFromFile(Path.Combine(folder, "licenses.licx"));
            licx.Properties.Add("BuildAction", buildAction);
            return licx;
        }

        /// <summary>
        /// Builds the project's output: a module holding a licence resource for OracleConnection as the
        /// framework's licence compiler writes one. The saved key is no licence key, only a placeholder.
        /// </summary>
        public static void BuildOutput(Project project)
        {
            string name = (string)project.Properties.Item("OutputFileName").Value;
            string folder = Path.Combine((string)project.Properties.Item("FullPath").Value, "bin");
            Directory.CreateDirectory(folder);
            DesigntimeLicenseContext context = new DesigntimeLicenseContext();
            context.SetSavedLicenseKey(typeof(JallaRel.Oracle.OracleConnection), "(placeholder, no licence key)");
            MemoryStream licenses = new MemoryStream();
            DesigntimeLicenseContextSerializer.Serialize(licenses, name.ToUpperInvariant(), context);
            licenses.Position = 0;
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(Path.GetFileNameWithoutExtension(name)), AssemblyBuilderAccess.Save, folder);
            ModuleBuilder module = assembly.DefineDynamicModule(name, name);
            module.DefineManifestResource(name + ".licenses", licenses, ResourceAttributes.Public);
            assembly.Save(name);
        }

        /// <summary>
        /// The stand-in solution: an executable with a correct-looking licenses.licx line and a built
        /// output, one whose line names another version (and is not embedded), a library without a
        /// reference to the provider, and a web project with no licence information.
        /// </summary>
        public static DTE CreateSolution(string folder)
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            DTE dte = new DTE();
            dte.Solution = new Solution();
            dte.SetObject("Help", new Microsoft.VisualStudio.Help.Interop.Help());

            Project app = AddProject(dte, folder, "WinApp", 1, ".exe");
            ((VSProject)app.Object).References.Add(new Reference("JallaRel.Oracle", "4.70.35.0"));
            AddLicx(app, GoodLine, 3);
            BuildOutput(app);

            Project old = AddProject(dte, folder, "OldApp", 0, ".exe");
            ((VSProject)old.Object).References.Add(new Reference("JallaRel.Oracle", "4.60.0.0"));
            AddLicx(old, GoodLine.Replace("4.70.35.0", "4.60.0.0"), 1);

            AddProject(dte, folder, "Library", 2, ".dll");

            string webFolder = Path.Combine(folder, "WebSite") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(webFolder);
            Project web = dte.Solution.Projects.Add(new Project("WebSite", "{E24C65DC-7377-472B-9ABA-BC803B73C61A}", webFolder));
            web.Properties.Add("WebSiteType", 0);
            web.Properties.Add("FullPath", webFolder);
            return dte;
        }

        /// <summary>The findings the open dialog shows, one a line.</summary>
        public static string[] Findings(Form dialog)
        {
            LicenseReportControl report = null;
            foreach (Control control in dialog.Controls)
                if (control is LicenseReportControl)
                    report = (LicenseReportControl)control;
            return report.lbMessage.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        }

        /// <summary>Presses the open dialog's first repair button whose text holds the words; a message box it opens is closed.</summary>
        public static void Repair(Form dialog, string words)
        {
            foreach (Button button in Buttons(dialog))
                if (button.Text.StartsWith("Repair: ") && button.Text.Contains(words))
                {
                    Dialogs.CloseWhenOpen(() => button.PerformClick(), null);
                    return;
                }
            throw new ArgumentException("No repair for " + words);
        }

        static ArrayList Buttons(Control parent)
        {
            ArrayList buttons = new ArrayList();
            foreach (Control control in parent.Controls)
            {
                if (control is Button)
                    buttons.Add(control);
                buttons.AddRange(Buttons(control));
            }
            return buttons;
        }

        /// <summary>Opens the dialog as the add-in does; while it is open, whileOpen gets it, then it is closed.</summary>
        public static void Show(DTE dte, Action<Form> whileOpen)
        {
            Dialogs.CloseWhenOpen(() => OracleLicenseDialogLauncherService.ShowLicenseDialog(dte), whileOpen);
        }

        static void Print(TextWriter output, Form dialog)
        {
            foreach (string line in Findings(dialog))
                output.WriteLine("  " + line);
        }

        [Job("licence")]
        public static void Run(TextWriter output)
        {
            DTE dte = CreateSolution(Path.Combine(Path.GetTempPath(), "jallarel-licence-example"));
            Show(dte, dialog =>
            {
                output.WriteLine("Licence information:");
                Print(output, dialog);
                output.WriteLine("Repair the Build Action of OldApp's licenses.licx:");
                Repair(dialog, "Build Action");
                Print(output, dialog);
                output.WriteLine("Repair: give the web project its licenses.licx line:");
                Repair(dialog, "web project");
                Print(output, dialog);
                dialog.AcceptButton.PerformClick();
            });
        }
    }
}
