using System.Collections;

namespace JallaRel.Common.Design.DataSetWizard
{
  /// <summary>Offers the DataSet wizard's connections to the forms it opens.</summary>
  public interface IDswConnectionsProvider
  {
    /// <summary>The connections (DesignConnection) to choose from.</summary>
    ArrayList GetConnections();

    void AddConnection(string name, DesignConnection connection);
  }
}
