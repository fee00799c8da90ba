/*
 * Takes a database file path, a name and an age from the command line, creates a People table if
 * absent, inserts one row between BeginTransaction and EndTransaction, prints the changed count
 * and every stored row, then closes.
 */
#:project ../src/Structure.csproj
// Usage: dotnet run example/Example.cs -- FILE NAME AGE
using System;
using System.Data;
using Structure;

DBI dbi = new DBI(args[0]);
dbi.OpenDBConnection();
dbi.ExecuteDBNonQueryRaw("CREATE TABLE IF NOT EXISTS People (Name TEXT, Age INTEGER)", false);
dbi.BeginTransaction();
// The age must parse as an int; otherwise int.Parse throws before anything is inserted.
int changed = dbi.ExecuteDBNonQuery("INSERT INTO People VALUES (@Name, @Age)", new() { new("@Name", args[1]), new("@Age", int.Parse(args[2])) }, true);
dbi.EndTransaction();
Console.WriteLine("Rows changed: " + changed);
foreach (DataRow row in dbi.ExecuteDBQueryRaw("SELECT * FROM People", false).Rows) {
    Console.WriteLine(row["Name"] + ", " + row["Age"]);
}
dbi.CloseDBConnection();
Console.WriteLine("State: " + dbi.State);
