using System;
using System.Collections;
using EnvDTE;
using VSLangProj;

namespace JallaRel.Common.Addin
{
  /// <summary>
  /// Looks things up in the IDE's projects: references, items by file name, properties by name, and
  /// the projects that use a project.
  /// </summary>
  internal static class ProjectHelper
  {
    /// <summary>The project's reference to the named assembly, or null (also for projects without references).</summary>
    public static Reference GetReference(Project project, string name)
    {
      VSProject vsProject = project.Object as VSProject;
      return vsProject == null ? null : vsProject.References.Find(name);
    }

    public static ProjectItem[] GetProjectItems(Project project, string fileName)
    {
      return GetProjectItems(project, fileName, false);
    }

    /// <summary>The project's items of that file name, in any folder; null when there is none.</summary>
    public static ProjectItem[] GetProjectItems(Project project, string fileName, bool ignoreCase)
    {
      ArrayList found = new ArrayList();
      Collect(project.ProjectItems, fileName, ignoreCase, found);
      return found.Count == 0 ? null : (ProjectItem[])found.ToArray(typeof(ProjectItem));
    }

    /// <summary>The items of that file name under a folder item, in any subfolder; null when there is none.</summary>
    public static ProjectItem[] GetProjectItems(ProjectItem folder, string fileName)
    {
      ArrayList found = new ArrayList();
      Collect(folder.ProjectItems, fileName, true, found);
      return found.Count == 0 ? null : (ProjectItem[])found.ToArray(typeof(ProjectItem));
    }

    private static void Collect(ProjectItems items, string fileName, bool ignoreCase, ArrayList found)
    {
      for (int i = 1; i <= items.Count; i++)
      {
        ProjectItem item = items.Item(i);
        if (string.Compare(item.Name, fileName, ignoreCase) == 0)
          found.Add(item);
        Collect(item.ProjectItems, fileName, ignoreCase, found);
      }
    }

    /// <summary>The value of the named property, or null when there is no such property.</summary>
    public static object GetProperty(Properties properties, string name)
    {
      if (properties == null)
        return null;
      for (int i = 1; i <= properties.Count; i++)
      {
        Property property = properties.Item(i);
        if (property.Name == name)
          return property.Value;
      }
      return null;
    }

    /// <summary>Adds the solution's projects that reference the project.</summary>
    public static void GetDependentProjects(Solution solution, Project project, ArrayList dependentProjects)
    {
      for (int i = 1; i <= solution.Projects.Count; i++)
      {
        Project candidate = solution.Projects.Item(i);
        VSProject vsProject = candidate.Object as VSProject;
        if (vsProject == null || candidate == project)
          continue;
        foreach (Reference reference in vsProject.References)
          if (reference.SourceProject == project && !dependentProjects.Contains(candidate))
            dependentProjects.Add(candidate);
      }
    }
  }
}
