/*
 * Runs Entity Framework queries through the Oracle provider and checks the SQL it produces, how
 * the provider manifest maps types, and the CLR type of each value the reader returns. Open
 * creates the EMP table and adds employee 7000 with only a number and a name. It then returns an
 * open EntityConnection built from the Oracle connection string. Query puts the container name in
 * front of Employees and returns the rows, handing back the generated store SQL in sql.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.EntityClient;
using System.Data.Metadata.Edm;
using System.IO;
using System.Linq;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class EntityTests
    {
        static EntityConnection Open()
        {
            // The Oracle connection is disposed when Open returns; the EntityConnection is built
            // only from its connection string.
            using (OracleConnection connection = Database.Open())
            {
                EntityJob.CreateTable(connection);
                Program.Execute(connection, "INSERT INTO EMP (EMPNO, ENAME) VALUES (7000, 'NOBODY')");
                EntityConnection entity = EntityJob.Connect(connection.ConnectionString);
                entity.Open();
                return entity;
            }
        }

        static List<object[]> Query(EntityConnection connection, string entitySql, out string sql, params KeyValuePair<string, object>[] parameters)
        {
            return EntityJob.Query(connection, entitySql.Replace("Employees", "ScottEntities.Employees"), out sql, parameters);
        }

        [Fact]
        public void EntityJobQueriesChangesAndReadsTheStoreSchema()
        {
            // Opening and closing once makes sure the database exists before EntityJob.Run makes
            // its own connection.
            Database.Open().Close();
            StringWriter output = new StringWriter();
            EntityJob.Run(output);
            string text = output.ToString();
            // Each expected line is a piece of the report: query rows, the two saved changes, the
            // Guid cast that is not supported, and schema rows for tables, columns and procedure
            // parameters.
            foreach (string line in new[] { "  7369 | SMITH", "  ALLEN | SALESMAN | LLE | EN | 1 | 20", "  KING | 5000", "  JAMES", "Update: 1 saved",
                "  8000 | JALLA | MANAGER", "Delete: 1 saved", "A Guid cast: NotSupportedException", "  SCOTT | EMP", "  EMP | SAL | NUMBER | 7 | True",
                "  RAISE_SALARY | P_PERCENT | 2 | NUMBER | IN" })
                Assert.Contains(line, text);
        }

        [Fact]
        public void ManifestMapsTypesBothWays()
        {
            DbProviderManifest manifest = EntityJob.Manifest(new OracleConnection());
            // store gives a store type's name and adds MaxLength only when that facet is not
            // constant for the type, so raw(500) shows a length but blob does not.
            Func<TypeUsage, string> store = t => { TypeUsage s = manifest.GetStoreType(t); return s.EdmType.Name + (s.Facets.Contains("MaxLength") && !s.Facets["MaxLength"].Description.IsConstant ? "(" + s.Facets["MaxLength"].Value + ")" : ""); };
            PrimitiveType text = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.String), bytes = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Binary);
            // A variable-length Unicode string of 5000 is capped at nvarchar2(4000).
            Assert.Equal("nvarchar2(4000)", store(TypeUsage.CreateStringTypeUsage(text, true, false, 5000)));
            Assert.Equal("nchar(10)", store(TypeUsage.CreateStringTypeUsage(text, true, true, 10)));
            Assert.Equal("varchar2(100)", store(TypeUsage.CreateStringTypeUsage(text, false, false, 100)));
            // A fixed-length non-Unicode string with no length given becomes char(8000).
            Assert.Equal("char(8000)", store(TypeUsage.CreateStringTypeUsage(text, false, true)));
            Assert.Equal("raw(500)", store(TypeUsage.CreateBinaryTypeUsage(bytes, false, 500)));
            // 500 bytes of binary map to raw, while 3000 bytes move the type to blob.
            Assert.Equal("blob", store(TypeUsage.CreateBinaryTypeUsage(bytes, false, 3000)));
            // A decimal with scale 2 maps to float, while precision 10 with scale 0 maps to
            // decimal.
            Assert.Equal("float", store(TypeUsage.CreateDecimalTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Decimal), 7, 2)));
            Assert.Equal("decimal", store(TypeUsage.CreateDecimalTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Decimal), 10, 0)));
            // Mapping varchar2(100) back to an EDM type keeps MaxLength 100.
            Assert.Equal(100, manifest.GetEdmType(manifest.GetStoreType(TypeUsage.CreateStringTypeUsage(text, false, false, 100))).Facets["MaxLength"].Value);
            // Boolean has no store type, so the mapping throws.
            Assert.Throws<NotSupportedException>(() => store(TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Boolean))));

            Func<string, TypeUsage> edm = name => manifest.GetEdmType(TypeUsage.CreateDefaultTypeUsage(manifest.GetStoreTypes().First(p => p.Name == name)));
            // rowid comes back as a fixed-length string of length 18.
            Assert.Equal(new object[] { 18, true }, new[] { edm("rowid").Facets["MaxLength"].Value, edm("rowid").Facets["FixedLength"].Value });
            Assert.Equal(PrimitiveTypeKind.Decimal, ((PrimitiveType)edm("binary_double").EdmType).PrimitiveTypeKind);
            // Giving an EDM type where a store type is expected throws ArgumentException.
            Assert.Throws<ArgumentException>(() => manifest.GetEdmType(TypeUsage.CreateDefaultTypeUsage(text)));
        }

        [Fact]
        public void LimitsApplyAfterOrderAndFiltersAfterLimits()
        {
            using (EntityConnection connection = Open())
            {
                string sql;
                // The generated SQL sorts in an inner query and applies ROWNUM <= 2 outside it, so
                // the limit keeps the two highest salaries left after the filter.
                List<object[]> rows = Query(connection, "SELECT TOP(2) e.Name FROM Employees AS e WHERE e.Job <> 'PRESIDENT' ORDER BY e.Salary DESC", out sql);
                Assert.Equal(new[] { "JONES", "ALLEN" }, new[] { rows[0][0], rows[1][0] });
                Assert.Matches("ORDER BY [^)]*\\) \"T1\"\\s+WHERE\\s+ROWNUM <= \\(2\\)", sql);

                // Here the filter is outside TOP(3), so it runs on the three top earners; only two
                // of them earn less than 3000.
                rows = Query(connection, "SELECT VALUE t.Name FROM (SELECT TOP(3) e.Name, e.Salary FROM Employees AS e ORDER BY e.Salary DESC) AS t WHERE t.Salary < 3000", out sql);
                Assert.Equal(new[] { "JONES", "ALLEN" }, new[] { rows[0][0], rows[1][0] });
                Assert.Equal(2, rows.Count);

                // SKIP and LIMIT become a ROW_NUMBER() window ordered the same way as the query;
                // the fifth name in descending order is JAMES.
                rows = Query(connection, "SELECT e.Name FROM Employees AS e ORDER BY e.Name DESC SKIP(4) LIMIT(1)", out sql);
                Assert.Equal("JAMES", rows[0][0]);
                Assert.Contains("ROW_NUMBER() OVER (ORDER BY \"Project1\".\"ENAME\" DESC)", sql);
            }
        }

        [Fact]
        public void ParameterNamesAreCutTo30Characters()
        {
            using (EntityConnection connection = Open())
            {
                // The parameter name is 37 characters long, and the SQL uses only its first 30.
                string sql, name = "the_job_of_the_employees_to_list_here";
                List<object[]> rows = Query(connection, "SELECT e.Name FROM Employees AS e WHERE e.Job = @" + name + " ORDER BY e.Name", out sql,
                    new KeyValuePair<string, object>(name, "CLERK"));
                Assert.Equal(new[] { "JAMES", "SMITH" }, new[] { rows[0][0], rows[1][0] });
                Assert.Contains(":" + name.Substring(0, 30) + ")", sql);

                // The two names share their first 30 characters, so they clash once cut, and the
                // query fails with an ArgumentException as the inner exception.
                Exception e = Assert.ThrowsAny<Exception>(() => Query(connection, "SELECT e.Name FROM Employees AS e WHERE e.Job = @" + name + " OR e.Job = @" + name + "2", out sql,
                    new KeyValuePair<string, object>(name, "CLERK"), new KeyValuePair<string, object>(name + "2", "ANALYST")));
                Assert.IsType<ArgumentException>(e.InnerException);
            }
        }

        [Fact]
        public void ReaderGivesEachColumnItsModelType()
        {
            using (EntityConnection connection = Open())
            {
                string sql;
                // IndexOf counts from 1 and gives 0 when the text is not found: 'M' does not occur
                // in NOBODY and is second in SMITH.
                List<object[]> rows = Query(connection, "SELECT e.Id, e.Salary, e.HireDate, IndexOf('M', e.Name), Day(e.HireDate) FROM Employees AS e " +
                    "WHERE e.Id IN {7000, 7369} ORDER BY e.Id", out sql);
                // Employee 7000 has no salary or hire date, so those columns and the day of the
                // hire date are DBNull; ids, positions and days come back as int, salary as
                // decimal and hire date as DateTime.
                Assert.Equal(new object[] { 7000, DBNull.Value, DBNull.Value, 0, DBNull.Value }, rows[0]);
                Assert.Equal(new object[] { 7369, 800m, new DateTime(1980, 12, 17), 2, 17 }, rows[1]);
            }
        }
    }
}
