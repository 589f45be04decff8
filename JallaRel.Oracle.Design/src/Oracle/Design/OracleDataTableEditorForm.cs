namespace JallaRel.Oracle.Design
{
  /// <summary>The table editor of an OracleDataTable: its commands in the data adapter editor.</summary>
  internal class OracleDataTableEditorForm : OracleDataAdapterEditorForm
  {
    public OracleDataTableEditorForm(OracleDataTable dataTable)
      : base(dataTable)
    {
      Name = "OracleDataTableEditorForm";
      Text = "OracleDataTable Editor: " + dataTable.TableName;
    }
  }
}
