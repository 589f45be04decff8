namespace JallaRel.Common.Design
{
  /// <summary>
  /// The project of the development environment that a design-time service works in; the
  /// environment's integration implements it. The design forms run without one (null).
  /// </summary>
  public interface IIdeProject
  {
  }
}
