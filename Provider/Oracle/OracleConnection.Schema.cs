/*
 * Answers schema requests for the connection. DataSourceInformation is built in memory. Each of
 * the five dictionary collections picks one SQL query and runs it through an OracleCommand and an
 * OracleDataAdapter on this connection, with the restriction values bound as :r0, :r1 and so on.
 * Any other collection name goes to the base class.
 */
using System.Data;

namespace JallaRel.Oracle
{
    public partial class OracleConnection
    {
        /// <summary>
        /// Passes no restrictions, so every :rN parameter becomes '%' and the whole collection is
        /// returned.
        /// </summary>
        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, null);
        }

        /// <summary>
        /// DataSourceInformation (how parameters are written, which the command builder asks for),
        /// and the schema collections read from the dictionary: Users, Tables, Columns, IndexColumns and
        /// ForeignKeyColumns. Restrictions are LIKE patterns in the order each query lists them;
        /// a missing or null one matches everything.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            string sql;
            // The name is matched case-insensitively by upper-casing it, while the table keeps the
            // caller's spelling as its TableName. A null collectionName throws here.
            switch (collectionName.ToUpperInvariant())
            {
                case "DATASOURCEINFORMATION":
                    DataTable information = new DataTable(collectionName);
                    information.Columns.Add("ParameterMarkerFormat", typeof(string));
                    information.Columns.Add("ParameterNameMaxLength", typeof(int));
                    information.Columns.Add("ParameterNamePattern", typeof(string));
                    // Parameters are written as :name, with names of at most 30 characters that
                    // start with a letter followed by letters, digits, '_', '$' or '#'.
                    information.Rows.Add(":{0}", 30, "^[A-Za-z][A-Za-z0-9_$#]*$");
                    return information;
                case "USERS":
                    sql = "SELECT USERNAME \"Name\" FROM USERS WHERE USERNAME LIKE :r0 ORDER BY 1";
                    break;
                case "TABLES":
                    sql = "SELECT OWNER \"Schema\", OBJECT_NAME \"Name\" FROM ALL_OBJECTS " +
                        "WHERE OBJECT_TYPE = 'TABLE' AND OWNER LIKE :r0 AND OBJECT_NAME LIKE :r1 ORDER BY 1, 2";
                    break;
                case "COLUMNS":
                    sql = "SELECT OWNER \"Schema\", TABLE_NAME \"Table\", COLUMN_NAME \"Name\", COLUMN_ID \"Position\", " +
                        "DATA_TYPE \"DataType\", DATA_LENGTH \"Length\", NULLABLE \"Nullable\" FROM ALL_TAB_COLUMNS " +
                        "WHERE OWNER LIKE :r0 AND TABLE_NAME LIKE :r1 AND COLUMN_NAME LIKE :r2 ORDER BY 1, 2, 4";
                    break;
                case "INDEXCOLUMNS":
                    sql = "SELECT INDEX_OWNER \"Schema\", INDEX_NAME \"Index\", TABLE_OWNER \"TableSchema\", TABLE_NAME \"Table\", " +
                        "COLUMN_NAME \"Name\", COLUMN_POSITION \"Position\" FROM ALL_IND_COLUMNS " +
                        "WHERE INDEX_OWNER LIKE :r0 AND INDEX_NAME LIKE :r1 AND TABLE_OWNER LIKE :r2 AND TABLE_NAME LIKE :r3 ORDER BY 1, 2, 6";
                    break;
                case "FOREIGNKEYCOLUMNS":
                    sql = "SELECT C.OWNER \"Schema\", C.TABLE_NAME \"Table\", C.CONSTRAINT_NAME \"Constraint\", C.COLUMN_NAME \"Name\", C.POSITION \"Position\" " +
                        "FROM ALL_CONS_COLUMNS C, ALL_CONSTRAINTS K WHERE K.OWNER = C.OWNER AND K.CONSTRAINT_NAME = C.CONSTRAINT_NAME " +
                        "AND K.CONSTRAINT_TYPE = 'R' AND C.OWNER LIKE :r0 AND C.TABLE_NAME LIKE :r1 AND C.CONSTRAINT_NAME LIKE :r2 ORDER BY 1, 2, 3, 5";
                    break;
                default:
                    return base.GetSchema(collectionName, restrictionValues);
            }
            OracleCommand command = new OracleCommand(sql, this);
            // Counts the parameters by probing the SQL for :r0, :r1 and so on until one is
            // missing, so only the positions the query names are bound. For example, COLUMNS with
            // {"SCOTT", null} binds r0 = SCOTT, r1 = % and r2 = %. Extra restriction values are
            // ignored.
            for (int i = 0; sql.Contains(":r" + i); i++)
                command.Parameters.Add("r" + i, restrictionValues != null && i < restrictionValues.Length && restrictionValues[i] != null ? restrictionValues[i] : "%");
            DataTable table = new DataTable(collectionName);
            // The column aliases in each query become the DataTable's column names.
            new OracleDataAdapter(command).Fill(table);
            return table;
        }
    }
}
