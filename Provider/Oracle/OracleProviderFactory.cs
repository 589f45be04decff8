using System;
using System.Data.Common;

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

        /// <summary>Hands out the services that the factory's users ask for by type.</summary>
        public object GetService(Type serviceType)
        {
            return null;
        }
    }
}
