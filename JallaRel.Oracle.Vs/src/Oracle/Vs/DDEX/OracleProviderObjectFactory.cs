/*
 * DDEX object factory that returns Oracle implementations of the connection UI control, connection
 * properties and connection support, and leaves every other requested type to the ADO.NET base
 * factory.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Oracle.Vs.DDEX
{
    /// <summary>
    /// The fixed GUID gives this factory class a stable COM identity.
    /// </summary>
    [Guid("E9E1B6A3-544F-49D2-9D15-A29B0B2BD6F5")]
    class OracleProviderObjectFactory : AdoDotNetProviderObjectFactory
    {
        public OracleProviderObjectFactory()
        {
        }

        public override object CreateObject(Type objType)
        {
            if (objType == typeof(DataConnectionUIControl))
                return new OracleConnectionUIControl();
            else if (objType == typeof(DataConnectionProperties))
                return new OracleConnectionProperties();
            else if (objType == typeof(DataConnectionSupport))
                return new OracleConnectionSupport();

            return base.CreateObject(objType);
        }
    }
}
