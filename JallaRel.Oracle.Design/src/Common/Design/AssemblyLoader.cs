using System;
using System.IO;
using System.Reflection;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Loads a compiled module into an AppDomain of its own and reads its manifest resources there, so
  /// the module is not held by the caller's domain once that domain is unloaded.
  /// </summary>
  internal class AssemblyLoader : MarshalByRefObject
  {
    private Assembly assembly;

    /// <summary>A new domain holding the file's assembly; the caller unloads it.</summary>
    public static AppDomain LoadAssembly(string fileName, out AssemblyLoader assemblyLoader)
    {
      AppDomainSetup setup = new AppDomainSetup();
      setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
      AppDomain domain = AppDomain.CreateDomain("AssemblyLoader", null, setup);
      assemblyLoader = (AssemblyLoader)domain.CreateInstanceAndUnwrap(typeof(AssemblyLoader).Assembly.FullName, typeof(AssemblyLoader).FullName);
      assemblyLoader.Load(fileName);
      return domain;
    }

    public void Load(string fileName)
    {
      assembly = Assembly.Load(File.ReadAllBytes(fileName));
      AssemblyFileName = Path.GetFileName(fileName);
    }

    /// <summary>The file name of the loaded module, e.g. App.exe.</summary>
    public string AssemblyFileName { get; private set; }

    /// <summary>The bytes of the named resource, or null when the module has none by that name.</summary>
    public byte[] GetAssemblyLicenseResource(string resourceName)
    {
      foreach (string name in assembly.GetManifestResourceNames())
      {
        if (string.Compare(name, resourceName, true) != 0)
          continue;
        using (Stream stream = assembly.GetManifestResourceStream(name))
        {
          byte[] bytes = new byte[stream.Length];
          stream.Read(bytes, 0, bytes.Length);
          return bytes;
        }
      }
      return null;
    }
  }
}
