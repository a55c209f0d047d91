// Stand-in for the maker's DataBaseLib library (not available here): the source database,
// reached through System.Data.OleDb. SQL that callers pass is run as given.
using System;
using System.Data;
using System.Data.OleDb;

namespace DataBaseLib.OLEDB
{
    public static class Connection
    {
        private static string connectionString = "";

        /// <summary>The open connection, between DBOpen and DBClose.</summary>
        public static OleDbConnection DBConnection { get; private set; }

        public static void SetDBString(string value)
        {
            connectionString = value;
        }

        public static void DBOpen()
        {
            DBClose();
            DBConnection = new OleDbConnection();
            DBConnection.ConnectionString = connectionString;
            DBConnection.Open();
        }

        public static void DBClose()
        {
            if (DBConnection == null) return;
            DBConnection.Dispose();
            DBConnection = null;
        }
    }

    public static class Command
    {
        /// <summary>The first value of "SELECT fields FROM from [WHERE where] [ORDER BY order]"; null when no row.</summary>
        public static object ExeScalar(string fields, string from, string where, string order)
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = Connection.DBConnection;
            command.CommandText = "SELECT " + fields + " FROM " + from
                + (where != "" ? " WHERE " + where : "") + (order != "" ? " ORDER BY " + order : "");
            using (command) return command.ExecuteScalar();
        }

        /// <summary>The first Id of the table's rows that match, or -1 when none does.</summary>
        public static int GetId(string table, string where)
        {
            object value = ExeScalar("[" + table + "].[Id]", "[" + table + "]", where, "");
            return value == null || value == DBNull.Value ? -1 : Convert.ToInt32(value);
        }

        public static int RowsCount(string table, string where)
        {
            return Convert.ToInt32(ExeScalar("COUNT(*)", "[" + table + "]", where, ""));
        }
    }

    public static class Tools
    {
        public static bool TableExistInDataBase(string table)
        {
            foreach (DataRow row in Connection.DBConnection.GetSchema("Tables").Rows)
                if (string.Equals(row["TABLE_NAME"].ToString(), table, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }
    }

    public class QueryDataSet : QueryDataSetBase
    {
        protected override void Load()
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = Connection.DBConnection;
            command.CommandText = SqlText;
            using (command)
            using (OleDbDataReader reader = command.ExecuteReader())
                Fill(reader.Read, reader.FieldCount, reader.GetName, reader.GetValue);
        }
    }
}
