/*
 * Connects to the Oracle server. All settings live in one OracleConnectionStringBuilder that the
 * typed properties read and write. Open logs on through OracleServer.Logon with the service, user
 * and password, and commands and transactions reach the resulting session through Session. Close
 * rolls back and disposes that session and raises StateChange. OracleTransaction only forwards
 * Commit and Rollback to the connection's current session, so it works only while the connection
 * stays open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using JallaRel.OracleServerStandIn;

namespace JallaRel.Oracle
{
    /// <summary>A connection to an Oracle server (here, the server stand-in in stubs/).</summary>
    public partial class OracleConnection : DbConnection, ICloneable
    {
        /// <summary>
        /// Holds the whole connection string. Setting ConnectionString replaces it, so any property
        /// changes made earlier are lost.
        /// </summary>
        OracleConnectionStringBuilder settings = new OracleConnectionStringBuilder();
        /// <summary>
        /// Null whenever the connection is closed; Session relies on this.
        /// </summary>
        OracleSession session;
        ConnectionState state = ConnectionState.Closed;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        [Editor("JallaRel.Oracle.Design.OracleConnectionStringEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public override string ConnectionString
        {
            get { return settings.ConnectionString; }
            // A null string is treated as empty, which leaves a builder with no keys, so every
            // property reads its default.
            set { settings = new OracleConnectionStringBuilder(value ?? ""); }
        }

        public string UserId
        {
            get { return settings.UserId; }
            set { settings.UserId = value; }
        }

        public string Password
        {
            get { return settings.Password; }
            set { settings.Password = value; }
        }

        [Editor("JallaRel.Oracle.Design.OracleConnectionServerEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string Server
        {
            get { return settings.Server; }
            set { settings.Server = value; }
        }

        public int Port
        {
            get { return settings.Port; }
            set { settings.Port = value; }
        }

        public string Sid
        {
            get { return settings.Sid; }
            set { settings.Sid = value; }
        }

        public bool Direct
        {
            get { return settings.Direct; }
            set { settings.Direct = value; }
        }

        [Editor("JallaRel.Oracle.Design.OracleConnectionHomeEditor, JallaRel.Oracle.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string Home
        {
            get { return settings.Home; }
            set { settings.Home = value; }
        }

        /// <summary>The service that the connection reaches: the SID in Direct mode, else the TNS alias.</summary>
        string Service
        {
            // For example, with Direct set, Sid ORCL and Server dbhost, logon goes to ORCL;
            // without Direct it goes to the dbhost alias.
            get { return Direct ? Sid : Server; }
        }

        public override string Database
        {
            // Reports the user id as the database name.
            get { return UserId; }
        }

        public override string DataSource
        {
            get { return Server; }
        }

        public override string ServerVersion
        {
            get { return "Oracle stand-in"; }
        }

        public override ConnectionState State
        {
            get { return state; }
        }

        internal OracleSession Session
        {
            get
            {
                // Commands and transactions go through here, so using them before Open fails with
                // this message.
                if (session == null)
                    throw new InvalidOperationException("Connection must be opened.");
                return session;
            }
        }

        public override void Open()
        {
            // A second Open does nothing and raises no StateChange.
            if (state == ConnectionState.Open)
                return;
            try
            {
                session = OracleServer.Logon(Service, UserId, Password);
            }
            catch (OracleServerException e)
            {
                // Server errors are rethrown as OracleException with the same code and message,
                // and the state stays Closed.
                throw new OracleException(e.Code, e.Message);
            }
            SetState(ConnectionState.Open);
        }

        public override void Close()
        {
            if (session == null)
                return;
            // Uncommitted work is rolled back before the session is released.
            session.Rollback();
            session.Dispose();
            session = null;
            SetState(ConnectionState.Closed);
        }

        void SetState(ConnectionState newState)
        {
            ConnectionState old = state;
            state = newState;
            // Raised after the field has changed, so handlers see the new State.
            OnStateChange(new StateChangeEventArgs(old, newState));
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public new OracleCommand CreateCommand()
        {
            return new OracleCommand("", this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            Session.BeginTransaction();
            // The session starts the transaction. The returned object keeps only the connection
            // and the isolation level; the level is recorded but not passed to the session.
            return new OracleTransaction(this, isolationLevel);
        }

        protected override DbProviderFactory DbProviderFactory
        {
            get { return OracleProviderFactory.Instance; }
        }

        public object Clone()
        {
            // The clone copies only the connection string and starts closed.
            return new OracleConnection(ConnectionString);
        }

        protected override void Dispose(bool disposing)
        {
            // Close runs only on explicit disposal, not from a finalizer.
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }

    public partial class OracleTransaction : DbTransaction
    {
        readonly OracleConnection connection;
        readonly IsolationLevel isolationLevel;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return isolationLevel; }
        }

        public override void Commit()
        {
            connection.Session.Commit();
        }

        public override void Rollback()
        {
            connection.Session.Rollback();
        }
    }
}
