using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Oracle;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using VSLangProj;
using Help = Microsoft.VisualStudio.Help.Interop.Help;

namespace JallaRel.Example
{
    /// <summary>
    /// Plays Visual Studio around the provider's package: the shell's services (the DTE, the menu
    /// command service, the toolbox), a solution whose project can be selected, and a form open in
    /// the forms designer.
    /// </summary>
    public class VisualStudioHost
    {
        /// <summary>The package's command set and command ids, as its menu resource declares them.</summary>
        public static readonly Guid CommandSet = new Guid("96F2727F-B6AC-24EA-1D4D-FEAA14DE530B");
        public const int OpenCommandId = 40976, ConfigCommandId = 40992;

        public readonly ServiceContainer Services = new ServiceContainer();
        public readonly DTE Dte = new DTE();
        public readonly Help Help = new Help();
        public readonly OleMenuCommandService MenuCommands;
        public readonly ToolboxService Toolbox = new ToolboxService();
        public Package Package;
        public DesignSurface Designer;

        public VisualStudioHost()
        {
            Dte.Solution = new Solution();
            Dte.SetObject("Help", Help);
            MenuCommands = new OleMenuCommandService(Services);
            Services.AddService(typeof(DTE), Dte);
            Services.AddService(typeof(IMenuCommandService), MenuCommands);
            Services.AddService(typeof(System.Drawing.Design.IToolboxService), Toolbox);
        }

        /// <summary>Loads the package as Visual Studio does: by its registered type, sited on the shell's services.</summary>
        public Package LoadPackage()
        {
            Type type = Type.GetType("JallaRel.Oracle.Vs.OracleDataProviderPackage, JallaRel.Oracle.Vs", true);
            Package = (Package)Activator.CreateInstance(type, true);
            ((IVsPackage)Package).SetSite(Services);
            return Package;
        }

        /// <summary>The service the package registers (ProvideService), as the data tools ask for it.</summary>
        public object ProvidedService()
        {
            ProvideServiceAttribute provided = (ProvideServiceAttribute)Attribute.GetCustomAttribute(Package.GetType(), typeof(ProvideServiceAttribute));
            return Services.GetService(provided.Service);
        }

        public void Invoke(int commandId)
        {
            MenuCommands.FindCommand(new CommandID(CommandSet, commandId)).Invoke();
        }

        /// <summary>A C# project in the folder, added to the solution and selected in Solution Explorer.</summary>
        public Project SelectNewProject(string folder)
        {
            Directory.CreateDirectory(folder);
            Project project = new Project("WindowsApplication1", "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", Path.Combine(folder, "WindowsApplication1.csproj"));
            project.Properties.Add("FullPath", folder + Path.DirectorySeparatorChar);
            project.Properties.Add("DefaultNamespace", "WindowsApplication1");
            new VSProject(project);
            Dte.Solution.Projects.Add(project);
            Dte.ActiveSolutionProjects = new object[] { project };
            return project;
        }

        /// <summary>Form1.cs open in the forms designer, with an OracleConnection on it.</summary>
        public IDesignerHost OpenDesigner(string connectionString)
        {
            Designer = new DesignSurface(typeof(Form));
            IDesignerHost host = (IDesignerHost)Designer.GetService(typeof(IDesignerHost));
            ((OracleConnection)host.CreateComponent(typeof(OracleConnection))).ConnectionString = connectionString;
            Dte.ActiveWindow = new Window(new Document("Form1.cs"), host);
            return host;
        }

        /// <summary>The text of a message box as the user reads it (Mono's message box form keeps it in msgbox_text).</summary>
        public static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? box.Text : (string)text.GetValue(box);
        }

        /// <summary>Raises the tree's BeforeExpand for the node, as a click on the expand button that Windows shows does.</summary>
        public static void ClickExpand(TreeView tree, TreeNode node)
        {
            typeof(TreeView).GetMethod("OnBeforeExpand", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeViewCancelEventArgs(node, false, TreeViewAction.Expand) });
        }
    }
}
