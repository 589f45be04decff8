/*
 * Five internal enums whose members carry only ordinal names. Each starts at 0 and rises by one,
 * so Eighth in DesignerStage equals 7.
 */
namespace JallaRel.Common.Design
{
  internal enum CommandKind
  {
    First,
    Second,
    Third
  }

  internal enum EditorMode
  {
    First,
    Second,
    Third
  }

  internal enum DesignerStage
  {
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth,
    Seventh,
    Eighth
  }

  internal enum ConnectionStage
  {
    First,
    Second,
    Third,
    Fourth,
    Fifth
  }

  internal enum ParameterStage
  {
    First,
    Second,
    Third,
    Fourth,
    Fifth
  }
}
