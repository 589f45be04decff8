/*
 * Holds the text, type, connection and parameters of one statement and runs it on the connection's
 * session. Each execution first turns the command into a statement string (Statement) and a
 * name-to-value bind map (Binds). Run then fetches the session, which needs an open connection,
 * and turns server errors into OracleException. ExecuteScalar is built on ExecuteReader, and Clone
 * copies the command with fresh copies of its parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using JallaRel.OracleServerStandIn;

namespace JallaRel.Oracle
{
    /// <summary>A SQL statement or stored procedure run on an OracleConnection; binds parameters by :name.</summary>
    public partial class OracleCommand : DbCommand, ICloneable
    {
        /// <summary>
        /// One collection for the command's whole life, returned both as Parameters and as the base
        /// class's DbParameterCollection.
        /// </summary>
        readonly OracleParameterCollection parameters = new OracleParameterCollection();
        /// <summary>
        /// Never null: the setter turns null into an empty string.
        /// </summary>
        string commandText = "";
        OracleConnection connection;

        public OracleCommand()
        {
            CommandType = CommandType.Text;
            UpdatedRowSource = UpdateRowSource.Both;
        }

        public OracleCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public OracleCommand(string commandText, OracleConnection connection) : this(commandText)
        {
            this.connection = connection;
        }

        [Editor("JallaRel.Oracle.Design.OracleCommandTextEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? ""; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public new OracleConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            // A connection of another DbConnection type fails the cast with InvalidCastException;
            // null is accepted.
            set { connection = (OracleConnection)value; }
        }

        [Editor("JallaRel.Oracle.Design.OracleCommandParametersEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public new OracleParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleParameter CreateParameter()
        {
            return new OracleParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        /// <summary>The statement the server runs: a table's rows, or the text as written.</summary>
        string Statement
        {
            get
            {
                // TableDirect appends the text as written: "EMP" gives "SELECT * FROM EMP".
                if (CommandType == CommandType.TableDirect)
                    return "SELECT * FROM " + commandText;
                // This throws from the getter, so a stored procedure fails before its parameters
                // are read or a session is touched.
                if (CommandType == CommandType.StoredProcedure)
                    throw new OracleException(6550, "PLS-00201: stored procedures do not run on this server");
                return commandText;
            }
        }

        IDictionary<string, object> Binds()
        {
            // Names are case-insensitive: parameters bound as "Id" and "ID" share one entry and
            // the later one wins. Return-value parameters are never bound.
            Dictionary<string, object> binds = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (OracleParameter parameter in parameters)
                if (parameter.Direction != ParameterDirection.ReturnValue)
                    binds[parameter.BindName] = OracleObjectType.ToBind(parameter.Value);
            return binds;
        }

        OracleSession Session
        {
            get
            {
                // The null check comes first, so a missing connection is reported before its state
                // is read.
                if (connection == null)
                    throw new InvalidOperationException("Connection property has not been initialized.");
                if (connection.State != ConnectionState.Open)
                    throw new InvalidOperationException("Connection must be opened.");
                return connection.Session;
            }
        }

        T Run<T>(Func<OracleSession, T> action)
        {
            try
            {
                // Only server errors are translated, keeping their code and message; the
                // InvalidOperationException from Session passes through unchanged.
                return action(Session);
            }
            catch (OracleServerException e)
            {
                throw new OracleException(e.Code, e.Message);
            }
        }

        public new OracleDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OracleDataReader ExecuteReader(CommandBehavior behavior)
        {
            // The statement and the binds are built before Run, outside its try, and the lambda
            // captures them, so their errors are not wrapped.
            string statement = Statement;
            IDictionary<string, object> binds = Binds();
            return Run(session => new OracleDataReader(connection, session.ExecuteReader(statement, binds), behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            string statement = Statement;
            IDictionary<string, object> binds = Binds();
            return Run(session => session.ExecuteNonQuery(statement, binds));
        }

        public override object ExecuteScalar()
        {
            // Returns the first column of the first row and disposes the reader; with no rows the
            // result is null, not DBNull.
            using (OracleDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public object Clone()
        {
            // The copy shares the connection and gets clones of the parameters; CommandTimeout,
            // the transaction and DesignTimeVisible keep their defaults.
            OracleCommand clone = new OracleCommand(commandText, connection);
            clone.CommandType = CommandType;
            clone.UpdatedRowSource = UpdatedRowSource;
            foreach (OracleParameter parameter in parameters)
                clone.Parameters.Add((OracleParameter)parameter.Clone());
            return clone;
        }
    }
}
