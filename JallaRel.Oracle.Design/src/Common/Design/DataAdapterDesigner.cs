using System.Data;
using System.Windows.Forms;
using JallaRel.Common.Design.DataSetWizard;

namespace JallaRel.Common.Design
{
  /// <summary>Design-time help for a provider's data adapter.</summary>
  public static class DataAdapterDesigner
  {
    /// <summary>
    /// Gives a command a connection: it keeps its own unless replace is set, else it takes the
    /// first that the owner (an IDswConnectionsProvider) offers. False when it has none.
    /// </summary>
    public static bool PickConnection(IDbCommand command, bool replace, IWin32Window owner)
    {
      if (command.Connection != null && !replace)
        return true;
      IDswConnectionsProvider provider = owner as IDswConnectionsProvider;
      if (provider != null)
        foreach (DesignConnection connection in provider.GetConnections())
        {
          command.Connection = connection.Connection;
          return true;
        }
      MessageBox.Show(owner, "There is no connection to use.", "Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return false;
    }
  }
}
