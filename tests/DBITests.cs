/*
 * Each test gets a fresh temporary file, opened through DBI in the constructor, holding a People
 * table with Ann, 30 and Bob, 40. xUnit makes a new instance per test and disposes it afterwards,
 * which closes the connection and deletes the file. The tests cover connection state, row reads
 * with parameter binding, changed-row counts, rollback against commit across a reopen, and the
 * exposed live connection.
 */
namespace Structure.Tests {
    #region Import Packages

    using System;
    using System.Data;
    using System.IO;
    using Xunit;

    #endregion

    public class DBITests : IDisposable {
        #region Global Variables

        private readonly string _path = Path.GetTempFileName();
        private readonly DBI _dbi;

        #endregion

        public DBITests() {
            _dbi = new DBI(_path);
            _dbi.OpenDBConnection();
            _dbi.ExecuteDBNonQueryRaw("CREATE TABLE People (Name TEXT, Age INTEGER); INSERT INTO People VALUES ('Ann', 30), ('Bob', 40)", false);
        }

        public void Dispose() {
            _dbi.CloseDBConnection();
            File.Delete(_path);
        }

        [Fact]
        public void StateIsClosedUntilOpenedAndAfterClosing() {
            // A second DBI on the same path is never opened, so it reports Closed.
            Assert.Equal(ConnectionState.Closed, new DBI(_path).State);
            Assert.Equal(ConnectionState.Open, _dbi.State);
            _dbi.CloseDBConnection();
            Assert.Equal(ConnectionState.Closed, _dbi.State);
        }

        [Fact]
        public void QueryReturnsRowsAndBindsParameters() {
            Assert.Equal(2, _dbi.ExecuteDBQueryRaw("SELECT * FROM People", false).Rows.Count);
            // The INTEGER column is read back as a 64-bit value, hence 40L.
            Assert.Equal(40L, ((DataRow)Assert.Single(_dbi.ExecuteDBQuery("SELECT Age FROM People WHERE Name = @Name", new() { new("@Name", "Bob") }, false).Rows))[0]);
            // No age exceeds 50, so an empty table comes back, not null.
            Assert.Empty(_dbi.ExecuteDBQueryRaw("SELECT * FROM People WHERE Age > 50", false).Rows);
        }

        [Fact]
        public void NonQueryReturnsRowsChanged() {
            Assert.Equal(1, _dbi.ExecuteDBNonQuery("INSERT INTO People VALUES (@Name, @Age)", new() { new("@Name", "Cy"), new("@Age", 20) }, false));
            // transaction = true without BeginTransaction runs outside any transaction.
            Assert.Equal(3, _dbi.ExecuteDBNonQueryRaw("UPDATE People SET Age = Age + 1", true));
        }

        [Fact]
        public void RolledBackInsertIsGoneCommittedOneStays() {
            _dbi.BeginTransaction();
            _dbi.ExecuteDBNonQueryRaw("INSERT INTO People VALUES ('Cy', 20)", true);
            _dbi.RollBackTransaction();
            _dbi.BeginTransaction();
            _dbi.ExecuteDBNonQueryRaw("INSERT INTO People VALUES ('Di', 25)", true);
            _dbi.EndTransaction();
            // Closing and reopening shows that the committed row was written to the file.
            _dbi.CloseDBConnection();
            _dbi.OpenDBConnection();
            // Ann is exactly 30, Bob is 40 and Cy was rolled back, so Di, at 25, is the only row
            // under 30.
            Assert.Equal("Di", ((DataRow)Assert.Single(_dbi.ExecuteDBQueryRaw("SELECT Name FROM People WHERE Age < 30", false).Rows))[0]);
        }

        [Fact]
        public void HandsOutTheLiveConnection() { Assert.Equal(ConnectionState.Open, _dbi.OleDbConnection.State); }
    }
}
