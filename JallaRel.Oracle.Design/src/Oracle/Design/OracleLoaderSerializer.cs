/*
 * Adds code-generation serialization for OracleLoader by registering a child serializer for its
 * Connection property on top of the base reference serializer.
 */
using System;
using JallaRel.Common.Design;
using System.CodeDom;
using System.Reflection;

namespace JallaRel.Oracle.Design
{
  //   This class is used to provide design time support for <see cref="T:JallaRel.Oracle.OracleLoader"/>.
  // 
  public class OracleLoaderSerializer : JallaRel.Common.Design.ReferenceSerializer
  {
    protected override void AddSerializers()
    {
      // GetSerializedType supplies the reflected type, so the lookup finds only the Connection
      // property declared on OracleLoader.
      this.serializers.Add(new ChildSerializer(this.GetSerializedType().GetProperty("Connection", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)));
    }

    protected override Type GetSerializedType()
    {
      return typeof(OracleLoader);
    }
  }
}
