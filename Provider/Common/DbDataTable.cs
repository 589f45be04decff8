using System.Data;
using System.Data.Common;

namespace JallaRel.Common
{
    /// <summary>
    /// A DataTable that holds its own connection, select, insert, update and delete commands and
    /// table mapping, and loads and saves itself through them.
    /// </summary>
    public abstract class DbDataTable : DataTable
    {
        readonly DataTableMapping tableMapping = new DataTableMapping();

        public DataTableMapping TableMapping
        {
            get { return tableMapping; }
        }

        protected abstract System.Data.Common.DbDataAdapter CreateDataAdapter();

        protected abstract DbCommand GetCommand(StatementType type);

        System.Data.Common.DbDataAdapter Adapter()
        {
            System.Data.Common.DbDataAdapter adapter = CreateDataAdapter();
            adapter.SelectCommand = GetCommand(StatementType.Select);
            adapter.InsertCommand = GetCommand(StatementType.Insert);
            adapter.UpdateCommand = GetCommand(StatementType.Update);
            adapter.DeleteCommand = GetCommand(StatementType.Delete);
            DataTableMapping mapping = new DataTableMapping(TableMapping.SourceTable, TableName);
            foreach (DataColumnMapping column in TableMapping.ColumnMappings)
                mapping.ColumnMappings.Add(column.SourceColumn, column.DataSetColumn);
            adapter.TableMappings.Add(mapping);
            return adapter;
        }

        /// <summary>Loads the rows that the select command returns.</summary>
        public int Fill()
        {
            using (System.Data.Common.DbDataAdapter adapter = Adapter())
                return adapter.Fill(this);
        }

        /// <summary>Saves the changed rows through the insert, update and delete commands.</summary>
        public int Update()
        {
            using (System.Data.Common.DbDataAdapter adapter = Adapter())
                return adapter.Update(this);
        }
    }
}
