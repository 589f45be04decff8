// Stand-in for Visual Studio's data tools (Microsoft.VisualStudio.Data and .AdoDotNet), which
// can't be had here: the object factory that a data provider registers, and the connection
// properties, connection support and connection UI control it makes. The ADO.NET connection
// properties keep the connection string in a DbConnectionStringBuilder.
using System;
using System.Data.Common;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Data
{
    /// <summary>Makes the provider's objects that the data tools ask for by type; null for none.</summary>
    public abstract class DataProviderObjectFactory
    {
        public virtual object CreateObject(Type objType)
        {
            return null;
        }
    }

    public abstract class DataConnectionProperties
    {
        public abstract void Parse(string s);
    }

    public abstract class DataConnectionSupport
    {
    }

    public abstract class DataConnectionUIControl : UserControl
    {
    }
}

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetProviderObjectFactory : DataProviderObjectFactory
    {
    }

    public class AdoDotNetConnectionProperties : DataConnectionProperties
    {
        public AdoDotNetConnectionProperties()
        {
            ConnectionStringBuilder = new DbConnectionStringBuilder();
        }

        public DbConnectionStringBuilder ConnectionStringBuilder { get; private set; }

        public override void Parse(string s)
        {
            ConnectionStringBuilder.ConnectionString = s;
        }

        public override string ToString()
        {
            return ConnectionStringBuilder.ConnectionString;
        }
    }
}
