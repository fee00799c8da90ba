// Stand-in for the Windows-only OLE DB provider: these classes hand all their work on to SQLite
// (Microsoft.Data.Sqlite) on the database file that the connection string names.
namespace System.Data.OleDb {
    #region Import Packages

    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    #endregion

    public class OleDbConnection : SqliteConnection {
        // Keeps only the Data Source of an OLE DB connection string; Provider and password are ignored.
        public OleDbConnection(string connectionString)
            : base("Data Source=" + new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"]) { }

        public new OleDbTransaction BeginTransaction() { return new OleDbTransaction(base.BeginTransaction()); }
    }

    public class OleDbTransaction {
        #region Global Variables

        internal readonly SqliteTransaction _transaction;

        #endregion

        internal OleDbTransaction(SqliteTransaction transaction) { _transaction = transaction; }

        public void Commit() { _transaction.Commit(); }

        public void Rollback() { _transaction.Rollback(); }
    }

    public class OleDbCommand : SqliteCommand {
        public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
            : base(commandText, connection, transaction?._transaction) { }
    }
}
