using System.CodeDom;
using System.Data.Common;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// A connection as the designers and wizards know it: the connection string it had when it was
  /// taken, the name it is shown under, and the connection itself.
  /// </summary>
  public class DesignConnection
  {
    readonly string connectionString;
    readonly string name;
    readonly DbConnection connection;

    public DesignConnection(string connectionString, string name, string signature, SourceType sourceType,
      DbConnection connection, CodePropertyReferenceExpression propertyReference)
    {
      this.connectionString = connectionString;
      this.name = name;
      this.connection = connection;
    }

    public string ConnectionString { get { return connectionString; } }
    public string Name { get { return name; } }
    public DbConnection Connection { get { return connection; } }
  }
}
