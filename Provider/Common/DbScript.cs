using System.ComponentModel;
using System.Data.Common;

namespace JallaRel.Common
{
    /// <summary>A component holding a SQL script for a connection, edited at design time.</summary>
    public abstract class DbScript : Component
    {
        string scriptText = "";

        public virtual string ScriptText
        {
            get { return scriptText; }
            set { scriptText = value ?? ""; }
        }

        public DbConnection Connection
        {
            get { return DbConnection; }
        }

        protected abstract DbConnection DbConnection { get; }
    }
}
