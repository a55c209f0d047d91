// Stand-in for the maker's DataBaseLib library (not available here): what the source's and the
// destination's QueryDataSet share. Open runs the query of Sql and holds its rows in memory, the
// first row current.
using System;
using System.Collections.Generic;

namespace DataBaseLib
{
    public abstract class QueryDataSetBase : IDisposable
    {
        protected readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        protected int Position;

        public CommonLib.StringsList Sql { get; } = new CommonLib.StringsList();

        public bool Eof
        {
            get { return Position >= Rows.Count; }
        }

        protected string SqlText
        {
            get { return string.Join("\n", Sql.Lines); }
        }

        protected Dictionary<string, object> Current
        {
            get { return Rows[Position]; }
        }

        /// <summary>Runs SqlText and hands its reader's members to Fill.</summary>
        protected abstract void Load();

        protected void Fill(Func<bool> read, int fieldCount, Func<int, string> getName, Func<int, object> getValue)
        {
            while (read())
            {
                Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < fieldCount; i++) row[getName(i)] = getValue(i);
                Rows.Add(row);
            }
        }

        public void Open()
        {
            Rows.Clear();
            Load();
            Position = 0;
        }

        public int RecordCount()
        {
            return Rows.Count;
        }

        public bool IsEmpty()
        {
            return Rows.Count == 0;
        }

        public void Next()
        {
            if (!Eof) Position++;
        }

        /// <summary>The current row's value of the field; DBNull.Value for NULL.</summary>
        public object GetField(string name)
        {
            object value;
            if (!Current.TryGetValue(name, out value)) throw new ArgumentException("Unknown field: " + name);
            return value;
        }

        public void Close()
        {
            Rows.Clear();
            Position = 0;
        }

        public void Dispose()
        {
            Close();
            Sql.Dispose();
        }
    }
}
