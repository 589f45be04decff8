using System;

namespace JallaRel.Common
{
  /// <summary>
  /// Reader of the texts the code keeps encoded (the reminders' byte tables). No decoder is
  /// written: a text stays encoded and is handed back as the Base64 form of its bytes.
  /// </summary>
  internal static class EncodedTextReader
  {
    public static string b(byte[] encoded)
    {
      return Convert.ToBase64String(encoded);
    }
  }
}
