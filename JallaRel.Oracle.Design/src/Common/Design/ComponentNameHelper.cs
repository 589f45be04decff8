namespace JallaRel.Common.Design
{
  /// <summary>Names for new components, as the forms designer gives them.</summary>
  public static class ComponentNameHelper
  {
    /// <summary>The component's type name with its first letter in lower case: oracleCommand for an OracleCommand.</summary>
    public static string GetBaseName(object component)
    {
      string name = component.GetType().Name;
      return char.ToLowerInvariant(name[0]) + name.Substring(1);
    }
  }
}
