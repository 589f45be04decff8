using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Reads a compiled licence resource (*.licenses, as the framework's licence compiler writes it: the
  /// upper-cased name of the module it was compiled for, and the saved licence keys by type name).
  /// </summary>
  internal class LicenseResourceReader
  {
    private static readonly LicenseResourceReader instance = new LicenseResourceReader();

    public static LicenseResourceReader InstanceAux
    {
      get { return instance; }
    }

    /// <summary>
    /// 0 with the type's saved key in data; 1 when the resource holds nothing for the type; 2 when
    /// the resource cannot be read or was compiled for another module.
    /// </summary>
    public int LoadFromStream(Stream stream, string moduleName, string typeName, out string data)
    {
      data = null;
      object[] content;
      try
      {
        content = new BinaryFormatter().Deserialize(stream) as object[];
      }
      catch (Exception)
      {
        return 2;
      }
      if (content == null || content.Length < 2 || !(content[1] is Hashtable))
        return 2;
      if (string.Compare(content[0] as string, moduleName, true) != 0)
        return 2;

      // The type is matched on its name and assembly name, whatever the version it was saved with.
      string[] wanted = typeName.Split(',');
      foreach (DictionaryEntry entry in (Hashtable)content[1])
      {
        string[] saved = ((string)entry.Key).Split(',');
        if (saved.Length >= 2 && wanted.Length >= 2 && saved[0].Trim() == wanted[0].Trim() && saved[1].Trim() == wanted[1].Trim())
        {
          data = entry.Value as string;
          return 0;
        }
      }
      return 1;
    }
  }
}
