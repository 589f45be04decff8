// Stand-in for the Oracle database server, which can't be had here. It runs in-process and hands
// the SQL it gets to SQLite (Mono.Data.Sqlite): one SQLite file a service, in the data folder that
// the JALLAREL_ORACLE_DATA setting names. It checks users and passwords, answers with Oracle's
// error codes, keeps DUAL, the USER pseudo-column and the dictionary tables that the given SQL
// reads, and gives SQLite the Oracle functions that SQL calls.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace JallaRel.OracleServerStandIn
{
    /// <summary>An error the server answers with: Code is Oracle's error number.</summary>
    public class OracleServerException : Exception
    {
        public OracleServerException(int code, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "ORA-{0:D5}: {1}", code, message))
        {
            Code = code;
        }

        public int Code { get; private set; }
    }

    public static class OracleServer
    {
        /// <summary>The setting (environment variable) that names the folder holding the services.</summary>
        public const string DataFolderVariable = "JALLAREL_ORACLE_DATA";

        /// <summary>
        /// Of the constraints, the dictionary lists only foreign keys, each named after its table
        /// with _FK and a number, so the second key on ORDERS is ORDERS_FK2. Oracle also lists
        /// primary, unique and check constraints under their own names. DATA_LENGTH here is the
        /// first number in a column's declared type, 10 for NUMBER(10,2), where Oracle gives a
        /// NUMBER a length of 22.
        /// </summary>
        static readonly string[] Dictionary = {
            "CREATE TABLE DUAL (DUMMY VARCHAR2(1))",
            "INSERT INTO DUAL VALUES ('X')",
            "CREATE TABLE USERS (USERNAME VARCHAR2(30) PRIMARY KEY, PASSWORD VARCHAR2(30))",
            "CREATE TABLE ALL_OBJECTS (OWNER VARCHAR2(30), OBJECT_NAME VARCHAR2(30), OBJECT_TYPE VARCHAR2(19), STATUS VARCHAR2(7) DEFAULT 'VALID')",
            "CREATE TABLE ALL_ARGUMENTS (OWNER VARCHAR2(30), PACKAGE_NAME VARCHAR2(30), OBJECT_NAME VARCHAR2(30), ARGUMENT_NAME VARCHAR2(30), POSITION NUMBER, SEQUENCE NUMBER, DATA_LEVEL NUMBER DEFAULT 0, DATA_TYPE VARCHAR2(30), IN_OUT VARCHAR2(9), DATA_LENGTH NUMBER, DATA_PRECISION NUMBER, DATA_SCALE NUMBER, TYPE_OWNER VARCHAR2(30), TYPE_NAME VARCHAR2(30), OVERLOAD VARCHAR2(40))",
            "CREATE TABLE ALL_TYPES (OWNER VARCHAR2(30), TYPE_NAME VARCHAR2(30), TYPECODE VARCHAR2(30), ATTRIBUTES NUMBER, ELEM_TYPE_NAME VARCHAR2(30), INCOMPLETE VARCHAR2(3) DEFAULT 'NO')",
            "CREATE TABLE ALL_TYPE_ATTRS (OWNER VARCHAR2(30), TYPE_NAME VARCHAR2(30), ATTR_NAME VARCHAR2(30), ATTR_TYPE_OWNER VARCHAR2(30), ATTR_TYPE_NAME VARCHAR2(30), ATTR_NO NUMBER)",
            // Columns, index columns and foreign keys: views over SQLite's own catalog of the tables ALL_OBJECTS lists.
            "CREATE VIEW ALL_TAB_COLUMNS AS SELECT O.OWNER, O.OBJECT_NAME TABLE_NAME, C.NAME COLUMN_NAME, " +
                "CASE WHEN INSTR(C.TYPE, '(') > 0 THEN SUBSTR(C.TYPE, 1, INSTR(C.TYPE, '(') - 1) ELSE C.TYPE END DATA_TYPE, " +
                "CASE WHEN INSTR(C.TYPE, '(') > 0 THEN CAST(SUBSTR(C.TYPE, INSTR(C.TYPE, '(') + 1) AS INTEGER) END DATA_LENGTH, " +
                "CASE C.\"notnull\" WHEN 0 THEN 'Y' ELSE 'N' END NULLABLE, C.CID + 1 COLUMN_ID " +
                "FROM ALL_OBJECTS O, PRAGMA_TABLE_INFO(O.OBJECT_NAME) C WHERE O.OBJECT_TYPE IN ('TABLE', 'VIEW')",
            "CREATE VIEW ALL_IND_COLUMNS AS SELECT O.OWNER INDEX_OWNER, I.NAME INDEX_NAME, O.OWNER TABLE_OWNER, O.OBJECT_NAME TABLE_NAME, " +
                "C.NAME COLUMN_NAME, C.SEQNO + 1 COLUMN_POSITION FROM ALL_OBJECTS O, PRAGMA_INDEX_LIST(O.OBJECT_NAME) I, PRAGMA_INDEX_INFO(I.NAME) C " +
                "WHERE O.OBJECT_TYPE = 'TABLE'",
            "CREATE VIEW ALL_CONS_COLUMNS AS SELECT O.OWNER, O.OBJECT_NAME || '_FK' || (F.ID + 1) CONSTRAINT_NAME, O.OBJECT_NAME TABLE_NAME, " +
                "F.\"from\" COLUMN_NAME, F.SEQ + 1 POSITION FROM ALL_OBJECTS O, PRAGMA_FOREIGN_KEY_LIST(O.OBJECT_NAME) F WHERE O.OBJECT_TYPE = 'TABLE'",
            "CREATE VIEW ALL_CONSTRAINTS AS SELECT DISTINCT OWNER, CONSTRAINT_NAME, 'R' CONSTRAINT_TYPE, TABLE_NAME FROM ALL_CONS_COLUMNS",
            // The spatial object types (MDSYS.SDO_GEOMETRY and the types of its attributes).
            "INSERT INTO ALL_TYPES (OWNER, TYPE_NAME, TYPECODE, ATTRIBUTES, ELEM_TYPE_NAME) VALUES ('MDSYS', 'SDO_POINT_TYPE', 'OBJECT', 3, NULL), " +
                "('MDSYS', 'SDO_ELEM_INFO_ARRAY', 'COLLECTION', 0, 'NUMBER'), ('MDSYS', 'SDO_ORDINATE_ARRAY', 'COLLECTION', 0, 'NUMBER'), ('MDSYS', 'SDO_GEOMETRY', 'OBJECT', 5, NULL)",
            "INSERT INTO ALL_TYPE_ATTRS (OWNER, TYPE_NAME, ATTR_NAME, ATTR_TYPE_OWNER, ATTR_TYPE_NAME, ATTR_NO) VALUES " +
                "('MDSYS', 'SDO_POINT_TYPE', 'X', NULL, 'NUMBER', 1), ('MDSYS', 'SDO_POINT_TYPE', 'Y', NULL, 'NUMBER', 2), ('MDSYS', 'SDO_POINT_TYPE', 'Z', NULL, 'NUMBER', 3), " +
                "('MDSYS', 'SDO_GEOMETRY', 'SDO_GTYPE', NULL, 'NUMBER', 1), ('MDSYS', 'SDO_GEOMETRY', 'SDO_SRID', NULL, 'NUMBER', 2), " +
                "('MDSYS', 'SDO_GEOMETRY', 'SDO_POINT', 'MDSYS', 'SDO_POINT_TYPE', 3), ('MDSYS', 'SDO_GEOMETRY', 'SDO_ELEM_INFO', 'MDSYS', 'SDO_ELEM_INFO_ARRAY', 4), " +
                "('MDSYS', 'SDO_GEOMETRY', 'SDO_ORDINATES', 'MDSYS', 'SDO_ORDINATE_ARRAY', 5)",
        };

        public static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(DataFolderVariable);
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "jallarel-oracle") : folder;
            }
        }

        static string FileOf(string service)
        {
            return Path.Combine(DataFolder, service.Trim().ToUpperInvariant() + ".db");
        }

        /// <summary>Creates the service afresh: an empty database holding the dictionary tables.</summary>
        public static void CreateService(string service)
        {
            Directory.CreateDirectory(DataFolder);
            string file = FileOf(service);
            if (File.Exists(file))
                File.Delete(file);
            using (SqliteConnection connection = OpenFile(file))
                foreach (string sql in Dictionary)
                    using (SqliteCommand command = new SqliteCommand(sql, connection))
                        command.ExecuteNonQuery();
        }

        public static void CreateUser(string service, string user, string password)
        {
            using (OracleSession session = new OracleSession(OpenService(service), "SYS"))
                session.ExecuteNonQuery("INSERT INTO USERS (USERNAME, PASSWORD) VALUES (:u, :p)",
                    new Dictionary<string, object> { { "u", user.ToUpperInvariant() }, { "p", password } });
        }

        /// <summary>Logs on as Oracle's listener and server would, with their error codes.</summary>
        public static OracleSession Logon(string service, string user, string password)
        {
            if (string.IsNullOrEmpty(user))
                throw new OracleServerException(1017, "invalid username/password; logon denied");
            if (string.IsNullOrEmpty(password))
                throw new OracleServerException(1005, "null password given; logon denied");
            SqliteConnection connection = OpenService(service);
            OracleSession session = new OracleSession(connection, user.ToUpperInvariant());
            object stored = session.ExecuteScalar("SELECT PASSWORD FROM USERS WHERE USERNAME = :u",
                new Dictionary<string, object> { { "u", session.User } });
            if (!password.Equals(stored as string))
            {
                session.Dispose();
                throw new OracleServerException(1017, "invalid username/password; logon denied");
            }
            return session;
        }

        static SqliteConnection OpenService(string service)
        {
            string file = string.IsNullOrEmpty(service) ? null : FileOf(service);
            if (file == null || !File.Exists(file))
                throw new OracleServerException(12154, "TNS:could not resolve the connect identifier specified");
            return OpenFile(file);
        }

        static SqliteConnection OpenFile(string file)
        {
            OracleFunctions.Register();
            SqliteConnection connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
            return connection;
        }
    }

    /// <summary>One logged-on user: runs Oracle SQL on the service's SQLite database.</summary>
    public partial class OracleSession : IDisposable
    {
        readonly SqliteConnection connection;
        SqliteTransaction transaction;

        internal OracleSession(SqliteConnection connection, string user)
        {
            this.connection = connection;
            User = user;
        }

        public string User { get; private set; }

        public void Dispose()
        {
            connection.Dispose();
        }

        /// <summary>
        /// Until this is called, and again after Commit or Rollback, each statement commits on its
        /// own, as SQLite does outside a transaction, while Oracle holds changes until COMMIT. DDL
        /// run inside the transaction is undone by Rollback, where Oracle commits around DDL.
        /// </summary>
        public void BeginTransaction()
        {
            if (transaction == null)
                transaction = connection.BeginTransaction();
        }

        public void Commit()
        {
            if (transaction != null)
                transaction.Commit();
            transaction = null;
        }

        public void Rollback()
        {
            if (transaction != null)
                transaction.Rollback();
            transaction = null;
        }

        public DbDataReader ExecuteReader(string sql, IDictionary<string, object> binds)
        {
            return Run(sql, binds, c => c.ExecuteReader());
        }

        public int ExecuteNonQuery(string sql, IDictionary<string, object> binds)
        {
            if (DropType(sql) || CreateType(sql) || CreateRoutine(sql))
                return 0;
            int rows = Run(sql, binds, c => c.ExecuteNonQuery());
            RecordObject(sql);
            return rows;
        }

        public object ExecuteScalar(string sql, IDictionary<string, object> binds)
        {
            return Run(sql, binds, c => c.ExecuteScalar());
        }

        T Run<T>(string sql, IDictionary<string, object> binds, Func<SqliteCommand, T> action)
        {
            using (SqliteCommand command = new SqliteCommand(OracleSql.ToSqlite(sql, User, IsSchema), connection, transaction))
            {
                if (binds != null)
                    foreach (KeyValuePair<string, object> bind in binds)
                        command.Parameters.Add(new SqliteParameter(":" + bind.Key, ToSqliteValue(bind.Value)));
                try
                {
                    return action(command);
                }
                catch (SqliteException e)
                {
                    throw Translate(e);
                }
            }
        }

        /// <summary>
        /// DateTime goes in as text to the second, so fractions of a second are lost, as in
        /// Oracle's DATE but unlike its TIMESTAMP.
        /// </summary>
        static object ToSqliteValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1 : 0;
            return value;
        }

        static OracleServerException Translate(SqliteException e)
        {
            // Errors are told apart only by SQLite's message text. Every syntax error becomes
            // ORA-00900 whatever code Oracle would use, and anything unmatched becomes ORA-00600
            // carrying SQLite's message.
            string message = e.Message;
            if (message.Contains("no such table"))
                return new OracleServerException(942, "table or view does not exist");
            if (message.Contains("no such column"))
                return new OracleServerException(904, "invalid identifier");
            if (message.Contains("UNIQUE constraint") || message.Contains("PRIMARY KEY"))
                return new OracleServerException(1, "unique constraint violated");
            if (message.Contains("already exists"))
                return new OracleServerException(955, "name is already used by an existing object");
            if (message.Contains("syntax error"))
                return new OracleServerException(900, "invalid SQL statement");
            return new OracleServerException(600, message);
        }

        /// <summary>SYS, MDSYS and every user are schemas: their prefix is dropped before SQLite.</summary>
        bool IsSchema(string name)
        {
            // Dropping every such prefix puts all users' tables in one namespace, so two users
            // cannot each own a table of one name as they can in Oracle; the second CREATE fails
            // with ORA-00955.
            if (name == "SYS" || name == "MDSYS" || name == "PUBLIC" || name == User)
                return true;
            using (SqliteCommand command = new SqliteCommand("SELECT COUNT(*) FROM USERS WHERE USERNAME = :u", connection, transaction))
            {
                command.Parameters.Add(new SqliteParameter(":u", name));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>CREATE and DROP keep ALL_OBJECTS in step, as Oracle's dictionary is.</summary>
        void RecordObject(string sql)
        {
            string[] words = OracleSql.Words(OracleSql.ToSqlite(sql, User, IsSchema), 4);
            if (words.Length < 3 || (words[0] != "CREATE" && words[0] != "DROP"))
                return;
            int at = words[1] == "OR" ? 3 : 1;
            if (words.Length <= at + 1)
                return;
            string type = words[at], name = words[at + 1];
            if (name.StartsWith("\"", StringComparison.Ordinal))
                name = name.Trim('"');
            Dictionary<string, object> binds = new Dictionary<string, object> { { "o", User }, { "n", name }, { "t", type } };
            Run("DELETE FROM ALL_OBJECTS WHERE OWNER = :o AND OBJECT_NAME = :n AND OBJECT_TYPE = :t", binds, c => c.ExecuteNonQuery());
            if (words[0] == "CREATE")
                Run("INSERT INTO ALL_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE) VALUES (:o, :n, :t)", binds, c => c.ExecuteNonQuery());
        }
    }
}
