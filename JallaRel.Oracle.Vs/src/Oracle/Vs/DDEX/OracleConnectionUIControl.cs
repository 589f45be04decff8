using JallaRel.Common.Vs.DDEX;

namespace JallaRel.Oracle.Vs.DDEX
{
    /// <summary>The data tools' connection panel for Oracle: user, password and server.</summary>
    class OracleConnectionUIControl : ConnectionPropertiesPanel
    {
        public OracleConnectionUIControl()
        {
            AddField("User Id", "User Id", false);
            AddField("Password", "Password", true);
            AddField("Server", "Server", false);
        }
    }
}
