namespace JallaRel.Common.Design
{
  /// <summary>The designer of a provider's monitor.</summary>
  public class DbMonitorDesigner : CRComponentDesigner
  {
  }
}
