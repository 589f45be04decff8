using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Writes a component as its base type's serializer does, then lets each ChildSerializer write
  /// the property it owns (a reference to another component on the form).
  /// </summary>
  public abstract class ReferenceSerializer : CodeDomSerializer
  {
    protected List<ChildSerializer> serializers = new List<ChildSerializer>();
    private bool added;

    /// <summary>The component type this serializer writes.</summary>
    protected abstract Type GetSerializedType();

    /// <summary>Adds the child serializers to serializers; called once, before the first write.</summary>
    protected virtual void AddSerializers()
    {
    }

    private CodeDomSerializer BaseSerializer(IDesignerSerializationManager manager)
    {
      return (CodeDomSerializer)manager.GetSerializer(GetSerializedType().BaseType, typeof(CodeDomSerializer));
    }

    public override object Serialize(IDesignerSerializationManager manager, object value)
    {
      if (!added)
      {
        AddSerializers();
        added = true;
      }
      object code = BaseSerializer(manager).Serialize(manager, value);
      CodeStatementCollection statements = code as CodeStatementCollection;
      if (statements != null)
        foreach (ChildSerializer serializer in serializers)
          serializer.Serialize(manager, value, statements);
      return code;
    }

    public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
    {
      return BaseSerializer(manager).Deserialize(manager, codeObject);
    }
  }
}
