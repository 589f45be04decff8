/*
 * Holds one design-time value together with its Oracle type and converts between text and the
 * stored value through OracleUtils. RawValue reads and writes the value unchanged, while TextValue
 * formats it for display and parses typed input.
 */
using System;
using JallaRel.Common;
using JallaRel.Oracle;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
  internal class OracleValueCell
  {
    private OracleDbType oracleDbType;
    private object rawValue;

    public OracleValueCell(OracleDbType dbType, object value)
    {
      oracleDbType = dbType;
      rawValue = value;
    }

    internal object RawValue
    {
      get
      {
        return rawValue;
      }
      set
      {
        rawValue = value;
      }
    }

    public string TextValue
    {
      get
      {
        return OracleUtils.OracleValueToString(rawValue);
      }
      set
      {
        // Null text clears the value without any conversion.
        if (value == null)
        {
          rawValue = null;
        }
        else
        {
          // Char and NChar text is stored as the string itself; any other type is converted
          // according to oracleDbType.
          if (oracleDbType == OracleDbType.Char || oracleDbType == OracleDbType.NChar)
          {
            rawValue = value;
          }
          else
          {
            rawValue = OracleUtils.ObjectToOracleValue(value, oracleDbType);
          }
        }
      }
    }
  }
}
