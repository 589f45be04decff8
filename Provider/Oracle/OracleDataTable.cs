/*
 * Gives the common DbDataTable its Oracle parts: CreateDataAdapter supplies an OracleDataAdapter,
 * and GetCommand supplies one of the four commands by statement type. Setting Connection points
 * every command already assigned at the new connection.
 */
using System.Data;
using System.Data.Common;

namespace JallaRel.Oracle
{
    /// <summary>A DataTable that loads and saves itself through its own Oracle commands.</summary>
    public partial class OracleDataTable : JallaRel.Common.DbDataTable
    {
        OracleConnection connection;

        public OracleDataTable()
        {
        }

        public OracleConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                // Commands assigned after Connection keep their own connection, so Connection must
                // be set last, or set again, to bring them in line.
                foreach (OracleCommand command in new[] { SelectCommand, InsertCommand, UpdateCommand, DeleteCommand })
                    if (command != null)
                        command.Connection = value;
            }
        }

        public OracleCommand SelectCommand { get; set; }

        public OracleCommand InsertCommand { get; set; }

        public OracleCommand UpdateCommand { get; set; }

        public OracleCommand DeleteCommand { get; set; }

        protected override System.Data.Common.DbDataAdapter CreateDataAdapter()
        {
            return new OracleDataAdapter();
        }

        protected override DbCommand GetCommand(StatementType type)
        {
            switch (type)
            {
                case StatementType.Select: return SelectCommand;
                case StatementType.Insert: return InsertCommand;
                case StatementType.Update: return UpdateCommand;
                // Any type other than Select, Insert or Update, including Batch, returns the
                // delete command.
                default: return DeleteCommand;
            }
        }
    }

    /// <summary>A DataSet of OracleDataTables.</summary>
    public partial class OracleDataSet : JallaRel.Common.DbDataSet
    {
    }
}
