using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.IO;
using EnvDTE;
using JallaRel.Common.Design;

namespace JallaRel.Common.Addin
{
    /// <summary>A Visual Studio project, as the design-time services and wizards work in it.</summary>
    internal class VsIdeProject : IIdeProject
    {
        private const string VBProjectKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
        private readonly Project project;

        public VsIdeProject(Project project)
        {
            this.project = project;
        }

        /// <summary>
        /// The project selected in Solution Explorer, and the designer and the name of the document
        /// in the active window; each is null when there is none.
        /// </summary>
        public static void GetCurrentProject(_DTE dte, out IDesignerHost designer, out IIdeProject project, out string fileName)
        {
            designer = null;
            project = null;
            fileName = null;
            Array projects = dte.ActiveSolutionProjects as Array;
            if (projects != null && projects.Length > 0)
                project = new VsIdeProject((Project)projects.GetValue(0));
            Window window = dte.ActiveWindow;
            if (window != null)
            {
                designer = window.Object as IDesignerHost;
                if (window.Document != null)
                    fileName = window.Document.Name;
            }
        }

        public string DefaultNamespace
        {
            get { return (string)project.Properties.Item("DefaultNamespace").Value; }
        }

        public CodeDomProvider CodeProvider
        {
            get { return CodeDomProvider.CreateProvider(string.Equals(project.Kind, VBProjectKind, StringComparison.OrdinalIgnoreCase) ? "VisualBasic" : "CSharp"); }
        }

        public string AddFile(string fileName, string text)
        {
            string path = Path.Combine((string)project.Properties.Item("FullPath").Value, fileName);
            File.WriteAllText(path, text);
            project.ProjectItems.AddFromFile(path);
            return path;
        }
    }
}
