namespace JallaRel.Oracle
{
    public partial class OracleConnection
    {
        /// <summary>The connection's name on the form it sits on; null when it sits on none.</summary>
        public string Name
        {
            get { return Site != null ? Site.Name : null; }
        }
    }
}
