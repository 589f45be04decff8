using System;
using System.IO;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The licence check. A licence key is valid only when it verifies against the maker's key, and no
  /// such key is here: every licence found reports as not valid, and nothing passes the check.
  /// </summary>
  internal class LicenseChecker
  {
    /// <summary>The licence installed with the product, beside this assembly.</summary>
    public const string LicenseFileName = "license.key";

    private static readonly LicenseChecker instance = new LicenseChecker();

    public static LicenseChecker GetInstance()
    {
      return instance;
    }

    /// <summary>The installed licence: 1 when there is none, else as IsLicensed finds it.</summary>
    public int CheckLicenseFile(out string errorMessage, out string fileName)
    {
      fileName = Path.Combine(Path.GetDirectoryName(typeof(LicenseChecker).Assembly.Location), LicenseFileName);
      errorMessage = null;
      if (!File.Exists(fileName))
      {
        errorMessage = "File not found: " + fileName;
        return 1;
      }
      string friendlyName;
      int result = IsLicensed(File.ReadAllText(fileName), Path.GetFileNameWithoutExtension(fileName), false, out friendlyName);
      if (result != 0)
        errorMessage = GetSummary(result, fileName);
      return result == 0 ? 0 : 2;
    }

    /// <summary>
    /// Checks a saved licence key for the assembly: 1 when there is no key, 2 (not valid) for any key,
    /// since none can be verified.
    /// </summary>
    public int IsLicensed(string data, string assemblyName, bool isRuntime, out string assemblyFriendlyName)
    {
      assemblyFriendlyName = assemblyName;
      if (data == null || data.Trim() == "")
        return 1;
      return 2;
    }

    public string GetSummary(int result, string name)
    {
      switch (result)
      {
        case 1:
          return "There is no license information for " + name + ".";
        case 2:
          return "License is not valid for " + name + ".";
        default:
          return "License check failed (" + result + ") for " + name + ".";
      }
    }

    /// <summary>
    /// The applications a library's licence is compiled into: the lines of the licenses.config beside
    /// its licenses.licx, or null when there is none.
    /// </summary>
    public string[] GetLicensedApplications(string licxFileName)
    {
      if (licxFileName == null)
        return null;
      string fileName = Path.Combine(Path.GetDirectoryName(licxFileName), "licenses.config");
      if (!File.Exists(fileName))
        return null;
      System.Collections.ArrayList names = new System.Collections.ArrayList();
      foreach (string line in File.ReadAllLines(fileName))
        if (line.Trim() != "")
          names.Add(line.Trim());
      return (string[])names.ToArray(typeof(string));
    }
  }
}
