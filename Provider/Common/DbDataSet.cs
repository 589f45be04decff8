using System.Data;
using System.Data.Common;

namespace JallaRel.Common
{
    /// <summary>A DataSet whose tables (DbDataTable) load and save themselves.</summary>
    public partial class DbDataSet : DataSet
    {
        /// <summary>The connection the DataSet's tables are made for.</summary>
        public DbConnection Connection { get; set; }
    }
}
