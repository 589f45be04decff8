using System;
using System.Data.Common;
using System.Reflection;

namespace JallaRel.Oracle
{
    /// <summary>The provider's factory, registered under the invariant name "JallaRel.Oracle".</summary>
    public sealed partial class OracleProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly OracleProviderFactory Instance = new OracleProviderFactory();

        public override DbConnection CreateConnection() { return new OracleConnection(); }
        public override DbCommand CreateCommand() { return new OracleCommand(); }
        public override DbParameter CreateParameter() { return new OracleParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new OracleDataAdapter(); }
        public override DbCommandBuilder CreateCommandBuilder() { return new OracleCommandBuilder(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new OracleConnectionStringBuilder(); }

        /// <summary>
        /// Hands out the services that the factory's users ask for by type: the Entity Framework's
        /// DbProviderServices come from the JallaRel.Oracle.Entity assembly, loaded by name.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType.FullName != "System.Data.Common.DbProviderServices")
                return null;
            Type services = Type.GetType("JallaRel.Oracle.Entity.OracleEntityProviderServices, JallaRel.Oracle.Entity", true);
            return services.GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }
    }
}
