/*
 * Wraps OLE DB access in small classes built around a database file and its password.
 * OleDatabaseConnection opens and closes the connection and keeps the transaction it last began,
 * so commit and rollback act on that one. OleDatabaseCommand takes the raw connection, an optional
 * transaction and a parameter list, and copies each name and value into its command. Its Execute
 * returns either a filled DataTable or the count of changed rows. The connection must be open
 * before BeginTransaction, and BeginTransaction must come before CommitTransaction or
 * RollbackTransaction.
 */
namespace Dial.Data.OleDatabases {
    #region Import Packages

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;

    #endregion

    public class OleDatabaseConnection {
        #region Global Variables

        /// <summary>
        /// Null until the first BeginTransaction; each later call replaces it, so commit and
        /// rollback reach only the newest one.
        /// </summary>
        private OleDbTransaction _transaction;

        #endregion

        public OleDatabaseConnection(string databaseFilePath, string password) {
            // The path and password go into the connection string as given, and the connection
            // stays closed until Open.
            Reference = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + databaseFilePath + ";Jet OLEDB:Database Password=" + password);
        }

        public OleDbConnection Reference { get; }

        public ConnectionState State { get { return Reference.State; } }

        public void Open() { Reference.Open(); }

        public void Close() { Reference.Close(); }

        #region Transaction related Methods

        public OleDbTransaction BeginTransaction() {
            _transaction = Reference.BeginTransaction();
            return _transaction;
        }

        /// <summary>
        /// Before any BeginTransaction the field is null, so this and RollbackTransaction throw
        /// NullReferenceException.
        /// </summary>
        public void CommitTransaction() { _transaction.Commit(); }

        public void RollbackTransaction() { _transaction.Rollback(); }

        #endregion
    }

    public class OleDatabaseCommand : IDisposable {
        #region Global Variables

        private readonly OleDbCommand _command;

        #endregion

        public OleDatabaseCommand(OleDbConnection connection, string query, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
            : this(connection, query, parameters, null) { }

        public OleDatabaseCommand(OleDbConnection connection, string query, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, OleDbTransaction transaction) {
            // A null transaction, as the three-argument constructor passes, runs the command
            // outside any transaction.
            _command = new OleDbCommand(query, connection, transaction);

            if (parameters != null) {
                foreach (OleDatabaseCommandParameter parameter in parameters) {
                    // Parameters are added in list order; a null collection adds none.
                    _command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }
            }
        }

        /// <summary>
        /// A DataTable of the rows when the statement yields columns, else the boxed int count of rows changed.
        /// </summary>
        public object Execute() {
            using (IDataReader reader = _command.ExecuteReader()) {
                // Zero fields means the statement returned no columns, as INSERT or UPDATE do;
                // inserting one row returns a boxed 1. A SELECT matching no rows still has
                // columns, so it yields an empty DataTable.
                if (reader.FieldCount == 0) {
                    return reader.RecordsAffected;
                }

                DataTable table = new DataTable();
                // Load reads the reader to the end before the using block disposes it.
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// Only the command is released; the connection it used stays open.
        /// </summary>
        public void Dispose() { _command.Dispose(); }
    }

    public class OleDatabaseCommandParameter(string name, object value) {
        public string Name { get; } = name;

        public object Value { get; } = value;
    }

    public class OleDatabaseCommandParameterCollection<T> : List<T> where T : OleDatabaseCommandParameter { }
}
