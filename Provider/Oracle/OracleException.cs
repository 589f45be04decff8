using System;
using System.Data.Common;

namespace JallaRel.Oracle
{
    /// <summary>An error the Oracle server answered with; Code is Oracle's error number.</summary>
    [Serializable]
    public partial class OracleException : DbException
    {
        readonly int code;

        public OracleException(int code, string message) : base(message)
        {
            this.code = code;
        }

        public int Code
        {
            get { return code; }
        }

        public override int ErrorCode
        {
            get { return code; }
        }
    }
}
