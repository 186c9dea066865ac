// Stand-in for SQL Server's System.Data.SqlClient.SqlConnection: SQL Server cannot be had here, so
// every command is handed on to PostgreSQL through Npgsql. "SET DATEFORMAT ymd;" is dropped
// (PostgreSQL reads those ISO dates as they are), and each command gives this connection, not the
// inner Npgsql one, as its Connection, so that Dapper expands "IN @list" as it does for SQL Server.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlConnection : DbConnection
    {
        private readonly NpgsqlConnection _inner;

        public SqlConnection(string connectionString)
        {
            _inner = new NpgsqlConnection(connectionString);
        }

        public override string ConnectionString { get => _inner.ConnectionString; set => _inner.ConnectionString = value; }
        public override string Database => _inner.Database;
        public override string DataSource => _inner.DataSource;
        public override string ServerVersion => _inner.ServerVersion;
        public override ConnectionState State => _inner.State;
        public override void ChangeDatabase(string databaseName) => _inner.ChangeDatabase(databaseName);
        public override void Open() => _inner.Open();
        public override void Close() => _inner.Close();
        /// <summary>
        /// The transaction comes from Npgsql, so its Connection is the inner NpgsqlConnection
        /// rather than this object; a SqlClient transaction's Connection is the SqlConnection that
        /// began it.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlCommand(this, _inner.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private class SqlCommand : DbCommand
        {
            private readonly SqlConnection _connection;
            private readonly NpgsqlCommand _inner;

            public SqlCommand(SqlConnection connection, NpgsqlCommand inner)
            {
                _connection = connection;
                _inner = inner;
            }

            public override string CommandText
            {
                get => _inner.CommandText;
                set => _inner.CommandText = value?.Replace("SET DATEFORMAT ymd;", string.Empty);
            }
            public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
            public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
            public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
            public override bool DesignTimeVisible { get; set; }
            /// <summary>
            /// Assigning a connection to a command does nothing here, so the command stays on the
            /// connection that created it; SqlClient's SqlCommand takes the connection it is given.
            /// </summary>
            protected override DbConnection DbConnection { get => _connection; set { } }
            protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
            protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (NpgsqlTransaction)value; }
            public override void Cancel() => _inner.Cancel();
            public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
            public override object ExecuteScalar() => _inner.ExecuteScalar();
            public override void Prepare() => _inner.Prepare();
            protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _inner.ExecuteReader(behavior);

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _inner.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
