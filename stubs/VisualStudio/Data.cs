// Stand-in for Visual Studio's data tools (Microsoft.VisualStudio.Data and .AdoDotNet), which
// can't be had here: the object factory that a data provider registers, and the connection
// properties, connection support and connection UI control it makes. The ADO.NET connection
// properties keep the connection string in a DbConnectionStringBuilder (the provider's own, for a
// provider named by its invariant name); the connection support opens the provider's connection
// through DbProviderFactories.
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
        public abstract string ConnectionString { get; set; }

        /// <summary>Opens the connection; with doPromptCheck, a failure returns false so the tools can ask the user.</summary>
        public abstract bool Open(bool doPromptCheck);

        public abstract void Close();
    }

    /// <summary>The control the tools show to edit connection properties.</summary>
    public abstract class DataConnectionUIControl : UserControl
    {
        object connectionProperties;

        protected object ConnectionProperties
        {
            get { return connectionProperties; }
        }

        public virtual void Initialize(object connectionProperties)
        {
            this.connectionProperties = connectionProperties;
        }

        /// <summary>Shows the properties' current values.</summary>
        public virtual void LoadProperties()
        {
        }
    }
}

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetProviderObjectFactory : DataProviderObjectFactory
    {
    }

    public class AdoDotNetConnectionProperties : DataConnectionProperties
    {
        public AdoDotNetConnectionProperties(string providerInvariantName)
        {
            ConnectionStringBuilder = DbProviderFactories.GetFactory(providerInvariantName).CreateConnectionStringBuilder();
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

    public class AdoDotNetConnectionSupport : DataConnectionSupport
    {
        readonly string providerInvariantName;
        DbConnection connection;

        public AdoDotNetConnectionSupport(string providerInvariantName)
        {
            this.providerInvariantName = providerInvariantName;
        }

        public override string ConnectionString { get; set; }

        /// <summary>The provider's connection, once opened.</summary>
        public DbConnection ProviderObject
        {
            get { return connection; }
        }

        public override bool Open(bool doPromptCheck)
        {
            if (connection == null)
                connection = DbProviderFactories.GetFactory(providerInvariantName).CreateConnection();
            connection.Close();
            connection.ConnectionString = ConnectionString;
            try
            {
                connection.Open();
            }
            catch (DbException)
            {
                if (!doPromptCheck)
                    throw;
                return false;
            }
            return true;
        }

        public override void Close()
        {
            if (connection != null)
                connection.Close();
        }
    }
}
