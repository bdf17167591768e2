// Stand-in for System.Data.OleDb and the MS Access engine, which Mono and Linux lack: only the
// members that the program calls, doing the work in SQLite (Mono.Data.Sqlite) on the file that
// the connection string's Data Source names. DorleRix.csproj compiles it only off Windows.
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            string dataSource = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            Sqlite = new SqliteConnection("Data Source=" + dataSource);
        }

        public ConnectionState State { get { return Sqlite.State; } }

        public void Open() { Sqlite.Open(); }

        public void Close() { Sqlite.Close(); }
    }

    public class OleDbCommand
    {
        private readonly SqliteCommand command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            // Access's auto-number type; SQLite numbers an INTEGER PRIMARY KEY itself.
            command = new SqliteCommand(Regex.Replace(cmdText, @"\bCOUNTER\b", "INTEGER", RegexOptions.IgnoreCase), connection.Sqlite);
            Parameters = new OleDbParameterCollection(command);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery() { return command.ExecuteNonQuery(); }

        /// <summary>
        /// Reads every row at once and closes the SQLite reader, so a reader the caller never
        /// closes leaves no lock on the database.
        /// </summary>
        public OleDbDataReader ExecuteReader()
        {
            var rows = new List<object[]>();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return new OleDbDataReader(rows);
        }
    }

    /// <summary>
    /// OLE DB binds each ? by position, whatever name a parameter is given.
    /// </summary>
    public class OleDbParameterCollection
    {
        private readonly SqliteCommand command;

        internal OleDbParameterCollection(SqliteCommand command) { this.command = command; }

        public void AddWithValue(string parameterName, object value)
        {
            command.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public class OleDbDataReader
    {
        private readonly List<object[]> rows;
        private int position = -1;

        internal OleDbDataReader(List<object[]> rows) { this.rows = rows; }

        public bool Read() { return ++position < rows.Count; }

        // The rows were read in full when the command ran, so nothing is left open.
        public void Close() { }
    }
}
