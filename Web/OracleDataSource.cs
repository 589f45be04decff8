using System.ComponentModel;
using System.Data.Common;
using System.Web.UI.WebControls;

namespace JallaRel.Oracle.Web
{
  /// <summary>
  /// ASP.NET data source on this provider: a SqlDataSource whose commands and connection come from
  /// OracleProviderFactory, designed by OracleDataSourceDesigner.
  /// </summary>
  [Designer("JallaRel.Oracle.Design.OracleDataSourceDesigner, JallaRel.Oracle.Design")]
  public class OracleDataSource : SqlDataSource
  {
    public OracleDataSource()
    {
      ProviderName = "JallaRel.Oracle";
    }

    protected override DbProviderFactory GetDbProviderFactory()
    {
      return OracleProviderFactory.Instance;
    }
  }
}
