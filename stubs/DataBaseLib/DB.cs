// Stand-in for the maker's DataBaseLib library (not available here): the destination SQLite
// database, reached through System.Data.SQLite. SQL that callers pass is run as given; values
// that the library adds go as parameters.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;

namespace DataBaseLib.DB
{
    public static class Connection
    {
        private static string connectionString = "";

        internal static SQLiteConnection DBConnection;

        public static void SetDBString(string value)
        {
            connectionString = value;
        }

        /// <summary>Opens the connection string; native SQLite needs '/' where it has '\'.</summary>
        public static void DBOpen()
        {
            DBClose();
            DBConnection = new SQLiteConnection(connectionString.Replace('\\', '/'));
            DBConnection.Open();
        }

        public static void DBClose()
        {
            if (DBConnection == null) return;
            DBConnection.Dispose();
            DBConnection = null;
        }

        internal static SQLiteCommand NewCommand(string sql, params object[] values)
        {
            SQLiteCommand command = new SQLiteCommand(sql, DBConnection);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }

        internal static int Execute(string sql, params object[] values)
        {
            using (SQLiteCommand command = NewCommand(sql, values)) return command.ExecuteNonQuery();
        }
    }

    public static class Command
    {
        public static int ExecuteNonQuery(string sql)
        {
            return Connection.Execute(sql);
        }

        /// <summary>Deletes every row of each table of the list.</summary>
        public static void DeleteDataInTableList(List<string> tables)
        {
            foreach (string table in tables) Connection.Execute("DELETE FROM [" + table + "]");
        }
    }

    public static class Tools
    {
        public static bool TableExistInDataBase(string table)
        {
            using (SQLiteCommand command = Connection.NewCommand("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@p0 COLLATE NOCASE", table))
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        /// <summary>Inserts a row of default values into the table and gives its new Id.</summary>
        public static int AddNewEmptyRecord(string table)
        {
            Connection.Execute("INSERT INTO [" + table + "] DEFAULT VALUES");
            return (int)Connection.DBConnection.LastInsertRowId;
        }

        /// <summary>The database's own tables, SQLite's internal ones left out.</summary>
        public static List<string> GetTableList()
        {
            List<string> tables = new List<string>();
            using (SQLiteCommand command = Connection.NewCommand("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!'"))
            using (SQLiteDataReader reader = command.ExecuteReader())
                while (reader.Read()) tables.Add(reader.GetString(0));
            return tables;
        }

        /// <summary>Compacts the database file (VACUUM).</summary>
        public static void CompactSQLiteDataBase(bool ShowMessage)
        {
            Connection.Execute("VACUUM");
        }
    }

    public static class Direct
    {
        /// <summary>Sets one field of the table's row with that Id.</summary>
        public static void SetField(string table, string field, int id, object value)
        {
            Connection.Execute("UPDATE [" + table + "] SET [" + field + "]=@p0 WHERE [Id]=@p1", value, id);
        }
    }

    /// <summary>
    /// The rows of a query, editable: Insert makes a new current row, SetField sets its fields
    /// (null is NULL), Post writes the fields set (INSERT for a new row, whose Id then is the
    /// row's; else UPDATE by Id) into the table the query reads FROM, and Refresh runs the query
    /// again and makes current the row with the current Id, else the first.
    /// </summary>
    public class QueryDataSet : QueryDataSetBase
    {
        private readonly List<string> changed = new List<string>();
        private bool inserting;

        protected override void Load()
        {
            using (SQLiteCommand command = Connection.NewCommand(SqlText))
            using (SQLiteDataReader reader = command.ExecuteReader())
                Fill(reader.Read, reader.FieldCount, reader.GetName, reader.GetValue);
        }

        public void Insert()
        {
            Rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            Position = Rows.Count - 1;
            inserting = true;
            changed.Clear();
        }

        public void SetField(string name, object value)
        {
            Current[name] = value ?? DBNull.Value;
            if (!changed.Contains(name, StringComparer.OrdinalIgnoreCase)) changed.Add(name);
        }

        public void Post()
        {
            if (!inserting && changed.Count == 0) return;
            string table = Regex.Match(SqlText, @"\bFROM\s+\[?(\w+)\]?", RegexOptions.IgnoreCase).Groups[1].Value;
            object[] values = changed.Select(name => Current[name]).ToArray();
            if (inserting)
            {
                Connection.Execute(changed.Count == 0 ? "INSERT INTO [" + table + "] DEFAULT VALUES"
                    : "INSERT INTO [" + table + "] ([" + string.Join("], [", changed) + "]) VALUES ("
                      + string.Join(", ", changed.Select((name, i) => "@p" + i)) + ")", values);
                Current["Id"] = Connection.DBConnection.LastInsertRowId;
            }
            else
                Connection.Execute("UPDATE [" + table + "] SET " + string.Join(", ", changed.Select((name, i) => "[" + name + "]=@p" + i))
                    + " WHERE [Id]=@p" + values.Length, values.Concat(new[] { Current["Id"] }).ToArray());
            inserting = false;
            changed.Clear();
        }

        public void Refresh()
        {
            object id = null;
            if (!Eof) Current.TryGetValue("Id", out id);
            Open();
            int found = Rows.FindIndex(row => id != null && row.ContainsKey("Id") && row["Id"].Equals(id));
            if (found >= 0) Position = found;
            inserting = false;
            changed.Clear();
        }
    }
}
