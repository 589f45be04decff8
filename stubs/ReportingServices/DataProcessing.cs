// Stand-in for Reporting Services, which can't be had here: the report server's data processing
// interfaces, with the members that a data extension and the report server call.
using System;
using Microsoft.ReportingServices.Interfaces;

namespace Microsoft.ReportingServices.DataProcessing
{
    public enum CommandType
    {
        Text = 1,
        StoredProcedure = 4,
        TableDirect = 512
    }

    public interface IDbConnection : IExtension, IDisposable
    {
        string ConnectionString { get; set; }
        void Open();
        IDbCommand CreateCommand();
    }

    /// <summary>A connection that takes the report's credentials.</summary>
    public interface IDbConnectionExtension : IDbConnection
    {
        string Impersonate { set; }
        bool IntegratedSecurity { get; set; }
        string UserName { set; }
        string Password { set; }
    }

    public interface IDbCommand : IDisposable
    {
        string CommandText { get; set; }
        CommandType CommandType { get; set; }
        IDataParameterCollection Parameters { get; }
        IDataParameter CreateParameter();
        IDataReader ExecuteReader();
    }

    public interface IDataParameter
    {
        string ParameterName { get; set; }
        object Value { get; set; }
    }

    public interface IDataParameterCollection
    {
        int Add(IDataParameter parameter);
    }

    public interface IDataReader : IDisposable
    {
        int FieldCount { get; }
        string GetName(int fieldIndex);
        object GetValue(int fieldIndex);
        bool Read();
    }
}
