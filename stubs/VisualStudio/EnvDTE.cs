// Stand-in for Visual Studio's automation model (EnvDTE), which can't be had here: a DTE with a
// solution, its projects, their items and properties, the active window and the named objects
// (such as "Help") that GetObject hands out. The host (the example, the tests) fills them in.
// Collections count from 1, as EnvDTE's do, and take a name as well as an index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace EnvDTE
{
    public interface _DTE
    {
        Solution Solution { get; }
        object ActiveSolutionProjects { get; }
        Window ActiveWindow { get; }
        object GetObject(string name);
    }

    public class DTE : _DTE
    {
        readonly Dictionary<string, object> objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Solution Solution { get; set; }

        /// <summary>The projects selected in Solution Explorer: an array of Project.</summary>
        public object ActiveSolutionProjects { get; set; }

        public Window ActiveWindow { get; set; }

        /// <summary>Names an object that GetObject hands out.</summary>
        public void SetObject(string name, object value)
        {
            objects[name] = value;
        }

        /// <summary>The named object, or null when the IDE has none by that name.</summary>
        public object GetObject(string name)
        {
            object value;
            return objects.TryGetValue(name, out value) ? value : null;
        }
    }

    /// <summary>A 1-based collection whose items are found by index or by name.</summary>
    public abstract class ItemCollection<T> : IEnumerable
    {
        readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T Item(object index)
        {
            if (index is string)
            {
                foreach (T item in items)
                    if (string.Equals(NameOf(item), (string)index, StringComparison.OrdinalIgnoreCase))
                        return item;
                throw new ArgumentException("No item named " + index);
            }
            int i = Convert.ToInt32(index);
            if (i < 1 || i > items.Count)
                throw new ArgumentException("No item at " + i);
            return items[i - 1];
        }

        public T Add(T item)
        {
            items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected abstract string NameOf(T item);
    }

    public class Solution
    {
        public Solution()
        {
            Projects = new Projects();
        }

        public Projects Projects { get; private set; }
    }

    public class Projects : ItemCollection<Project>
    {
        protected override string NameOf(Project item)
        {
            return item.Name;
        }
    }

    public class Project
    {
        /// <summary>A project of the given kind (a project-type GUID) whose project file is fileName.</summary>
        public Project(string name, string kind, string fileName)
        {
            Name = name;
            Kind = kind;
            FileName = fileName;
            Properties = new Properties();
            ProjectItems = new ProjectItems(this);
            ConfigurationManager = new ConfigurationManager();
        }

        public string Name { get; set; }
        public string Kind { get; set; }
        public string FileName { get; set; }

        public Properties Properties { get; private set; }
        public ProjectItems ProjectItems { get; private set; }
        public ConfigurationManager ConfigurationManager { get; set; }

        /// <summary>The language-specific project object (VSLangProj.VSProject for C# and VB).</summary>
        public object Object { get; set; }
    }

    public class ProjectItems : ItemCollection<ProjectItem>
    {
        readonly Project containingProject;

        public ProjectItems(Project containingProject)
        {
            this.containingProject = containingProject;
        }

        /// <summary>Adds an existing file to the project, as Solution Explorer's "Add Existing Item" does.</summary>
        public ProjectItem AddFromFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("File not found", fileName);
            ProjectItem item = new ProjectItem(Path.GetFileName(fileName), containingProject);
            item.Properties.Add("FullPath", Path.GetFullPath(fileName));
            return Add(item);
        }

        protected override string NameOf(ProjectItem item)
        {
            return item.Name;
        }
    }

    public class ProjectItem
    {
        public ProjectItem(string name, Project containingProject)
        {
            Name = name;
            Properties = new Properties();
            ProjectItems = new ProjectItems(containingProject);
        }

        public string Name { get; set; }
        public Properties Properties { get; private set; }
        public ProjectItems ProjectItems { get; private set; }

        /// <summary>Text edited in the IDE and not yet saved; null when the file is as on disk.</summary>
        public string UnsavedText { get; set; }

        public bool IsDirty
        {
            get { return UnsavedText != null; }
        }

        /// <summary>Writes the unsaved text to the file.</summary>
        public void Save(string fileName)
        {
            if (UnsavedText == null)
                return;
            File.WriteAllText(fileName, UnsavedText);
            UnsavedText = null;
        }
    }

    public class Properties : ItemCollection<Property>
    {
        public Property Add(string name, object value)
        {
            return Add(new Property(name, value));
        }

        protected override string NameOf(Property item)
        {
            return item.Name;
        }
    }

    public class Property
    {
        public Property(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class ConfigurationManager
    {
        public ConfigurationManager()
        {
            ActiveConfiguration = new Configuration();
        }

        public Configuration ActiveConfiguration { get; set; }
    }

    public class Configuration
    {
        public Configuration()
        {
            Properties = new Properties();
        }

        public Properties Properties { get; private set; }
    }

    /// <summary>A document window: Object is what it shows (a designer's IDesignerHost).</summary>
    public class Window
    {
        public Window(Document document, object windowObject)
        {
            Document = document;
            Object = windowObject;
        }

        public Document Document { get; private set; }
        public object Object { get; private set; }
    }

    public class Document
    {
        public Document(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }
    }
}
