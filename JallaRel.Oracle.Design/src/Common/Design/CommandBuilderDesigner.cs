namespace JallaRel.Common.Design
{
  /// <summary>The designer of a provider's command builder.</summary>
  public class CommandBuilderDesigner : CRComponentDesigner
  {
  }
}
