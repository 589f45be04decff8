using System;
using System.Data;
using System.IO;
using EnvDTE;
using JallaRel.Common.Addin;

namespace JallaRel.Common.Wizards
{
  /// <summary>
  /// Puts the licensed type into a project's licenses.licx: a line "type, assembly" is added to the
  /// file the report row names, or to a new licenses.licx embedded in the project.
  /// </summary>
  internal class LicenseWizard
  {
    public void DoLinkLibraryToWeb(DataRow row, Type ownerType)
    {
      Project project = (Project)row["Project"];
      string line = ownerType.FullName + ", " + ownerType.Assembly.GetName().Name;
      string fileName = row["File"] as string;
      if (fileName == null)
      {
        string folder = ProjectHelper.GetProperty(project.Properties, "FullPath") as string;
        if (folder == null)
          throw new InvalidOperationException("The folder of project " + project.Name + " is not known.");
        fileName = Path.Combine(folder, "licenses.licx");
      }

      // A line naming the licensed type is replaced; the other lines stay as they are.
      string text = "";
      if (File.Exists(fileName))
        foreach (string old in File.ReadAllLines(fileName))
          if (old.Split(',')[0].Trim() != ownerType.FullName)
            text += old + Environment.NewLine;
      File.WriteAllText(fileName, text + line + Environment.NewLine);

      if (ProjectHelper.GetProjectItems(project, Path.GetFileName(fileName), true) == null)
        project.ProjectItems.AddFromFile(fileName).Properties.Add("BuildAction", 3);
    }
  }
}
