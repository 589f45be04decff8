using System.ComponentModel.Design;

namespace JallaRel.Common.Design
{
  /// <summary>The designer of the provider's connection component; its editors do the editing.</summary>
  public class ConnectionDesigner : ComponentDesigner
  {
  }
}
