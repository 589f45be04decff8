/*
 * Checks how DatabaseTools shows an OracleScript, an OracleDataAdapter or an OracleCommand as an
 * RtCommand. Text written through the RtCommand lands in the wrapped object, parameters come back
 * with their direction and type, and a stored-procedure preview refuses changes. The second test
 * closes its connection first, so that it can see the preview source open it again.
 */
using System;
using System.Data;
using JallaRel.Common.Design;
using JallaRel.DbTools;
using JallaRel.Example;
using JallaRel.Oracle;
using Xunit;

namespace JallaRel.Tests
{
    public class DbToolsTests
    {
        [Fact]
        public void SqlSourcesReadAndWriteTextAndParametersAndProcedureRefusesWrites()
        {
            using (OracleConnection connection = Database.Open())
            {
                OracleScript script = new OracleScript();
                script.Connection = connection;
                // Writing SqlStatement on this source goes straight into the script's ScriptText,
                // and the source reports the script connection's connection string.
                RtCommand scriptSource = DatabaseTools.GetSqlSource(script, DbToolsJob.Provider);
                scriptSource.SqlStatement = "DROP TABLE t";
                Assert.Equal("DROP TABLE t", script.ScriptText);
                Assert.Equal(connection.ConnectionString, scriptSource.ConnectionString);

                OracleDataAdapter adapter = new OracleDataAdapter("SELECT 1 FROM dual", connection);
                // For a data adapter, the new statement goes into its SelectCommand.
                DatabaseTools.GetSqlSource(adapter, DbToolsJob.Provider).SqlStatement = "SELECT 2 FROM dual";
                Assert.Equal("SELECT 2 FROM dual", adapter.SelectCommand.CommandText);

                OracleCommand command = new OracleCommand("x", connection);
                command.CommandType = CommandType.StoredProcedure;
                RtCommand commandSource = DatabaseTools.GetSqlSource(command, DbToolsJob.Provider);
                // Asking twice for the same command returns the very same RtCommand object.
                Assert.Same(commandSource, DatabaseTools.GetSqlSource(command, DbToolsJob.Provider));
                // After parameters are written and read back, the second one, total, is an Output
                // parameter of type Decimal.
                CommandParameterInfo[] parameters = DbToolsJob.WriteAndReadParameters(commandSource);
                Assert.Equal(new[] { "deptno", "total" }, new[] { parameters[0].Name, parameters[1].Name });
                Assert.Equal(ParameterDirection.Output, command.Parameters[1].Direction);
                Assert.Equal(DbType.Decimal, parameters[1].DataType);

                // With the last argument false, a stored procedure's preview shows the procedure
                // name upper-cased after a procedure/function prefix, so 'x' becomes 'X'.
                RtCommand procedure = DatabaseTools.GetPreviewSource(command, DbToolsJob.Provider, false);
                Assert.Equal("Procedure,Function:X", procedure.SqlStatement);
                Assert.Equal(10, DbToolsJob.ReadParameters(procedure)[0].Value);
                // A procedure preview refuses both a new statement and a new parameter count with
                // NotSupportedException.
                Assert.Throws<NotSupportedException>(() => procedure.SqlStatement = "y");
                Assert.Throws<NotSupportedException>(() => procedure.ParameterCount = 0);
            }
        }

        [Fact]
        public void ParameterCountDiscardsTheParametersAndConnectedSourceOpensTheConnection()
        {
            // The connection is opened once to set up the database and then closed, so an open
            // state later on can only come from the preview source.
            OracleConnection connection = Database.Open();
            connection.Close();
            OracleCommand command = new OracleCommand("SELECT 1 FROM dual", connection);
            command.Parameters.Add(new OracleParameter("a", 1));
            RtCommand source = DatabaseTools.GetPreviewSource(command, DbToolsJob.Provider, false);
            // Setting the count to 2 drops the existing parameter a and creates two new ones whose
            // names are not a.
            source.ParameterCount = 2;
            Assert.Equal(2, command.Parameters.Count);
            Assert.DoesNotContain(command.Parameters[0].ParameterName, new[] { "a" });
            Assert.Equal("SELECT 1 FROM dual", source.SqlStatement);
            // The connection was closed before the preview source was made, and at this point it
            // is open.
            Assert.Equal(ConnectionState.Open, connection.State);
            connection.Close();
        }
    }
}
