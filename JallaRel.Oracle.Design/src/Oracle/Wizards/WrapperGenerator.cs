/*
 * Turns each DbObjectTag in a selection into its own CodeDom compile unit in the project's default
 * namespace. The unit is rendered with the project's code provider and added as a file named after
 * the class. Each generated class keeps the OracleObject it wraps. It can be built around an
 * existing object, or from a connection, which creates a new object of the type. It reads and
 * writes each selected attribute through the object's string indexer.
 */
namespace JallaRel.Oracle.Wizards
{
  using System;
  using System.CodeDom;
  using System.Collections;
  using System.IO;
  using System.Text.RegularExpressions;
  using JallaRel.Common.Design;

  /// <summary>
  /// Writes a wrapper class for each selected object type into the project, in its language: the
  /// class holds an OracleObject of the type and has a property for each selected attribute.
  /// </summary>
  internal class WrapperGenerator
  {
    private readonly IIdeProject project;
    private readonly string source;

    public WrapperGenerator(IIdeProject project, string source)
    {
      this.project = project;
      this.source = source;
    }

    public void GenerateCode(SortedList selection)
    {
      foreach (DictionaryEntry entry in selection)
      {
        DbObjectTag tag = (DbObjectTag)entry.Value;
        CodeCompileUnit unit = new CodeCompileUnit();
        CodeNamespace ns = new CodeNamespace(project.DefaultNamespace);
        unit.Namespaces.Add(ns);
        CodeTypeDeclaration type = new CodeTypeDeclaration(Identifier(tag.Name));
        type.Comments.Add(new CodeCommentStatement("Wrapper of the Oracle object type " + tag + ", generated from " + source + "."));
        ns.Types.Add(type);

        // Holds tag.ToString(); for example, owner SCOTT and type ADDRESS give "SCOTT.ADDRESS",
        // which the connection constructor uses to create the object.
        type.Members.Add(new CodeMemberField(typeof(string), "OracleTypeName") {
          Attributes = MemberAttributes.Public | MemberAttributes.Const,
          InitExpression = new CodePrimitiveExpression(tag.ToString()) });
        type.Members.Add(new CodeMemberField(typeof(OracleObject), "oracleObject"));
        CodeFieldReferenceExpression field = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "oracleObject");

        CodeConstructor wrap = new CodeConstructor();
        wrap.Attributes = MemberAttributes.Public;
        wrap.Parameters.Add(new CodeParameterDeclarationExpression(typeof(OracleObject), "oracleObject"));
        wrap.Statements.Add(new CodeAssignStatement(field, new CodeArgumentReferenceExpression("oracleObject")));
        type.Members.Add(wrap);

        CodeConstructor create = new CodeConstructor();
        create.Attributes = MemberAttributes.Public;
        create.Parameters.Add(new CodeParameterDeclarationExpression(typeof(OracleConnection), "connection"));
        // ChainedConstructorArgs makes this constructor call the wrapping constructor with a new
        // OracleObject of OracleTypeName on the given connection, so both paths end with the field
        // set.
        create.ChainedConstructorArgs.Add(new CodeObjectCreateExpression(typeof(OracleObject),
          new CodeVariableReferenceExpression("OracleTypeName"), new CodeArgumentReferenceExpression("connection")));
        type.Members.Add(create);

        CodeMemberProperty objectProperty = new CodeMemberProperty();
        objectProperty.Name = "OracleObject";
        objectProperty.Type = new CodeTypeReference(typeof(OracleObject));
        objectProperty.Attributes = MemberAttributes.Public | MemberAttributes.Final;
        objectProperty.GetStatements.Add(new CodeMethodReturnStatement(field));
        type.Members.Add(objectProperty);

        foreach (string attribute in tag.SelectedAttributes)
        {
          // The indexer key is the attribute with its quotes removed, while the property name is
          // further made into a valid identifier by Identifier.
          CodeIndexerExpression value = new CodeIndexerExpression(field, new CodePrimitiveExpression(OracleUtils.UnQuote(attribute)));
          CodeMemberProperty property = new CodeMemberProperty();
          property.Name = Identifier(attribute);
          property.Type = new CodeTypeReference(typeof(object));
          property.Attributes = MemberAttributes.Public | MemberAttributes.Final;
          property.GetStatements.Add(new CodeMethodReturnStatement(value));
          // The setter writes the assigned value straight through the same indexer, so the wrapper
          // keeps no copy of attribute values.
          property.SetStatements.Add(new CodeAssignStatement(value, new CodePropertySetValueReferenceExpression()));
          type.Members.Add(property);
        }

        StringWriter writer = new StringWriter();
        project.CodeProvider.GenerateCodeFromCompileUnit(unit, writer, null);
        // The file name is the class identifier plus the code provider's file extension, so each
        // type gets its own file.
        project.AddFile(type.Name + "." + project.CodeProvider.FileExtension, writer.ToString());
      }
    }

    /// <summary>The Oracle name as an identifier: quotes taken off, other signs made _.</summary>
    private static string Identifier(string name)
    {
      // Every character outside A-Z, a-z, 0-9 and _ becomes _, so MY-TYPE gives MY_TYPE. A result
      // starting with a digit, such as 2ND, gets a leading _ (giving _2ND), since identifiers
      // cannot start with a digit.
      string identifier = Regex.Replace(OracleUtils.UnQuote(name), "[^A-Za-z0-9_]", "_");
      return Char.IsDigit(identifier[0]) ? "_" + identifier : identifier;
    }
  }
}
