/*
 * Holds the facet names in one place so metadata lookups share these strings; each value equals
 * its constant's name.
 */
namespace JallaRel.Common.Entity
{
  /// <summary>The names of the facets TypeHelper reads.</summary>
  internal static class FacetNames
  {
    public const string FixedLength = "FixedLength";
    public const string MaxLength = "MaxLength";
    public const string Nullable = "Nullable";
    public const string Precision = "Precision";
    public const string Scale = "Scale";
    public const string Unicode = "Unicode";
  }
}
