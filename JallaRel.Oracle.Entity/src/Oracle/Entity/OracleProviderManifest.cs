/*
 * Describes Oracle storage types to the Entity Framework. The base class is fed the
 * ProviderManifest.xml embedded resource, and the overrides translate types in both directions.
 * GetEdmType looks up a store type by lowercased name and turns it into an EDM usage with Oracle
 * default lengths. GetStoreType turns an EDM primitive usage into an Oracle store type, capping
 * lengths and choosing between blob and raw or among the character types. GetDbInformation serves
 * the store schema definition and mapping from two more embedded resources, and TypeHelper
 * supplies the facet reads.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Reflection;
using System.Xml;
namespace JallaRel.Oracle.Entity
{
  using JallaRel.Data;
  using JallaRel.Oracle;
  using JallaRel.Common.Entity;

  internal class OracleProviderManifest : DbXmlEnabledProviderManifest
  {
    /// <summary>
    /// Accepts only an OracleConnection. The connection is checked by CreateManifestReader, but the
    /// manifest itself comes from the embedded resource.
    /// </summary>
    public OracleProviderManifest(DbConnection connection)
      : base(CreateManifestReader(connection))
    {
    }

    /// <summary>
    /// Builds the manifest from the same embedded resource; the new OracleConnection only serves to
    /// pass the connection check in CreateManifestReader.
    /// </summary>
    public OracleProviderManifest(string manifestToken) : base(CreateManifestReader(new OracleConnection()))
    {
    }

    /// <summary>
    /// Only the two standard information types are answered, each from its own embedded resource;
    /// any other value throws ArgumentException.
    /// </summary>
    protected override XmlReader GetDbInformation(string informationType)
    {
      if (informationType == DbProviderManifest.StoreSchemaDefinition)
      {
        return GetStoreSchemaDescription();
      }
      else if (informationType == DbProviderManifest.StoreSchemaMapping)
      {
        return GetStoreSchemaMapping();
      }
          else
          {
              throw new System.ArgumentException("ProviderReturnedNullForGetDbInformation(informationType)");
          }
    }

    /// <summary>
    /// The lowercased name must be a key of the base class's store-to-EDM map and also a case in
    /// the switch below. A mapped name absent from the switch throws NotSupportedException.
    /// </summary>
    public override TypeUsage GetEdmType(TypeUsage storeType)
    {
      if (storeType == null)
      {
        throw new ArgumentNullException("storeType");
      }
      string storeTypeName = storeType.EdmType.Name.ToLowerInvariant();
      if (!StoreTypeNameToEdmPrimitiveType.ContainsKey(storeTypeName))
      {
        throw new ArgumentException("ProviderDoesNotSupportType(key)");
      }
      PrimitiveType edmPrimitiveType = StoreTypeNameToEdmPrimitiveType[storeTypeName];
      int maxLength = 0;
          bool bIsUnicode = true;
      bool fixedLength = false;
      // True here means no length is passed on, so the resulting type usage carries no MaxLength.
      // False passes maxLength.
      bool isUnbounded = true;
      PrimitiveTypeKind typeKind;
      // Date, numeric and default cases return directly. The string and binary cases only collect
      // kind, length, Unicode and fixed-length settings, which the second switch turns into a
      // usage.
      switch (storeTypeName)
      {
        case "char":
        case "nchar":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = false;
          // A bounded MaxLength on the store type is kept; otherwise char and nchar default to
          // 2000.
          if (!TypeHelper.TryGetMaxLength(storeType, out maxLength))
          {
            maxLength = 2000;
          }
          bIsUnicode = true;
          // fixedLength is the fixed-length argument. It is true for char, nchar, rowid and urowid,
          // and false for the rest.
          fixedLength = true;
                    break;

        case "nvarchar2":
        case "varchar2":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = false;
          // Without a bounded MaxLength, varchar2 and nvarchar2 get 4000. Example: varchar2 with
          // MaxLength 100 becomes a variable-length String usage with MaxLength 100.
          if (!TypeHelper.TryGetMaxLength(storeType, out maxLength))
          {
            maxLength = 4000;
          }
          // Every string case in this switch sets Unicode true, including char and varchar2.
          bIsUnicode = true;
          fixedLength = false;
                    break;

        case "long":
        case "nclob":
        case "clob":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = true;
          bIsUnicode = true;
          fixedLength = false;
                    break;

        case "date":
        case "timestamp":
        case "timestamp with time zone":
        case "timestamp with local time zone":
          // All four date and timestamp names become a DateTime usage with no precision given.
          return TypeUsage.CreateDateTimeTypeUsage(edmPrimitiveType, null);

        case "blob":
        case "long raw":
          typeKind = PrimitiveTypeKind.Binary;
          isUnbounded = true;
          fixedLength = false;
          break;

        case "raw":
          typeKind = PrimitiveTypeKind.Binary;
          isUnbounded = false;
          // raw keeps its bounded length or defaults to 2000, while blob and long raw above carry
          // no length.
          if (!TypeHelper.TryGetMaxLength(storeType, out maxLength))
          {
            maxLength = 2000;
          }
          fixedLength = false;
                    break;

        case "rowid":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = false;
          // rowid, urowid and the interval types get fixed lengths that ignore any facet on the
          // store type.
          maxLength = 18;
          bIsUnicode = true;
          fixedLength = true;
                    break;

        case "interval year to month":
        case "interval day to second":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = false;
          maxLength = 40;
          bIsUnicode = true;
          fixedLength = false;
                    break;

        case "urowid":
          typeKind = PrimitiveTypeKind.String;
          isUnbounded = false;
          maxLength = 4000;
          bIsUnicode = true;
          fixedLength = true;
                    break;

        case "float":
        case "real":
        case "binary_float":
        case "binary_double":
        case "decimal":
          byte nPrecision;
          byte nScale;
          // Precision and scale are carried over only when both are present and bounded. If
          // precision is missing, scale is never read, and the default decimal usage is returned.
          if (TypeHelper.TryGetPrecision(storeType, out nPrecision) && TypeHelper.TryGetScale(storeType, out nScale))
          {
            return TypeUsage.CreateDecimalTypeUsage(edmPrimitiveType, nPrecision, nScale);
          }
          return TypeUsage.CreateDecimalTypeUsage(edmPrimitiveType);

        case "int":
        case "double":
        case "bool":
          // int, double and bool return the default usage of their mapped EDM type with no facets
          // set.
          return TypeUsage.CreateDefaultTypeUsage(edmPrimitiveType);
        default:
          throw new NotSupportedException("ProviderDoesNotSupportType(key)");
      }
      // Only the string and binary cases reach this switch; isUnbounded selects the overload that
      // passes no MaxLength.
      switch (typeKind)
      {
        case PrimitiveTypeKind.Binary:
          if (!isUnbounded)
          {
            return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, fixedLength, maxLength);
          }
          else
          {
            return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, fixedLength);
          }

        case PrimitiveTypeKind.String:
          if (!isUnbounded)
          {
            return TypeUsage.CreateStringTypeUsage(edmPrimitiveType, bIsUnicode, fixedLength, maxLength);
          }
          else
          {
            return TypeUsage.CreateStringTypeUsage(edmPrimitiveType, bIsUnicode, fixedLength);
          }
      }
      throw new NotSupportedException("ProviderDoesNotSupportType(key)");
    }

    /// <summary>
    /// The connection is only checked for null and for being an OracleConnection; the reader always
    /// comes from the ProviderManifest.xml resource in this assembly.
    /// </summary>
    internal static XmlReader CreateManifestReader(DbConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }
      if (!(connection is OracleConnection))
      {
        throw new System.ArgumentException("Mapping_Provider_WrongConnectionType(typeof(SqlConnection))");
      }
      return XmlReader.Create(typeof(OracleProviderManifest).Assembly.GetManifestResourceStream("JallaRel.Oracle.Entity.ProviderManifest.xml"));
    }

    public override ReadOnlyCollection<EdmFunction> GetStoreFunctions()
    {
      return base.GetStoreFunctions();
    }

    #region Private Method(s)

    /// <summary>
    /// Reads the embedded store schema definition from the assembly of this object's runtime type.
    /// </summary>
    private XmlReader GetStoreSchemaDescription()
    {
      return XmlReader.Create(this.GetType().Assembly.GetManifestResourceStream("JallaRel.Oracle.Entity.StoreSchemaDefinition.ssdl"));
    }

    /// <summary>
    /// Reads the embedded store schema mapping the same way.
    /// </summary>
    private XmlReader GetStoreSchemaMapping()
    {
      return XmlReader.Create(this.GetType().Assembly.GetManifestResourceStream("JallaRel.Oracle.Entity.StoreSchemaMapping.msl"));
    }

    /// <summary>
    /// Only Binary, DateTime, Decimal, Double, Int32 and String are mapped. Any other primitive
    /// kind throws NotSupportedException, and a non-primitive usage throws ArgumentException.
    /// Facets are read by name from the given usage.
    /// </summary>
    public override TypeUsage GetStoreType(TypeUsage edmType)
    {
      if (edmType == null)
      {
        throw new ArgumentNullException("edmType");
      }
      PrimitiveType type = edmType.EdmType as PrimitiveType;
      if (type == null)
      {
        throw new ArgumentException("ProviderDoesNotSupportType(edmType.Identity)");
      }
      ReadOnlyMetadataCollection<Facet> facets = edmType.Facets;
      switch (type.PrimitiveTypeKind)
      {
        case PrimitiveTypeKind.Binary:
        {
          bool? fixedLength = (bool?) facets["FixedLength"].Value;
          Facet facet = facets["MaxLength"];
          // An unbounded, missing or over 2000 length maps to blob, and anything else maps
          // to raw of that length. Example: MaxLength 500 gives raw(500), and 3000 gives blob.
          bool useBlob = facet.IsUnbounded || (facet.Value == null) || (((int) facet.Value) > 2000);
          // int.MinValue only fills the variable in the blob case, where no length is passed on.
          int maxLength = useBlob ? int.MinValue : ((int) facet.Value);
          if (useBlob)
          {
            return TypeUsage.CreateBinaryTypeUsage(base.StoreTypeNameToStorePrimitiveType["blob"], false);
          }
          else
          {
            return TypeUsage.CreateBinaryTypeUsage(base.StoreTypeNameToStorePrimitiveType["raw"], false, maxLength);
          }
        }
        case PrimitiveTypeKind.DateTime:
        {
          // Every DateTime maps to the date store type with default facets.
          PrimitiveType primitiveType = base.StoreTypeNameToStorePrimitiveType["date"];
          return TypeUsage.CreateDefaultTypeUsage(primitiveType);
        }
        case PrimitiveTypeKind.Decimal:
        {
          byte precision;
          byte scale;
          if (!TypeHelper.TryGetPrecision(edmType, out precision))
          {
            // A missing precision defaults to 18 and a missing scale to 0. A positive scale
            // selects the "float" store type and a zero scale the "decimal" store type, and precision
            // and scale are carried to either.
            precision = 18;
          }
          if (!TypeHelper.TryGetScale(edmType, out scale))
          {
            scale = 0;
          }
          PrimitiveType storeType;
          // Example: precision 10 and scale 2 give float(10,2), while a usage with neither facet
          // gives decimal(18,0).
          if (scale > 0)
          {
            storeType = base.StoreTypeNameToStorePrimitiveType["float"];
          }
          else
          {
            storeType = base.StoreTypeNameToStorePrimitiveType["decimal"];
          }
          return TypeUsage.CreateDecimalTypeUsage(storeType, precision, scale);
        }
        case PrimitiveTypeKind.Double:
        {
          // Double and Int32 map to the double and int store types with default facets.
          PrimitiveType primitiveType = base.StoreTypeNameToStorePrimitiveType["double"];
          return TypeUsage.CreateDefaultTypeUsage(primitiveType);
        }
        case PrimitiveTypeKind.Int32:
        {
          PrimitiveType primitiveType = base.StoreTypeNameToStorePrimitiveType["int"];
          return TypeUsage.CreateDefaultTypeUsage(primitiveType);
        }
        case PrimitiveTypeKind.String:
        {
          // A missing Unicode value means Unicode, and a missing FixedLength value means variable
          // length.
          bool isUnicode = (facets["Unicode"].Value == null) || ((bool)facets["Unicode"].Value);
          bool isFixedLength = (facets["FixedLength"].Value != null) && ((bool)facets["FixedLength"].Value);
          Facet facet = facets["MaxLength"];
          // The length limit is 4000 for Unicode and 8000 otherwise. A longer,
          // unbounded or missing length is replaced by that limit. Example: a Unicode MaxLength of
          // 5000 becomes 4000.
          bool useLimit = facet.IsUnbounded || (facet.Value == null) || (((int) facet.Value) > (isUnicode ? 4000 : 8000));
          // int.MinValue is overwritten in every branch below whenever useLimit is true, so it
          // never reaches a store type.
          int maxLength = useLimit ? int.MinValue : ((int) facet.Value);
          if (isUnicode)
          {
            if (useLimit)
            {
              maxLength = 4000;
            }
            // A Unicode string maps to "nchar" when it is fixed length, and to "nvarchar2"
            // otherwise.
            return TypeUsage.CreateStringTypeUsage(base.StoreTypeNameToStorePrimitiveType[isFixedLength ? "nchar" : "nvarchar2"], isUnicode, isFixedLength, maxLength);
          }
          else
          {
            // Example: a non-Unicode, variable-length string with MaxLength 9000 gives
            // varchar2(8000), and a non-Unicode fixed-length one with MaxLength 10 gives char(10).
            if (isFixedLength)
            {
              if (useLimit)
              {
                maxLength = 8000;
              }
              return TypeUsage.CreateStringTypeUsage(base.StoreTypeNameToStorePrimitiveType["char"], isUnicode, true, maxLength);
            }
            else
            {
              if (useLimit)
              {
                maxLength = 8000;
              }
              return TypeUsage.CreateStringTypeUsage(base.StoreTypeNameToStorePrimitiveType["varchar2"], isUnicode, false, maxLength);
            }
          }
        }
      }
      throw new NotSupportedException("NoStoreTypeForEdmType(edmType.Identity, type.PrimitiveTypeKind)");
    }

    /// <summary>
    /// GetStoreTypes and GetFacetDescriptions return what the base class built from the manifest
    /// XML.
    /// </summary>
    public override ReadOnlyCollection<PrimitiveType> GetStoreTypes()
    {
      return base.GetStoreTypes();
    }

    public override ReadOnlyCollection<FacetDescription> GetFacetDescriptions(EdmType edmType)
    {
      return base.GetFacetDescriptions(edmType);
    }

    /// <summary>
    /// Provider, Token and NamespaceName return the values of the instance fields below.
    /// </summary>
    public string Provider
    {
      get
      {
            return ProviderInvariantName;
            }
    }

    public string Token
    {
      get
      {
            return tokenValue;
      }
    }
    public override string NamespaceName 
    {
      get { 
        return NamespaceNameValue;
      }
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// Set inline and not assigned anywhere else in this class.
    /// </summary>
    string ProviderInvariantName = "JallaRel.Oracle.Entity";
    string tokenValue = "ORA";
    string NamespaceNameValue = "JallaRel.Oracle";
    #endregion
  }
}
