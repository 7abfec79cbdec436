// Stand-in for Devart dotConnect for SQLite (Devart.Data.SQLite, not served): the types and
// members that ItemsDirectoryTableAdapter calls, handing on to Mono's Mono.Data.Sqlite
// (libsqlite3).
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public enum SQLiteType { Int, Integer, Text }

    public class SQLiteParameter
    {
        public string ParameterName { get; set; }
        public DbType DbType { get; set; }
        public SQLiteType SQLiteType { get; set; }
        public int Size { get; set; }
        public bool IsNullable { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public bool SourceColumnNullMapping { get; set; }
        public object Value { get; set; }
    }

    public class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public SQLiteConnection() { }
        public SQLiteConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SQLiteCommand { Connection = this };
    }

    public class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();

        public SQLiteCommand() { }
        public SQLiteCommand(string commandText, SQLiteConnection connection) { CommandText = commandText; Connection = connection; }

        public new List<SQLiteParameter> Parameters { get; } = new List<SQLiteParameter>();
        public new SQLiteConnection Connection { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public override bool DesignTimeVisible { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (SQLiteConnection)value; }
        /// <summary>
        /// Parameters added through the base DbCommand.Parameters land in the Mono command's own
        /// collection, which Bound clears before every run, so only the list above is sent; in
        /// Devart both views are one collection.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new SqliteParameter();

        // The command Mono runs: this text on the inner connection, with the values set here.
        private SqliteCommand Bound()
        {
            inner.Connection = Connection.Inner;
            inner.CommandText = CommandText;
            inner.Parameters.Clear();
            // Only each parameter's name and value reach the Mono command; DbType, Size,
            // SQLiteType and the source-column settings are dropped, whereas a Devart command
            // binds a parameter with its type.
            foreach (var parameter in Parameters)
                inner.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
            return inner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Bound().ExecuteReader(behavior);
        public override int ExecuteNonQuery() => Bound().ExecuteNonQuery();
        public override object ExecuteScalar() => Bound().ExecuteScalar();
    }

    public class SQLiteDataAdapter : DbDataAdapter
    {
        public new SQLiteCommand SelectCommand { get => (SQLiteCommand)base.SelectCommand; set => base.SelectCommand = value; }
        public new SQLiteCommand InsertCommand { get => (SQLiteCommand)base.InsertCommand; set => base.InsertCommand = value; }
        public new SQLiteCommand UpdateCommand { get => (SQLiteCommand)base.UpdateCommand; set => base.UpdateCommand = value; }
        public new SQLiteCommand DeleteCommand { get => (SQLiteCommand)base.DeleteCommand; set => base.DeleteCommand = value; }
    }
}
