using System.Data.Common;

namespace JallaRel.Common
{
    public abstract partial class DbScript
    {
        /// <summary>The connection the script runs on; a provider's script shows it under its own type.</summary>
        public DbConnection Connection { get; set; }
    }
}
