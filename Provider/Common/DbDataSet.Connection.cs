using System.Data.Common;

namespace JallaRel.Common
{
    public partial class DbDataSet
    {
        /// <summary>The connection the DataSet's tables are made for.</summary>
        public DbConnection Connection { get; set; }
    }
}
