namespace JallaRel.Common.Design
{
  /// <summary>Where a design connection comes from.</summary>
  public enum SourceType
  {
    /// <summary>A connection component on the design surface.</summary>
    Component
  }
}
