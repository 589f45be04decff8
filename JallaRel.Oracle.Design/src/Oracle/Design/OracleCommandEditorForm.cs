using System.Data;
using System.Windows.Forms;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  /// <summary>The command editor for OracleCommand; array and record parameter values are edited element by element.</summary>
  public class OracleCommandEditorForm : CommandEditorForm
  {
    public OracleCommandEditorForm()
    {
      Name = "OracleCommandEditorForm";
      Text = "OracleCommand Editor";
    }

    protected override Form CreateParameterValueEditor(IDataParameter parameter)
    {
      return new ArrayParameterEditorForm(parameter);
    }
  }
}
