using System.Reflection;

namespace JallaRel.Common.Design
{
  /// <summary>Writes a provider's command; its Connection as a reference to the connection on the form.</summary>
  public abstract class DbCommandSerializer : ReferenceSerializer
  {
    protected override void AddSerializers()
    {
      serializers.Add(new ChildSerializer(GetSerializedType().GetProperty("Connection",
        BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)));
    }
  }
}
