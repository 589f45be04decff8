namespace JallaRel.Oracle.Wizards
{
  using System.Collections;

  /// <summary>
  /// An object type in the Objects wizard: its owner and name (quoted where Oracle needs it), the
  /// attributes read for it and those checked.
  /// </summary>
  internal class DbObjectTag
  {
    public string FOwner;
    public string Name;
    public ArrayList ClassAttributes;
    public ArrayList SelectedAttributes;

    /// <summary>owner.type, or the type alone when there is no owner.</summary>
    public override string ToString()
    {
      return FOwner == null || FOwner == "" ? Name : FOwner + "." + Name;
    }
  }
}
