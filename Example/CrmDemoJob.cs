/*
 * Builds a small CRM schema in a fresh database, loads it into the CrmDemo typed DataSet and saves
 * edits back through the DataSet's tables. Run opens one connection that CreateTables, Fill and
 * the direct UPDATE all share. Fill runs again after each save, so the printed rows come from the
 * database and not from the edited DataSet. The second part makes a conflicting change from
 * outside the DataSet, and the last part shows a failed log-on.
 */
using System;
using System.Data;
using System.IO;
using CrmDemo;
using JallaRel.Oracle;

namespace JallaRel.Example
{
    /// <summary>Plays the application that fills and saves the CrmDemo typed DataSet.</summary>
    public static class CrmDemoJob
    {
        /// <summary>
        /// Quoted names keep the mixed case of tables and columns; contact 1 belongs to company 1
        /// and contact 2 has none, and both get a City so a later change can be compared.
        /// </summary>
        public static void CreateTables(OracleConnection connection)
        {
            Program.Execute(connection,
                "CREATE TABLE \"Company\" (\"CompanyID\" NUMBER PRIMARY KEY, \"CompanyName\" VARCHAR2(40) NOT NULL, \"PrimaryContact\" NUMBER, " +
                "\"Web\" VARCHAR2(50), \"Email\" VARCHAR2(50), \"AddressTitle\" VARCHAR2(50), \"Address\" VARCHAR2(60), \"City\" VARCHAR2(30), " +
                "\"Region\" VARCHAR2(20), \"PostalCode\" VARCHAR2(15), \"Country\" VARCHAR2(20), \"Phone\" VARCHAR2(25), \"Fax\" VARCHAR2(20))",
                "CREATE TABLE \"PersonContact\" (\"ContactID\" NUMBER PRIMARY KEY, \"Title\" VARCHAR2(5), \"FirstName\" VARCHAR2(30), " +
                "\"MiddleName\" VARCHAR2(30), \"LastName\" VARCHAR2(30), \"CompanyID\" NUMBER, \"HomePhone\" VARCHAR2(25), \"MobilePhone\" VARCHAR2(25), " +
                "\"AddressTitle\" VARCHAR2(50), \"Address\" VARCHAR2(60), \"City\" VARCHAR2(30), \"Region\" VARCHAR2(20), \"PostalCode\" VARCHAR2(15), " +
                "\"Country\" VARCHAR2(20), \"Phone\" VARCHAR2(25), \"Fax\" VARCHAR2(20))",
                "CREATE TABLE \"Products\" (\"ProductID\" NUMBER PRIMARY KEY, \"ProductName\" VARCHAR2(40) NOT NULL, \"CategoryID\" NUMBER, " +
                "\"UnitName\" VARCHAR2(20), \"UnitScale\" NUMBER(10), \"InStock\" NUMBER, \"Price\" NUMBER, \"DiscontinuedPrice\" NUMBER)",
                "INSERT INTO \"Company\" (\"CompanyID\", \"CompanyName\", \"City\") VALUES (1, 'Acme', 'Springfield')",
                "INSERT INTO \"PersonContact\" (\"ContactID\", \"FirstName\", \"LastName\", \"CompanyID\", \"City\") VALUES (1, 'Ann', 'Lee', 1, 'A')",
                "INSERT INTO \"PersonContact\" (\"ContactID\", \"FirstName\", \"LastName\", \"City\") VALUES (2, 'Bob', 'Kay', 'B')",
                "INSERT INTO \"Products\" (\"ProductID\", \"ProductName\", \"UnitScale\", \"Price\") VALUES (1, 'Chair', 1, 25.5)");
        }

        public static CrmDemoDataSet Fill(OracleConnection connection)
        {
            // A new DataSet is built on every call, so edits made to an earlier one are not merged
            // in.
            CrmDemoDataSet data = new CrmDemoDataSet();
            foreach (OracleDataTable table in data.Tables)
            {
                // Each table gets the connection before it fills, in the order of the Tables
                // collection.
                table.Connection = connection;
                table.Fill();
            }
            return data;
        }

        public static void Print(TextWriter output, DataTable table)
        {
            output.WriteLine(table.TableName + ":");
            // DBNull values print as NULL, so they stand apart from empty strings.
            foreach (DataRow row in table.Rows)
                output.WriteLine("  " + string.Join(" | ", Array.ConvertAll(row.ItemArray, v => v is DBNull ? "NULL" : Convert.ToString(v))));
        }

        [Job("crmdemo")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection connection = new OracleConnection(connectionString))
            {
                connection.Open();
                CreateTables(connection);
                CrmDemoDataSet data = Fill(connection);
                foreach (DataTable table in data.Tables)
                    Print(output, table);

                output.WriteLine("Add contact 3, change contact 2's phone, delete the product:");
                // Values fill the columns in order: ContactID 3, Title, FirstName, MiddleName
                // null, LastName, CompanyID 1; the remaining columns stay empty.
                data.PersonContact.Rows.Add(3.0, "Ms", "Cy", null, "Moe", 1.0);
                // Index 1 is the second row as filled; the new contact was appended after it, so
                // the index does not shift.
                data.PersonContact.Rows[1]["Phone"] = "555-0102";
                data.Products.Rows[0].Delete();
                // One added, one changed and one deleted row are pending; Company has no changes
                // and is not saved.
                output.WriteLine("  saved " + (data.PersonContact.Update() + data.Products.Update()) + " rows");
                Print(output, Fill(connection).PersonContact);

                output.WriteLine("Another session sets contact 1's City to 'B'; this one then edits contact 1's phone:");
                Program.Execute(connection, "UPDATE \"PersonContact\" SET \"City\" = 'B' WHERE \"ContactID\" = 1");
                // The current values become the original ones, so the phone edit is the only
                // pending change, while the row's original City is still 'A' although the database
                // now holds 'B'.
                data.PersonContact.AcceptChanges();
                data.PersonContact.Rows[0]["Phone"] = "555-0101";
                // A save that matches on original values finds no row, and the
                // DBConcurrencyException is printed instead of ending the job.
                try
                {
                    data.PersonContact.Update();
                }
                catch (DBConcurrencyException e)
                {
                    output.WriteLine("  not saved: " + e.Message);
                }
                Print(output, Fill(connection).PersonContact);
            }

            output.WriteLine("Log on with a wrong password:");
            try
            {
                // The wrong password makes Open fail, and the OracleException's message is
                // printed.
                new OracleConnection("User Id=" + Program.User + ";Password=wrong;Server=" + Program.Service).Open();
            }
            catch (OracleException e)
            {
                output.WriteLine("  " + e.Message);
            }
        }
    }
}
