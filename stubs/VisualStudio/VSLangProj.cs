// Stand-in for Visual Studio's C#/VB project model (VSLangProj), which can't be had here: a
// project's references, with the name and version of the assembly each one names.
using EnvDTE;

namespace VSLangProj
{
    /// <summary>What EnvDTE.Project.Object is for a C# or VB project.</summary>
    public class VSProject
    {
        public VSProject(Project project)
        {
            References = new References();
            project.Object = this;
        }

        public References References { get; private set; }
    }

    public class References : ItemCollection<Reference>
    {
        /// <summary>The reference of that name, or null.</summary>
        public Reference Find(string name)
        {
            foreach (Reference reference in this)
                if (reference.Name == name)
                    return reference;
            return null;
        }

        protected override string NameOf(Reference item)
        {
            return item.Name;
        }
    }

    public class Reference
    {
        public Reference(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }

        /// <summary>The solution's project this reference points at, or null for an assembly.</summary>
        public Project SourceProject { get; set; }
    }
}
