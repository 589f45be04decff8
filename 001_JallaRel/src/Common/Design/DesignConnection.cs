using System.CodeDom;
using System.Data.Common;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// A connection as the designers and wizards know it: the connection string it had when it was
  /// taken, the names it is shown and matched under, where it comes from, and the connection itself.
  /// </summary>
  public class DesignConnection
  {
    readonly string connectionString;
    readonly string name;
    readonly string signature;
    readonly SourceType sourceType;
    readonly DbConnection connection;
    readonly CodePropertyReferenceExpression propertyReference;

    public DesignConnection(string connectionString, string name, string signature, SourceType sourceType,
      DbConnection connection, CodePropertyReferenceExpression propertyReference)
    {
      this.connectionString = connectionString;
      this.name = name;
      this.signature = signature;
      this.sourceType = sourceType;
      this.connection = connection;
      this.propertyReference = propertyReference;
    }

    public string ConnectionString { get { return connectionString; } }
    public string Name { get { return name; } }
    public string Signature { get { return signature; } }
    public SourceType SourceType { get { return sourceType; } }
    public DbConnection Connection { get { return connection; } }

    /// <summary>The code that reads the connection from settings; null for a component.</summary>
    public CodePropertyReferenceExpression PropertyReference { get { return propertyReference; } }
  }
}
