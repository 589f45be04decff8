using System;

namespace JallaRel.Oracle
{
    public static partial class OracleUtils
    {
        /// <summary>Errors after which the session cannot go on: the server or the session is gone or cannot be reached.</summary>
        static readonly int[] FatalErrors = { 28, 1012, 1033, 1034, 1089, 3113, 3114, 3135, 12154, 12203, 12541 };

        public static bool IsFatalError(OracleException exception)
        {
            return Array.IndexOf(FatalErrors, exception.Code) >= 0;
        }
    }
}
