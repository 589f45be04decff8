/*
 * Serializes OracleAlerter at design time by adding a child serializer for its Connection property
 * to the base reference serialization.
 */
namespace JallaRel.Oracle.Design
{
	using System;
  using System.Reflection;
	using System.Windows.Forms;
	using System.Drawing.Design;
  using System.Drawing.Drawing2D;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
	using System.IO.Compression;

  using JallaRel.Common;
  using JallaRel.Common.Design;

  public class OracleAlerterSerializer : ReferenceSerializer
  {
    #region Overrides
    protected override Type GetSerializedType()
    {
      return typeof(OracleAlerter);
    }

    protected override void AddSerializers()
    {
      // GetProperty finds only a public instance Connection declared directly on OracleAlerter,
      // not an inherited one.
      serializers.Add(new ChildSerializer(GetSerializedType().GetProperty("Connection", BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance)));
    }
    #endregion
  }
}
