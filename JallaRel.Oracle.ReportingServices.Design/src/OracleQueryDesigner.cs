/*
 * Picks the designer setup by command type: text queries go to one initializer, while
 * stored-procedure and table-direct commands both go to the stored-procedure one.
 */
using System.Windows.Forms;

using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.QueryDesigners;

namespace JallaRel.Oracle.ReportingServices.Design
{
  public class OracleQueryDesigner : VDTQueryDesigner
  {
    public override bool InitializeQueryDesigner()
    {
      // With no command, setup returns false.
      if (m_command == null)
        return false;

      if (m_command.CommandType == CommandType.Text)
        return InitQueryDesigner();
      else if (m_command.CommandType == CommandType.StoredProcedure)
        return base.InitializeStoredProcQueryDesigner();
      else if (m_command.CommandType == CommandType.TableDirect)
        return base.InitializeStoredProcQueryDesigner();

      // Any other command type returns false too.
      return false;
    }
  }

}
