/*
 * Stands in for the two hosts of the reporting extension. It seeds an EMP table through a plain
 * OracleConnection. As the report server, it reads the extension's display name, opens an
 * OracleConnectionWrapper from a connection string and credentials, runs the parameterized Query
 * for department 10, and shows the error from a bad password. As the report designer, it
 * initializes OracleQueryDesigner once per command type and once with no command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JallaRel.Oracle;
using JallaRel.Oracle.ReportingServices;
using JallaRel.Oracle.ReportingServices.Design;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Diagnostics;

namespace JallaRel.Example
{
    /// <summary>Plays the report server (the data extension runs a report's query) and the report designer (the query designer opens).</summary>
    public static class ReportJob
    {
        /// <summary>
        /// Run binds :deptno through a parameter named deptno, without the colon. With the seeded
        /// rows, deptno 10 yields CLARK then KING, ordered by name; SMITH is in department 20 and
        /// is left out.
        /// </summary>
        public const string Query = "SELECT ENAME, SAL FROM EMP WHERE DEPTNO = :deptno ORDER BY ENAME";

        public static void CreateTables(OracleConnection connection)
        {
            Program.Execute(connection,
                "CREATE TABLE EMP (EMPNO NUMBER PRIMARY KEY, ENAME VARCHAR2(10), SAL NUMBER, DEPTNO NUMBER)",
                "INSERT INTO EMP VALUES (7782, 'CLARK', 2450, 10)",
                "INSERT INTO EMP VALUES (7839, 'KING', 5000, 10)",
                "INSERT INTO EMP VALUES (7369, 'SMITH', 800, 20)");
        }

        /// <summary>The extension's display name, read as the report server reads it: through its attribute.</summary>
        public static string LocalizedName(Type extension)
        {
            // The type must carry ExtensionLocalizedNameAttribute; without it the lookup gives
            // null and reading LocalizedName throws NullReferenceException.
            return ((ExtensionLocalizedNameAttribute)Attribute.GetCustomAttribute(extension, typeof(ExtensionLocalizedNameAttribute))).LocalizedName;
        }

        /// <summary>Opens the data source as the report server does: connection string, then the stored credentials.</summary>
        public static IDbConnectionExtension Connect(string password)
        {
            IDbConnectionExtension connection = new OracleConnectionWrapper();
            // All three settings are made before Open, the order the report server uses; the
            // connection comes back open and the caller disposes of it.
            connection.ConnectionString = "Server=" + Program.Service;
            connection.UserName = Program.User;
            connection.Password = password;
            connection.Open();
            return connection;
        }

        /// <summary>Runs the report's query for one department: the rows as field=value lines.</summary>
        public static List<string> Run(IDbConnection connection, object deptno)
        {
            List<string> rows = new List<string>();
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = Query;
                IDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = "deptno";
                parameter.Value = deptno;
                command.Parameters.Add(parameter);
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        // Each row becomes name=value pairs in column order, joined by spaces,
                        // e.g. ENAME=CLARK SAL=2450 for the first row of department 10.
                        string[] fields = new string[reader.FieldCount];
                        for (int i = 0; i < fields.Length; i++)
                            fields[i] = reader.GetName(i) + "=" + reader.GetValue(i);
                        rows.Add(string.Join(" ", fields));
                    }
            }
            return rows;
        }

        /// <summary>Initializes the query designer for a dataset's command (null: none); the editor it opened, or null.</summary>
        public static string OpenDesigner(CommandType? commandType, string commandText)
        {
            using (OracleQueryDesigner designer = new OracleQueryDesigner())
            {
                if (commandType != null)
                {
                    // A new wrapper's command only carries the type and text into the designer;
                    // with no command type, the designer's Command is left unset.
                    designer.Command = new OracleConnectionWrapper().CreateCommand();
                    designer.Command.CommandType = commandType.Value;
                    designer.Command.CommandText = commandText;
                }
                // When initialization fails, null is returned and Run prints "declined, no editor"
                // in its place; otherwise the editor's name and text are read before the using
                // block disposes of the designer.
                if (!designer.InitializeQueryDesigner())
                    return null;
                return designer.Editor.Name + ": " + designer.Editor.Text;
            }
        }

        [Job("report")]
        public static void Run(TextWriter output)
        {
            using (OracleConnection connection = new OracleConnection(Program.CreateDatabase()))
            {
                connection.Open();
                CreateTables(connection);
            }

            output.WriteLine("Report server: data extension " + LocalizedName(typeof(OracleConnectionWrapper)));
            using (IDbConnectionExtension connection = Connect(Program.Password))
            {
                output.WriteLine("  " + Query + " with deptno = 10:");
                foreach (string row in Run(connection, 10))
                    output.WriteLine("    " + row);
            }
            output.WriteLine("  log on with a wrong password:");
            try
            {
                // Open with the wrong password is expected to throw OracleException, whose message
                // is printed; an exception of any other type is not caught and ends the job.
                Connect("wrong");
            }
            catch (OracleException e)
            {
                output.WriteLine("    " + e.Message);
            }

            output.WriteLine("Report designer: query designer for each command type");
            output.WriteLine("  Text: " + OpenDesigner(CommandType.Text, Query));
            output.WriteLine("  StoredProcedure: " + OpenDesigner(CommandType.StoredProcedure, "EMP_REPORT"));
            output.WriteLine("  TableDirect: " + OpenDesigner(CommandType.TableDirect, "EMP"));
            output.WriteLine("  no command: " + (OpenDesigner(null, null) ?? "declined, no editor"));
        }
    }
}
