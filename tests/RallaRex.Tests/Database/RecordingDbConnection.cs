/*
 * Stands in for SQL Server. Each Connect returns a DbConnection whose commands are
 * RecordingCommand objects, and the newest command is kept in Last, so a test can read its text,
 * type and parameters after a data-access call returns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using RallaRex.Database.Interfaces;

namespace RallaRex.Tests.Database
{
    /// <summary>
    /// Connection service handing out a connection that records the last command instead of
    /// reaching SQL Server; queries return no rows, writes report one row affected.
    /// </summary>
    internal sealed class RecordingConnectionService : IDbConnectionService
    {
        public RecordingCommand Last { get; private set; }
        /// <summary>
        /// Counts Connect calls, so a test can assert it stayed 0 when arguments must be rejected
        /// before connecting.
        /// </summary>
        public int Connects { get; private set; }
        public string ConnectionString { get; set; }
        public IObservable<string> ConnectionStringObservable => null;

        public IDbConnection Connect()
        {
            Connects++;
            return new RecordingConnection(this);
        }

        private sealed class RecordingConnection : DbConnection
        {
            private readonly RecordingConnectionService _service;
            private ConnectionState _state = ConnectionState.Closed;

            public RecordingConnection(RecordingConnectionService service) => _service = service;

            public override string ConnectionString { get; set; }
            public override string Database => "";
            public override string DataSource => "";
            public override string ServerVersion => "";
            public override ConnectionState State => _state;
            public override void ChangeDatabase(string databaseName) { }
            /// <summary>
            /// Open and Close only flip State, which is enough for callers that open a closed
            /// connection and close it afterwards.
            /// </summary>
            public override void Close() => _state = ConnectionState.Closed;
            public override void Open() => _state = ConnectionState.Open;
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
            /// <summary>
            /// Every new command replaces Last, so a method that issues several commands leaves
            /// only the final one visible.
            /// </summary>
            protected override DbCommand CreateDbCommand() => _service.Last = new RecordingCommand();
        }
    }

    internal sealed class RecordingCommand : DbCommand
    {
        /// <summary>
        /// Only its parameter collection is used. It supplies a real SqlParameterCollection, which
        /// ParameterValue reads by name.
        /// </summary>
        private readonly SqlCommand _parameters = new SqlCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public override bool DesignTimeVisible { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => _parameters.Parameters;

        /// <summary>
        /// The collection's name indexer throws when no parameter has that name.
        /// </summary>
        public object ParameterValue(string name) => _parameters.Parameters[name].Value;

        public override void Cancel() { }
        public override void Prepare() { }
        public override int ExecuteNonQuery() => 1;
        public override object ExecuteScalar() => null;
        protected override DbParameter CreateDbParameter() => new SqlParameter();
        /// <summary>
        /// The reader is built over an empty DataTable, so every query yields no rows.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new DataTable().CreateDataReader();
    }
}
