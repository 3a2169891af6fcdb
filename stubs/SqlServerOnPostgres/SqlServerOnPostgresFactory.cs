// STAND-IN, NOT PRODUCTION CODE.
// The product runs on SQL Server (System.Data.SqlClient). Here an ADO.NET provider registered in the App.config
// (<system.data><DbProviderFactories>, invariant "SqlServerOnPostgres") stands in for it: its connection,
// command, transaction and data adapter wrap Npgsql's, and every command text goes through TSqlRewriter
// before PostgreSQL sees it. The connection string is an Npgsql one (Host=...;Port=...;Database=...;Username=...).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServerOnPostgres
{
    /// <summary>The provider factory named in the App.config (stand-in for SqlClientFactory).</summary>
    public sealed class SqlServerOnPostgresFactory : DbProviderFactory
    {
        public static readonly SqlServerOnPostgresFactory Instance = new SqlServerOnPostgresFactory();

        private SqlServerOnPostgresFactory() { }

        public override DbConnection CreateConnection() { return new SqlServerOnPostgresConnection(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqlServerOnPostgresDataAdapter(); }
    }

    /// <summary>A connection to PostgreSQL (wraps NpgsqlConnection).</summary>
    public sealed class SqlServerOnPostgresConnection : DbConnection
    {
        private readonly NpgsqlConnection inner = new NpgsqlConnection();


        /// <summary>The wrapped Npgsql connection.</summary>
        public NpgsqlConnection Inner { get { return inner; } }

        public override string ConnectionString
        {
            get { return inner.ConnectionString; }
            set { inner.ConnectionString = value; }
        }
        public override int ConnectionTimeout { get { return inner.ConnectionTimeout; } }
        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }

        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlServerOnPostgresTransaction(this, inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerOnPostgresCommand { Connection = this };
        }

        protected override DbProviderFactory DbProviderFactory { get { return SqlServerOnPostgresFactory.Instance; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A transaction (wraps NpgsqlTransaction).</summary>
    public sealed class SqlServerOnPostgresTransaction : DbTransaction
    {
        private readonly SqlServerOnPostgresConnection connection;
        private readonly NpgsqlTransaction inner;

        internal SqlServerOnPostgresTransaction(SqlServerOnPostgresConnection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        /// <summary>The wrapped Npgsql transaction.</summary>
        public NpgsqlTransaction Inner { get { return inner; } }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return inner.IsolationLevel; } }
        public override void Commit() { inner.Commit(); }
        public override void Rollback() { inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A command whose T-SQL text is rewritten for PostgreSQL when it runs (wraps NpgsqlCommand).</summary>
    public sealed class SqlServerOnPostgresCommand : DbCommand
    {
        private readonly NpgsqlCommand inner = new NpgsqlCommand();
        private SqlServerOnPostgresConnection connection;
        private SqlServerOnPostgresTransaction transaction;

        /// <summary>The T-SQL text, as the caller set it.</summary>
        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }
        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }
        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }
        public override bool DesignTimeVisible { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlServerOnPostgresConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (SqlServerOnPostgresTransaction)value;
                inner.Transaction = transaction == null ? null : transaction.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Prepared().ExecuteReader(behavior); }

        public override void Prepare() { Prepared().Prepare(); }
        public override void Cancel() { inner.Cancel(); }

        // The inner command with the rewritten text (stored procedures' names are left as they are).
        private NpgsqlCommand Prepared()
        {
            inner.CommandText = CommandType == CommandType.Text ? TSqlRewriter.Rewrite(CommandText) : CommandText;
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A data adapter over the stand-in's commands (Fill runs SelectCommand through the rewriter).</summary>
    public sealed class SqlServerOnPostgresDataAdapter : DbDataAdapter
    {
    }
}
