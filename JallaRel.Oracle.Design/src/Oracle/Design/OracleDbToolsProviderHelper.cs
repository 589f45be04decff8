/*
 * Offers this provider to the database tools add-in through one shared instance, whose
 * DbToolsProviderGuid is the fixed identity the add-in knows it by.
 */
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>This provider, as the database tools add-in knows it.</summary>
  public class OracleDbToolsProviderHelper : DbToolsProviderHelper
  {
    private static readonly OracleDbToolsProviderHelper instance = new OracleDbToolsProviderHelper();

    public static OracleDbToolsProviderHelper Instance
    {
      get { return instance; }
    }

    public override string DbToolsProviderGuid
    {
      get { return "{8C4E1F7A-3D2B-4B9E-A6F1-5E0C9D7B2A41}"; }
    }
  }
}
