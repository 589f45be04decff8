/*
 * Runs an Entity Framework application over the Oracle provider. It creates SCOTT's EMP table
 * through a plain OracleConnection, queries and changes it through an EntityConnection built from
 * the embedded Scott model, then queries the store-schema model that ConnectStoreSchema assembles
 * from the provider's manifest. Query compiles each Entity SQL text to the provider's SQL before
 * running it; Print shows both with the rows, and Change inserts, updates and deletes through an
 * ObjectContext. The static constructor hooks the resource resolver on first use of the class,
 * before any model is loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.EntityClient;
using System.Data.Mapping;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using JallaRel.Oracle;

namespace JallaRel.Example
{
    /// <summary>A row of SCOTT's EMP table as the Entity Framework materializes it (Entity/Scott.csdl).</summary>
    public class Employee
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Job { get; set; }
        /// <summary>
        /// Nullable because HIREDATE and SAL carry no NOT NULL constraint.
        /// </summary>
        public DateTime? HireDate { get; set; }
        public decimal? Salary { get; set; }
    }

    /// <summary>
    /// Plays an application on the Entity Framework (System.Data.Entity): queries and changes
    /// SCOTT's employees through an EntityConnection on the provider, and does the model-from-database
    /// host's part (System.Data.Entity.Design, not in Mono) over the provider's store schema.
    /// </summary>
    public static class EntityJob
    {
        /// <summary>
        /// Three resource paths, separated by '|', for the conceptual model, the store model and
        /// the mapping, all read from the example assembly.
        /// </summary>
        public const string Model = "res://JallaRel.Example/Scott.csdl|res://JallaRel.Example/Scott.ssdl|res://JallaRel.Example/Scott.msl";

        /// <summary>
        /// Mono builds System.Data.Entity without the XML schemas it validates models against and
        /// without its store-schema model; the EntityFramework package carries them under the same
        /// resource names, so they are looked up there.
        /// </summary>
        static EntityJob()
        {
            Assembly schemas = Assembly.Load("EntityFramework");
            // Any other resource name gets null, leaving other lookups as they were; the handler
            // runs only when the assembly asked lacks the resource.
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) => e.Name.StartsWith("System.Data.Resources.", StringComparison.Ordinal) ? schemas : null;
        }

        [Job("entity")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection oracle = new OracleConnection(connectionString))
            {
                oracle.Open();
                // The plain connection is disposed before the entity connection opens its own.
                CreateTable(oracle);
            }
            using (EntityConnection connection = Connect(connectionString))
            {
                connection.Open();
                // @job binds by name to the parameter named job; CLERK matches SMITH and JAMES,
                // printed in Id order.
                Print(output, connection, "SELECT e.Id, e.Name FROM ScottEntities.Employees AS e WHERE e.Job = @job ORDER BY e.Id",
                    new KeyValuePair<string, object>("job", "CLERK"));
                // Hire dates before June 1981 leave SMITH, ALLEN and JONES; for SMITH, Substring
                // from position 2 for 3 gives MIT, Right gives TH, IndexOf of 'A' gives 0 and Day
                // gives 17.
                Print(output, connection, "SELECT e.Name, ToUpper(e.Job) AS Job, Substring(e.Name, 2, 3) AS Middle, Right(e.Name, 2) AS Ending, " +
                    "IndexOf('A', e.Name) AS A, Day(e.HireDate) AS Day FROM ScottEntities.Employees AS e " +
                    "WHERE e.HireDate < DATETIME'1981-06-01 00:00' AND e.HireDate < CurrentDateTime() ORDER BY e.Id");
                // Highest salaries first: KING at 5000, then JONES at 2975.
                Print(output, connection, "SELECT TOP(2) e.Name, e.Salary FROM ScottEntities.Employees AS e ORDER BY e.Salary DESC");
                // Names sort ALLEN, JAMES, JONES, KING, SMITH; skipping one and taking two leaves
                // JAMES and JONES, as the new employee is not yet inserted.
                Print(output, connection, "SELECT e.Name FROM ScottEntities.Employees AS e ORDER BY e.Name SKIP(1) LIMIT(2)");
                Change(output, connection);
                // The Guid cast fails when the query is compiled, and the inner exception's type
                // and message are printed.
                try
                {
                    Print(output, connection, "SELECT CAST(e.Name AS Edm.Guid) AS Id FROM ScottEntities.Employees AS e");
                }
                catch (EntityCommandCompilationException e)
                {
                    output.WriteLine("A Guid cast: {0}: {1}", e.InnerException.GetType().Name, e.InnerException.Message);
                }
            }
            using (EntityConnection connection = ConnectStoreSchema(connectionString))
            {
                connection.Open();
                Print(output, connection, "SELECT t.SchemaName, t.Name FROM SchemaInformation.Tables AS t ORDER BY t.Name");
                Print(output, connection, "SELECT c.Parent.Name AS TableName, c.Name, c.ColumnType.TypeName, c.ColumnType.MaxLength, c.IsNullable " +
                    "FROM SchemaInformation.TableColumns AS c ORDER BY c.Parent.Name, c.Ordinal");
                Print(output, connection, "SELECT p.Routine.Name AS Procedure, p.Name, p.Ordinal, p.ParameterType.TypeName, p.Mode " +
                    "FROM SchemaInformation.ProcedureParameters AS p ORDER BY p.Routine.Name, p.Ordinal");
            }
        }

        /// <summary>
        /// The procedure gives the store-schema queries a routine with two parameters to list.
        /// </summary>
        public static void CreateTable(OracleConnection connection)
        {
            Program.Execute(connection,
                "CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10), JOB VARCHAR2(9), HIREDATE DATE, SAL NUMBER(7,2))",
                "INSERT INTO EMP VALUES (7369, 'SMITH', 'CLERK', TO_DATE('1980-12-17', 'YYYY-MM-DD'), 800)",
                "INSERT INTO EMP VALUES (7499, 'ALLEN', 'SALESMAN', TO_DATE('1981-02-20', 'YYYY-MM-DD'), 1600)",
                "INSERT INTO EMP VALUES (7566, 'JONES', 'MANAGER', TO_DATE('1981-04-02', 'YYYY-MM-DD'), 2975)",
                "INSERT INTO EMP VALUES (7839, 'KING', 'PRESIDENT', TO_DATE('1981-11-17', 'YYYY-MM-DD'), 5000)",
                "INSERT INTO EMP VALUES (7900, 'JAMES', 'CLERK', TO_DATE('1981-12-03', 'YYYY-MM-DD'), 950)",
                "CREATE PROCEDURE RAISE_SALARY (P_EMPNO IN NUMBER, P_PERCENT IN NUMBER) IS BEGIN " +
                    "UPDATE EMP SET SAL = SAL * (1 + P_PERCENT / 100) WHERE EMPNO = P_EMPNO; END;");
        }

        /// <summary>An EntityConnection on the example's model over the given Oracle connection string.</summary>
        public static EntityConnection Connect(string connectionString)
        {
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder();
            builder.Metadata = Model;
            builder.Provider = "JallaRel.Oracle";
            builder.ProviderConnectionString = connectionString;
            // The builder quotes the nested Oracle connection string, so its semicolons do not
            // split the entity connection string.
            return new EntityConnection(builder.ConnectionString);
        }

        /// <summary>The provider's manifest, as the Entity Framework gets it for a connection.</summary>
        public static DbProviderManifest Manifest(DbConnection store)
        {
            DbProviderServices services = DbProviderServices.GetProviderServices(store);
            // The token is read from the connection first, and the manifest is then looked up by
            // that token.
            return services.GetProviderManifest(services.GetProviderManifestToken(store));
        }

        /// <summary>
        /// The model-from-database host's connection: the Entity Framework's store-schema model
        /// (SchemaInformation) mapped by the provider's manifest onto Oracle's dictionary.
        /// </summary>
        public static EntityConnection ConnectStoreSchema(string connectionString)
        {
            // Not opened here; opening the returned EntityConnection opens it.
            OracleConnection store = new OracleConnection(connectionString);
            DbProviderManifest manifest = Manifest(store);
            EdmItemCollection model;
            // The store-schema CSDL is read from System.Data.Entity's resources; where that
            // assembly lacks it, the resolver from the static constructor supplies the
            // EntityFramework assembly.
            using (Stream csdl = typeof(DbProviderServices).Assembly.GetManifestResourceStream("System.Data.Resources.DbProviderServices.ConceptualSchemaDefinition.csdl"))
                model = new EdmItemCollection(new[] { XmlReader.Create(csdl) });
            // Both the store model and the mapping come from the manifest, so SchemaInformation
            // resolves to whatever the provider maps it onto.
            StoreItemCollection schema = new StoreItemCollection(new[] { manifest.GetInformation(DbProviderManifest.StoreSchemaDefinition) });
            MetadataWorkspace workspace = new MetadataWorkspace();
            workspace.RegisterItemCollection(model);
            workspace.RegisterItemCollection(schema);
            // Registered after model and schema, because the mapping collection is built from both
            // of them.
            workspace.RegisterItemCollection(new StorageMappingItemCollection(model, schema, new[] { manifest.GetInformation(DbProviderManifest.StoreSchemaMapping) }));
            return new EntityConnection(workspace, store);
        }

        /// <summary>Runs an Entity SQL query; gives the SQL the provider made of it and the rows.</summary>
        public static List<object[]> Query(EntityConnection connection, string entitySql, out string sql, params KeyValuePair<string, object>[] parameters)
        {
            using (EntityCommand command = new EntityCommand(entitySql, connection))
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                // ToTraceString compiles the command without running it, so the SQL is known
                // before the reader opens.
                sql = command.ToTraceString();
                List<object[]> rows = new List<object[]>();
                // SequentialAccess needs columns read in order; GetValues reads them all from
                // first to last.
                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                    while (reader.Read())
                    {
                        // A new array per row, since the list keeps every array it is given.
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                return rows;
            }
        }

        static void Print(TextWriter output, EntityConnection connection, string entitySql, params KeyValuePair<string, object>[] parameters)
        {
            string sql;
            List<object[]> rows = Query(connection, entitySql, out sql, parameters);
            output.WriteLine(entitySql);
            // Continuation lines of the SQL are indented under the first line.
            output.WriteLine("  SQL: " + sql.Replace("\n", "\n       "));
            foreach (object[] row in rows)
                output.WriteLine("  " + string.Join(" | ", row.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray()));
        }

        /// <summary>Inserts, updates and deletes an employee through an ObjectContext on the connection.</summary>
        static void Change(TextWriter output, EntityConnection connection)
        {
            using (ObjectContext context = new ObjectContext(connection))
            {
                // The name is the Employees entity set of the ScottEntities container, which
                // Employee's properties must match.
                ObjectSet<Employee> employees = context.CreateObjectSet<Employee>("ScottEntities.Employees");
                // Id 8000 is not among the seeded employees, so the insert does not collide.
                Employee hired = new Employee { Id = 8000, Name = "JALLA", Job = "ANALYST", HireDate = new DateTime(2024, 3, 1), Salary = 2500.5m };
                employees.AddObject(hired);
                // SaveChanges returns the count of objects written: 1 for each of insert, update
                // and delete, since two changed properties still make one modified object.
                output.WriteLine("Insert: {0} saved", context.SaveChanges());
                PrintEmployee(output, connection);
                hired.Salary = 2750m;
                hired.Job = "MANAGER";
                output.WriteLine("Update: {0} saved", context.SaveChanges());
                PrintEmployee(output, connection);
                employees.DeleteObject(hired);
                output.WriteLine("Delete: {0} saved", context.SaveChanges());
                PrintEmployee(output, connection);
            }
        }

        static void PrintEmployee(TextWriter output, EntityConnection connection)
        {
            // After the delete this query prints its Entity SQL and SQL with no rows.
            Print(output, connection, "SELECT e.Id, e.Name, e.Job, e.HireDate, e.Salary FROM ScottEntities.Employees AS e WHERE e.Id = 8000");
        }
    }
}
