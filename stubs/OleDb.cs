// Stand-in for the Jet OLE DB provider, which Mono lacks (its OleDbConnection throws "OleDb is not
// implemented" and there is no Jet off Windows). It declares only the OleDb members that DBClass and
// the contact page call and hands the work on to SQLite through Mono.Data.Sqlite: the connection
// string's Data Source names an SQLite database file, which takes the site's SQL as it is.
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            var jet = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // As with Jet, a database file that is missing fails to open rather than being created.
            var sqlite = new SqliteConnectionStringBuilder { DataSource = (string)jet["Data Source"], FailIfMissing = true };
            Inner = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            // Like OLE DB, SQLite closes a connection whose reader is still open.
            Inner.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }
    }

    public class OleDbTransaction
    {
        private readonly SqliteTransaction inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            this.inner = inner;
        }

        public void Commit()
        {
            inner.Commit();
        }

        public void Rollback()
        {
            inner.Rollback();
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly ArrayList Values = new ArrayList();

        // OLE DB binds parameters to the ? placeholders by position; the name is not used.
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }
    }

    /// <summary>
    /// Keeps only its text, connection and parameters and builds an SQLite command for each call, so
    /// it stays usable after Dispose, as the real command does.
    /// </summary>
    public class OleDbCommand : Component
    {
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        // SQLite's transaction belongs to the connection: every command on it runs inside it.
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Build())
                return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand command = Build())
                return command.ExecuteScalar();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Build().ExecuteReader());
        }

        internal SqliteCommand Build()
        {
            var command = new SqliteCommand(CommandText, Connection.Inner);
            foreach (object value in Parameters.Values)
                command.Parameters.Add(new SqliteParameter { Value = value });
            return command;
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public object this[int ordinal] => inner[ordinal];

        public object this[string name] => inner[name];

        public bool Read()
        {
            return inner.Read();
        }
    }

    public class OleDbDataAdapter : Component
    {
        public OleDbCommand SelectCommand { get; set; }

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet, "Table");
        }

        // The SQLite adapter opens a closed connection for the fill and closes it again, and leaves an
        // open one open.
        public int Fill(DataSet dataSet, string srcTable)
        {
            using (var adapter = new SqliteDataAdapter(SelectCommand.Build()))
                return adapter.Fill(dataSet, srcTable);
        }
    }
}
