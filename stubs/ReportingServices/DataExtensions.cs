// Stand-in for Reporting Services, which can't be had here: the wrappers that adapt an ADO.NET
// connection, and the commands, parameters and readers it gives, to the report server's interfaces.
using Microsoft.ReportingServices.DataProcessing;

namespace Microsoft.ReportingServices.DataExtensions
{
    /// <summary>
    /// Wraps only opening, command creation and disposal; the Reporting Services connection
    /// interface also has Close, BeginTransaction and ConnectionTimeout.
    /// </summary>
    public class ConnectionWrapper : IDbConnection
    {
        readonly System.Data.IDbConnection connection;

        public ConnectionWrapper(System.Data.IDbConnection connection)
        {
            this.connection = connection;
        }

        public System.Data.IDbConnection UnderlyingConnection
        {
            get { return connection; }
        }

        public virtual string LocalizedName
        {
            get { return null; }
        }

        public virtual string ConnectionString
        {
            get { return connection.ConnectionString; }
            set { connection.ConnectionString = value; }
        }

        public virtual void Open()
        {
            connection.Open();
        }

        public virtual IDbCommand CreateCommand()
        {
            return new CommandWrapper(connection.CreateCommand());
        }

        public virtual void Dispose()
        {
            connection.Dispose();
        }
    }

    public class CommandWrapper : IDbCommand, IDataParameterCollection
    {
        readonly System.Data.IDbCommand command;

        public CommandWrapper(System.Data.IDbCommand command)
        {
            this.command = command;
        }

        public virtual string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public virtual CommandType CommandType
        {
            get { return (CommandType)command.CommandType; }
            set { command.CommandType = (System.Data.CommandType)value; }
        }

        public virtual IDataParameterCollection Parameters
        {
            get { return this; }
        }

        int IDataParameterCollection.Add(IDataParameter parameter)
        {
            return command.Parameters.Add(((ParameterWrapper)parameter).UnderlyingParameter);
        }

        public virtual IDataParameter CreateParameter()
        {
            return new ParameterWrapper(command.CreateParameter());
        }

        /// <summary>
        /// Takes no CommandBehavior, unlike Reporting Services' ExecuteReader(CommandBehavior), so
        /// a schema-only request never reaches the command.
        /// </summary>
        public virtual IDataReader ExecuteReader()
        {
            return new DataReaderWrapper(command.ExecuteReader());
        }

        public virtual void Dispose()
        {
            command.Dispose();
        }
    }

    public class ParameterWrapper : IDataParameter
    {
        readonly System.Data.IDataParameter parameter;

        public ParameterWrapper(System.Data.IDataParameter parameter)
        {
            this.parameter = parameter;
        }

        public System.Data.IDataParameter UnderlyingParameter
        {
            get { return parameter; }
        }

        public virtual string ParameterName
        {
            get { return parameter.ParameterName; }
            set { parameter.ParameterName = value; }
        }

        public virtual object Value
        {
            get { return parameter.Value; }
            set { parameter.Value = value; }
        }
    }

    /// <summary>
    /// Reads only names and values; the Reporting Services reader also has GetFieldType and
    /// GetOrdinal.
    /// </summary>
    public class DataReaderWrapper : IDataReader
    {
        readonly System.Data.IDataReader reader;

        public DataReaderWrapper(System.Data.IDataReader reader)
        {
            this.reader = reader;
        }

        public virtual int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public virtual string GetName(int fieldIndex)
        {
            return reader.GetName(fieldIndex);
        }

        public virtual object GetValue(int fieldIndex)
        {
            return reader.GetValue(fieldIndex);
        }

        public virtual bool Read()
        {
            return reader.Read();
        }

        public virtual void Dispose()
        {
            reader.Dispose();
        }
    }
}
