/*
 * Checks the Oracle provider both through a typed CRM data set and directly. It covers updates
 * with optimistic concurrency, matching of NULL original values, connection-string keys, binding
 * parameters by name, and logon error codes. The data-set tests create the CRM tables, fill a
 * CrmDemoDataSet, save changes through a table's Update, and fill again to see what reached the
 * database.
 */
using System;
using System.Data;
using CrmDemo;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void CrmDemoDataSetLoadsSavesAndKeepsOtherSessionsChanges()
        {
            using (OracleConnection connection = Database.Open())
            {
                CrmDemoJob.CreateTables(connection);
                CrmDemoDataSet data = CrmDemoJob.Fill(connection);
                // The tables start with two contacts, one company and one product.
                Assert.Equal(new[] { 2, 1, 1 }, new[] { data.PersonContact.Rows.Count, data.Company.Rows.Count, data.Products.Rows.Count });

                data.PersonContact.Rows.Add(3.0, "Ms", "Cy", null, "Moe", 1.0);
                data.PersonContact.Rows[1]["Phone"] = "555";
                data.PersonContact.Rows[0].Delete();
                // One insert, one change and one delete make Update report 3 rows.
                Assert.Equal(3, data.PersonContact.Update());
                CrmDemoDataSet reloaded = CrmDemoJob.Fill(connection);
                // After filling again, only contacts 2 and 3 are left, and their ids come back as
                // double.
                Assert.Equal(new object[] { 2.0, 3.0 }, new[] { reloaded.PersonContact.Rows[0]["ContactID"], reloaded.PersonContact.Rows[1]["ContactID"] });
                Assert.Equal("555", reloaded.PersonContact.Rows[0]["Phone"]);

                // A direct UPDATE changes contact 2's City outside the data set, so the reloaded
                // row's original values no longer match the database.
                Program.Execute(connection, "UPDATE \"PersonContact\" SET \"City\" = 'X' WHERE \"ContactID\" = 2");
                reloaded.PersonContact.Rows[0]["Phone"] = "777";
                // The out-of-date row fails the concurrency check, and a fresh fill still shows
                // Phone 555, so nothing was written.
                Assert.Throws<DBConcurrencyException>(() => reloaded.PersonContact.Update());
                Assert.Equal("555", CrmDemoJob.Fill(connection).PersonContact.Rows[0]["Phone"]);
            }
        }

        [Fact]
        public void NullOriginalValuesMatchThroughTheIsNullFlags()
        {
            using (OracleConnection connection = Database.Open())
            {
                CrmDemoJob.CreateTables(connection);
                CrmDemoDataSet data = CrmDemoJob.Fill(connection);
                DataRow bob = data.PersonContact.Rows[1];
                // The first Update must match a NULL original CompanyID, and the delete then
                // matches the value 1 just saved; each affects one row.
                Assert.True(bob.IsNull("CompanyID"));
                bob["CompanyID"] = 1.0;
                Assert.Equal(1, data.PersonContact.Update());
                bob.Delete();
                Assert.Equal(1, data.PersonContact.Update());
            }
        }

        [Fact]
        public void ConnectionStringKeysAreReadAndWritten()
        {
            // Keys are matched whatever their case, and Direct and Port come back typed as bool
            // and int.
            OracleConnection connection = new OracleConnection("user id=scott;PASSWORD=tiger;Server=orcl;Direct=true;Port=1522;Sid=XE;Home=OraHome");
            Assert.Equal(new object[] { "scott", "tiger", "orcl", true, 1522, "XE", "OraHome" },
                new object[] { connection.UserId, connection.Password, connection.Server, connection.Direct, connection.Port, connection.Sid, connection.Home });
            connection.Direct = false;
            connection.Port = 1521;
            // Setting Direct to false and Port to 1521 removes both keys, and the rebuilt string
            // uses lower-case key names.
            Assert.Equal("user id=scott;password=tiger;server=orcl;sid=XE;home=OraHome", connection.ConnectionString);
        }

        [Fact]
        public void ParametersBindByNameNotByPosition()
        {
            using (OracleConnection connection = Database.Open())
            {
                // :b is used twice and added after a, so binding by name gives 2, 1, 2; a leading
                // colon on a parameter name is also accepted.
                OracleCommand command = new OracleCommand("SELECT :b || :a || :b FROM DUAL", connection);
                command.Parameters.Add(new OracleParameter("a", "1"));
                command.Parameters.Add(new OracleParameter(":b", "2"));
                Assert.Equal("212", command.ExecuteScalar());
                Assert.Equal("SCOTT", new OracleCommand("SELECT USER FROM DUAL", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void LogonErrorsCarryOraclesCodes()
        {
            // The connection is opened once so the database exists, and each attempt below then
            // opens a new connection.
            Database.Open().Close();
            Func<string, int> code = cs => Assert.Throws<OracleException>(() => new OracleConnection(cs).Open()).Code;
            // A wrong password and an unknown user give the same code 1017, a missing password
            // gives 1005, and an unknown server gives 12154.
            Assert.Equal(1017, code("User Id=scott;Password=wrong;Server=orcl"));
            Assert.Equal(1017, code("User Id=nobody;Password=tiger;Server=orcl"));
            Assert.Equal(1005, code("User Id=scott;Server=orcl"));
            Assert.Equal(12154, code("User Id=scott;Password=tiger;Server=nowhere"));
        }
    }
}
