using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// Writes one property of a component whose value is another component on the form (its
  /// Connection, say) as an assignment of that component's field, in place of what the base
  /// serializer wrote for it; a value that is not on the form is not written.
  /// </summary>
  public class ChildSerializer
  {
    private readonly PropertyInfo property;

    public ChildSerializer(PropertyInfo property)
    {
      this.property = property;
    }

    public void Serialize(IDesignerSerializationManager manager, object value, CodeStatementCollection statements)
    {
      for (int i = statements.Count - 1; i >= 0; i--)
      {
        CodeAssignStatement assign = statements[i] as CodeAssignStatement;
        CodePropertyReferenceExpression left = assign == null ? null : assign.Left as CodePropertyReferenceExpression;
        if (left != null && left.PropertyName == property.Name)
          statements.RemoveAt(i);
      }
      object child = property.GetValue(value, null);
      string name = manager.GetName(value);
      string childName = child == null ? null : manager.GetName(child);
      if (name == null || childName == null)
        return;
      CodeExpression target = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), name);
      statements.Add(new CodeAssignStatement(
        new CodePropertyReferenceExpression(target, property.Name),
        new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), childName)));
    }
  }
}
