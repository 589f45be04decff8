namespace JallaRel.Common.Design
{
  /// <summary>What the database tools add-in needs to know of a data provider.</summary>
  public abstract class DbToolsProviderHelper
  {
    /// <summary>The identity under which the provider is known to the database tools.</summary>
    public abstract string DbToolsProviderGuid { get; }
  }
}
