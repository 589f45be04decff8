namespace JallaRel.Common.Design
{
  using System.CodeDom.Compiler;

  /// <summary>
  /// The project of the development environment that a design-time service works in; the
  /// environment's integration implements it. The design forms run without one (null).
  /// </summary>
  public interface IIdeProject
  {
    /// <summary>The namespace that new code files of the project are put in.</summary>
    string DefaultNamespace { get; }

    /// <summary>The code provider of the project's language.</summary>
    CodeDomProvider CodeProvider { get; }

    /// <summary>Writes a code file of that name into the project's folder, adds it to the project, and gives its path.</summary>
    string AddFile(string fileName, string text);
  }
}
