// Stand-in for the Jet engine behind System.Data.OleDb (Mono's OleDb throws "OleDb is not
// implemented"): OleDbConnection, OleDbCommand and OleDbDataReader, with the real types' names
// for the members this program calls. The connection opens the Data Source of the Jet connection
// string as an SQLite file through System.Data.SQLite, and the commands run their SQL there as it
// is given.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal SQLiteConnection Inner;

        public OleDbConnection()
        {
        }

        public string ConnectionString { get; set; } = "";

        /// <summary>Opens the Data Source (backslashes read as '/'); the file must exist.</summary>
        public void Open()
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            SQLiteConnectionStringBuilder sqlite = new SQLiteConnectionStringBuilder();
            sqlite.DataSource = jet["Data Source"].ToString().Replace('\\', '/');
            sqlite.FailIfMissing = true;
            Inner = new SQLiteConnection(sqlite.ConnectionString);
            Inner.Open();
        }

        /// <summary>The schema collection of that name, such as "Tables" (with TABLE_NAME).</summary>
        public DataTable GetSchema(string collectionName)
        {
            return Inner.GetSchema(collectionName);
        }

        public void Close()
        {
            if (Inner == null) return;
            Inner.Dispose();
            Inner = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; } = "";

        private SQLiteCommand Prepare()
        {
            return new SQLiteCommand(CommandText, Connection.Inner);
        }

        public OleDbDataReader ExecuteReader()
        {
            using (SQLiteCommand command = Prepare())
                return new OleDbDataReader(command.ExecuteReader());
        }

        public object ExecuteScalar()
        {
            using (SQLiteCommand command = Prepare())
                return command.ExecuteScalar();
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        private readonly SQLiteDataReader inner;

        internal OleDbDataReader(SQLiteDataReader inner)
        {
            this.inner = inner;
        }

        public bool HasRows
        {
            get { return inner.HasRows; }
        }

        public int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public object this[string name]
        {
            get { return inner[name]; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        public object GetValue(int ordinal)
        {
            return inner.GetValue(ordinal);
        }

        public void Close()
        {
            inner.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
