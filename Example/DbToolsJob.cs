/*
 * Reads and rewrites the SQL text and parameters of four Oracle components through the SQL sources
 * the database tools hand out, and shows read-only preview sources. Print reads a source, may
 * write new text and two parameters through WriteAndReadParameters, and prints what the source
 * then reports. All components share one connection that the job never opens itself; its state is
 * printed after the last preview.
 */
using System;
using System.Data;
using System.IO;
using JallaRel.Common.Design;
using JallaRel.DbTools;
using JallaRel.Oracle;

namespace JallaRel.Example
{
    /// <summary>Plays the database tools add-in: reads and writes SQL, connection and parameters of components through their SQL sources.</summary>
    public static class DbToolsJob
    {
        /// <summary>
        /// One instance, built over the Oracle provider factory, serves every source lookup below.
        /// </summary>
        public static readonly m Provider = new m(OracleProviderFactory.Instance);

        /// <summary>Writes two parameters into the source (the count first), then reads them back.</summary>
        public static CommandParameterInfo[] WriteAndReadParameters(RtCommand source)
        {
            source.ParameterCount = 2;
            source.SetParameter(0, new CommandParameterInfo { Name = "deptno", Value = 10, DataType = DbType.Int32, ParameterType = ParameterType.Input });
            // The output parameter is given no value.
            source.SetParameter(1, new CommandParameterInfo { Name = "total", DataType = DbType.Decimal, ParameterType = ParameterType.Output });
            return ReadParameters(source);
        }

        public static CommandParameterInfo[] ReadParameters(RtCommand source)
        {
            // The array is sized from the source's own count, and GetParameter fills each slot
            // through its out argument.
            CommandParameterInfo[] parameters = new CommandParameterInfo[source.ParameterCount];
            for (int i = 0; i < parameters.Length; i++)
                source.GetParameter(i, out parameters[i]);
            return parameters;
        }

        static void Print(TextWriter output, string name, RtCommand source, string newText)
        {
            output.WriteLine(name + " source:");
            output.WriteLine("  connection: " + source.ConnectionString);
            output.WriteLine("  SQL: " + source.SqlStatement);
            if (newText != null)
            {
                source.SqlStatement = newText;
                output.WriteLine("  SQL written: " + source.SqlStatement);
            }
            // Read before any count change, so a source that gets no new text shows only the
            // parameters it already has.
            CommandParameterInfo[] parameters = ReadParameters(source);
            if (newText != null)
            {
                source.ParameterCount = 2;
                // A source that still reports 0 after being given 2 takes no parameters, so
                // writing them is skipped.
                if (source.ParameterCount == 0)
                {
                    output.WriteLine("  parameters: none, a count of 2 is ignored");
                    return;
                }
                parameters = WriteAndReadParameters(source);
            }
            foreach (CommandParameterInfo parameter in parameters)
                output.WriteLine("  parameter " + parameter.Name + " " + parameter.DataType + " " + parameter.ParameterType + " = " + parameter.Value);
        }

        [Job("dbtools")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            OracleConnection connection = new OracleConnection(connectionString);

            OracleScript script = new OracleScript();
            script.Connection = connection;
            script.ScriptText = "CREATE TABLE dept (deptno NUMBER)";
            Print(output, "Script", DatabaseTools.GetSqlSource(script, Provider), "DROP TABLE dept");

            OracleDataAdapter adapter = new OracleDataAdapter("SELECT * FROM dept", connection);
            Print(output, "Component", DatabaseTools.GetSqlSource(adapter, Provider), "SELECT deptno FROM dept");

            OracleCommand command = new OracleCommand("SELECT * FROM emp", connection);
            Print(output, "Command", DatabaseTools.GetSqlSource(command, Provider), "SELECT SUM(sal) FROM emp WHERE deptno = :deptno");

            OracleCommand procedure = new OracleCommand("scott.dept_total", connection);
            procedure.CommandType = CommandType.StoredProcedure;
            // The parameters are written through the plain SQL source first, so the preview source
            // taken next can list them.
            WriteAndReadParameters(DatabaseTools.GetSqlSource(procedure, Provider));
            RtCommand procedureSource = DatabaseTools.GetPreviewSource(procedure, Provider, true);
            Print(output, "Procedure", procedureSource, null);
            try
            {
                // The preview source is expected to reject new text; the NotSupportedException's
                // message is printed.
                procedureSource.SqlStatement = "BEGIN NULL; END;";
            }
            catch (NotSupportedException e)
            {
                output.WriteLine("  write refused: " + e.Message);
            }

            OracleCommand connected = new OracleCommand("SELECT * FROM dual", connection);
            Print(output, "Connected command", DatabaseTools.GetPreviewSource(connected, Provider, false), "SELECT USER FROM dual");
            // The job never opened the connection, so this state shows what the preview sources
            // did with it.
            output.WriteLine("  connection now " + connection.State);
            connection.Close();
        }
    }
}
