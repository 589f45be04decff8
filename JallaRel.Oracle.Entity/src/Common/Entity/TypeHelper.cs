/*
 * Reads Entity Framework metadata to map types and set up parameters. It tests a TypeUsage's
 * primitive kind, reads its facets (fixed length, max length, Unicode, precision, scale,
 * nullability) and turns them into ADO.NET DbType settings. Each Try method first checks the
 * primitive kind, then reads the facet by exact name, and treats a null or unbounded value as
 * absent. SetParameterDbType is the parameter entry point: it sets direction and nullability, then
 * picks a DbType by kind. Binary, Decimal and String go to helpers that also copy Size, Precision
 * and Scale from the facets. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Common;

namespace JallaRel.Common.Entity
{
  using JallaRel.Data;
  using JallaRel.Oracle;
  using JallaRel.Oracle.Entity;

  internal class TypeHelper
  {
    #region *** Method(s) ***

    /// <summary>
    /// True only when the usage is primitive and its kind equals kind; a null or non-primitive
    /// usage gives false.
    /// </summary>
    internal static bool IsPrimitiveKind(TypeUsage type, PrimitiveTypeKind kind)
    {
      PrimitiveTypeKind typeKind;
      return TryGetPrimitiveKind(type, out typeKind) && (typeKind == kind);
    }

    /// <summary>
    /// Only String and Binary carry FixedLength here; any other kind returns false with
    /// isFixedLength false.
    /// </summary>
    internal static bool TryGetFixedLength(TypeUsage type, out bool isFixedLength)
    {
      if (!IsPrimitiveKind(type, PrimitiveTypeKind.String) && !IsPrimitiveKind(type, PrimitiveTypeKind.Binary))
      {
        isFixedLength = false;
        return false;
      }
      return TryGetBoolFacet(type, FacetNames.FixedLength, out isFixedLength);
    }

    internal static bool TryGetMaxLength(TypeUsage type, out int maxLength)
    {
      if (!IsPrimitiveKind(type, PrimitiveTypeKind.String) && !IsPrimitiveKind(type, PrimitiveTypeKind.Binary))
      {
        maxLength = 0;
        return false;
      }
      return TryGetIntFacet(type, FacetNames.MaxLength, out maxLength);
    }

    /// <summary>
    /// The facet is looked up by exact, case-sensitive name (the false argument). The lookup
    /// succeeds only when the facet exists with a non-null value, which must be a bool; on failure
    /// value stays false.
    /// </summary>
    internal static bool TryGetBoolFacet(TypeUsage type, string facetName, out bool value)
    {
      value = false;
      Facet facet;
      if (type.Facets.TryGetValue(facetName, false, out facet) && (facet.Value != null))
      {
        value = (bool) facet.Value;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Like TryGetBoolFacet, but an unbounded facet also counts as absent, so a MaxLength of Max
    /// gives false and 0 instead of casting the unbounded marker.
    /// </summary>
    internal static bool TryGetIntFacet(TypeUsage type, string facetName, out int value)
    {
      value = 0;
      Facet facet;
      if (type.Facets.TryGetValue(facetName, false, out facet) && (facet.Value != null) && !facet.IsUnbounded)
      {
        value = (int) facet.Value;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Succeeds only for a non-null usage whose EdmType is a primitive type. On failure typeKind is
    /// Binary only because an out value is required, so callers must go by the return value, as
    /// IsPrimitiveKind does.
    /// </summary>
    internal static bool TryGetPrimitiveKind(TypeUsage type, out PrimitiveTypeKind typeKind)
    {
      if ((type != null) && (type.EdmType != null) && (type.EdmType.BuiltInTypeKind == BuiltInTypeKind.PrimitiveType))
      {
        typeKind = ((System.Data.Metadata.Edm.PrimitiveType) type.EdmType).PrimitiveTypeKind;
        return true;
      }
      
      typeKind = PrimitiveTypeKind.Binary;
      return false;
    }

    /// <summary>
    /// Returns the element usage of a collection type, throws NotSupportedException for a reference
    /// type, and returns null for every other kind.
    /// </summary>
    internal static TypeUsage GetCollectionElementType(TypeUsage type)
    {
      if (type.EdmType.BuiltInTypeKind == BuiltInTypeKind.CollectionType)
      {
        return ((CollectionType) type.EdmType).TypeUsage;
      }
      else if (type.EdmType.BuiltInTypeKind == BuiltInTypeKind.RefType)
      {
        throw new NotSupportedException();
      }
      
      return null;
    }

    /// <summary>
    /// An explicit facet value wins; otherwise the default comes from the primitive type's facet
    /// description. Callers must name a facet the type describes, because a missing description
    /// leaves description null before DefaultValue is read. T must also match the stored value's
    /// type, or the cast throws.
    /// </summary>
    internal static T GetFacetValueOrDefault<T>(TypeUsage type, string facetName)
    {
      Facet facet;
      if (type.Facets.TryGetValue(facetName, false, out facet) && (facet.Value != null))
      {
        return (T) facet.Value;
      }

      FacetDescription description;
      TryGetFacetDescription(type.EdmType, facetName, out description);

      return (T) description.DefaultValue;
    }

    /// <summary>
    /// Only primitive types are searched, and names match ignoring case, unlike the case-sensitive
    /// facet lookups above; the first matching description is returned.
    /// </summary>
    internal static bool TryGetFacetDescription(EdmType type, string facetName, out FacetDescription description)
    {
      description = null;
      if (BuiltInTypeKind.PrimitiveType == type.BuiltInTypeKind)
      {
        PrimitiveType primitiveType = (PrimitiveType)type;
        foreach (FacetDescription current in primitiveType.FacetDescriptions)
        {
          if (facetName.Equals(current.FacetName, StringComparison.OrdinalIgnoreCase))
          {
            description = current;
            return true;
          }
        }
      }
      return false;
    }

    internal static IList<EdmProperty> GetUsageProperties(TypeUsage type)
    {
      return (GetEdmTypeProperties(type.EdmType));
    }

    /// <summary>
    /// Complex, entity and row types return their own Properties collection; any other kind gets a
    /// new empty list, so callers can iterate without a null check.
    /// </summary>
    internal static IList<EdmProperty> GetEdmTypeProperties(EdmType edmType)
    {
      switch (edmType.BuiltInTypeKind)
      {
        case BuiltInTypeKind.ComplexType:
          return ((ComplexType)edmType).Properties;

        case BuiltInTypeKind.EntityType:
          return ((EntityType)edmType).Properties;

        case BuiltInTypeKind.RowType:
          return ((RowType)edmType).Properties;
      }
      return new List<EdmProperty>();
    }

    /// <summary>
    /// Maps each of the 13 kinds below one to one onto DbType; any other kind throws
    /// InvalidOperationException.
    /// </summary>
    internal static DbType ToDbType(PrimitiveTypeKind primitiveTypeKind)
    {
      switch (primitiveTypeKind)
      {
        case PrimitiveTypeKind.Binary:
          return DbType.Binary;

        case PrimitiveTypeKind.Boolean:
          return DbType.Boolean;

        case PrimitiveTypeKind.Byte:
          return DbType.Byte;

        case PrimitiveTypeKind.DateTime:
          return DbType.DateTime;

        case PrimitiveTypeKind.Decimal:
          return DbType.Decimal;

        case PrimitiveTypeKind.Double:
          return DbType.Double;

        case PrimitiveTypeKind.Guid:
          return DbType.Guid;

        case PrimitiveTypeKind.Single:
          return DbType.Single;

        case PrimitiveTypeKind.SByte:
          return DbType.SByte;

        case PrimitiveTypeKind.Int16:
          return DbType.Int16;

        case PrimitiveTypeKind.Int32:
          return DbType.Int32;

        case PrimitiveTypeKind.Int64:
          return DbType.Int64;

        case PrimitiveTypeKind.String:
          return DbType.String;
      }
      throw new InvalidOperationException();
    }

    /// <summary>
    /// True only when the Nullable facet is present and its value is true; a missing facet counts
    /// as not nullable.
    /// </summary>
    internal static bool IsNullableType(TypeUsage type)
    {
      Facet facet;
      return type.Facets.TryGetValue(FacetNames.Nullable, false, out facet) && ((bool) facet.Value);
    }

    /// <summary>
    /// Both arguments are required. Direction is always Input and IsNullable follows the Nullable
    /// facet. A kind matching no branch, or a non-primitive usage, leaves the parameter's DbType
    /// unchanged.
    /// </summary>
    internal static void SetParameterDbType(DbParameter parameter, TypeUsage type)
    {
      if (parameter == null)
      {
        throw new ArgumentNullException("parameter");
      }
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }
      parameter.Direction = ParameterDirection.Input;
      parameter.IsNullable = IsNullableType(type);
      if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Binary))
      {
        SetBinaryParameterDbType(parameter, type, DbType.Binary);
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Boolean))
      {
        parameter.DbType = DbType.Boolean;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Byte))
      {
        parameter.DbType = DbType.Byte;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.DateTime))
      {
        parameter.DbType = DbType.DateTime;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Decimal))
      {
        SetDecimalParameterDbType(parameter, type, DbType.Decimal);
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Double))
      {
        parameter.DbType = DbType.Double;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Guid))
      {
        parameter.DbType = DbType.Guid;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Single))
      {
        parameter.DbType = DbType.Single;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.SByte))
      {
        parameter.DbType = DbType.SByte;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Int16))
      { 
        parameter.DbType = DbType.Int16;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Int32))
      {
        parameter.DbType = DbType.Int32;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.Int64))
      {
        parameter.DbType = DbType.Int64;
      }
      else if (TypeHelper.IsPrimitiveKind(type, PrimitiveTypeKind.String))
      {
        SetStringParameterDbType(parameter, type);
      }
    }

    /// <summary>
    /// DbType is set only when the FixedLength facet has a value, and then a missing Unicode facet
    /// means Unicode. Example: FixedLength true with Unicode false gives AnsiStringFixedLength, and
    /// FixedLength false with no Unicode facet gives String. Size is copied from a bounded
    /// MaxLength whether or not DbType was set.
    /// </summary>
    private static void SetStringParameterDbType(DbParameter parameter, TypeUsage type)
    {
      int maxLength;
      bool isUnicode = true;
      bool isFixedLength = false;
      if (TryGetFixedLength(type, out isFixedLength))
      {
        if (!TryGetUnicode(type, out isUnicode))
        {
          isUnicode = true;
        }
        if (isFixedLength)
        {
          parameter.DbType = isUnicode ? DbType.StringFixedLength : DbType.AnsiStringFixedLength;
        }
        else
        {
          parameter.DbType = isUnicode ? DbType.String : DbType.AnsiString;
        }
      }
      if (TryGetMaxLength(type, out maxLength))
      {
        parameter.Size = maxLength;
      }
    }

    /// <summary>
    /// Only String usages carry Unicode here; other kinds return false with isUnicode false.
    /// </summary>
    internal static bool TryGetUnicode(TypeUsage type, out bool isUnicode)
    {
      if (!IsPrimitiveKind(type, PrimitiveTypeKind.String))
      {
        isUnicode = false;
        return false;
      }
      return TryGetBoolFacet(type, FacetNames.Unicode, out isUnicode);
    }

    /// <summary>
    /// Precision and Scale are set through the IDbDataParameter view of the parameter. Each is set
    /// only when its facet is bounded and has a value; otherwise it is left unchanged.
    /// </summary>
    private static void SetDecimalParameterDbType(DbParameter parameter, TypeUsage type, DbType dbType)
    {
      parameter.DbType = dbType;
      byte precision;
      byte scale;
      IDbDataParameter dataParameter = parameter;
      if (TryGetPrecision(type, out precision))
      {
        dataParameter.Precision = precision;
      }
      if (TryGetScale(type, out scale))
      {
        dataParameter.Scale = scale;
      }
    }

    /// <summary>
    /// Only Decimal usages have precision here; other kinds give false and 0.
    /// </summary>
    internal static bool TryGetPrecision(TypeUsage type, out byte precision)
    {
      if (!IsPrimitiveKind(type, PrimitiveTypeKind.Decimal))
      {
        precision = 0;
        return false;
      }
      return TryGetByteFacet(type, FacetNames.Precision, out precision);
    }

    /// <summary>
    /// Same rule as TryGetPrecision, reading the Scale facet instead.
    /// </summary>
    internal static bool TryGetScale(TypeUsage type, out byte scale)
    {
      if (!IsPrimitiveKind(type, PrimitiveTypeKind.Decimal))
      {
        scale = 0;
        return false;
      }
      return TryGetByteFacet(type, FacetNames.Scale, out scale);
    }

    /// <summary>
    /// Size is copied from MaxLength only when that facet is bounded; an unbounded binary leaves
    /// Size unchanged.
    /// </summary>
    private static void SetBinaryParameterDbType(DbParameter parameter, TypeUsage type, DbType dbType)
    {
      parameter.DbType = dbType;
      int maxLength;
      if (TryGetMaxLength(type, out maxLength))
      {
        parameter.Size = maxLength;
      }
    }

    /// <summary>
    /// Same checks as TryGetIntFacet, but the facet value must be a byte, as Precision and Scale
    /// are.
    /// </summary>
    internal static bool TryGetByteFacet(TypeUsage type, string facetName, out byte value)
    {
      value = 0;
      Facet facet;
      if (type.Facets.TryGetValue(facetName, false, out facet) && (facet.Value != null) && !facet.IsUnbounded)
      {
        value = (byte) facet.Value;
        return true;
      }
      return false;
    }

    #endregion
  }
}
