using System.Data;

namespace JallaRel.Common
{
    /// <summary>A DataSet whose tables (DbDataTable) load and save themselves.</summary>
    public partial class DbDataSet : DataSet
    {
        /// <summary>Fills every table that has a select command.</summary>
        public void Fill()
        {
            foreach (DataTable table in Tables)
                if (table is DbDataTable)
                    ((DbDataTable)table).Fill();
        }
    }
}
