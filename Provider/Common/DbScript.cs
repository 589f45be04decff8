using System.ComponentModel;

namespace JallaRel.Common
{
    /// <summary>A component holding a SQL script, edited at design time.</summary>
    public abstract partial class DbScript : Component
    {
        string scriptText = "";

        public virtual string ScriptText
        {
            get { return scriptText; }
            set { scriptText = value ?? ""; }
        }
    }
}
