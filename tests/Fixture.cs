using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ImportAccess;
using Xunit;

// The form's data layer keeps static connections, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImportAccess.Tests
{
    /// <summary>
    /// A source folder (Access/bank.mdb made from stubs/access-2.50.sql, Images/, Files/) and a
    /// destination folder (SQLite/maxicompte.db made from stubs/sqlite-3.sql, Images/, Files/).
    /// </summary>
    public sealed class Folders : IDisposable
    {
        private static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string root = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));

        public string Source => Path.Combine(root, "source");
        public string Destination => Path.Combine(root, "destination");
        public string SourceDb => Path.Combine(Source, "Access", "bank.mdb");
        public string DestinationDb => Path.Combine(Destination, "SQLite", "maxicompte.db");

        public Folders()
        {
            foreach (string dir in new[] { "Access", "Images", "Files" }) Directory.CreateDirectory(Path.Combine(Source, dir));
            foreach (string dir in new[] { "SQLite", "Images", "Files" }) Directory.CreateDirectory(Path.Combine(Destination, dir));
            Execute(SourceDb, File.ReadAllText(Path.Combine(Here, "access-2.50.sql")));
            Execute(DestinationDb, File.ReadAllText(Path.Combine(Here, "sqlite-3.sql")));
        }

        /// <summary>Runs SQL on the source database, the values as parameters @p0, @p1...</summary>
        public void InSource(string sql, params object[] values) => Execute(SourceDb, sql, values);

        public void InDestination(string sql, params object[] values) => Execute(DestinationDb, sql, values);

        /// <summary>Inserts rows into a source table: the values, as parameters, fill the columns row after row.</summary>
        public void Insert(string table, string columns, params object[] values)
        {
            int count = columns.Split(',').Length;
            string placeholders = string.Join(", ", Enumerable.Range(0, count).Select(i => "@p" + i));
            for (int row = 0; row < values.Length; row += count)
                InSource("INSERT INTO " + table + " (" + columns + ") VALUES (" + placeholders + ")", values.Skip(row).Take(count).ToArray());
        }

        /// <summary>The destination's rows for the query, each a map of column to value.</summary>
        public List<Dictionary<string, object>> Rows(string sql, params object[] values)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var connection = Open(DestinationDb))
            using (var command = Parameters(new SQLiteCommand(sql, connection), values))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue));
            return rows;
        }

        public long Count(string table, string where = "1=1") => Convert.ToInt64(Rows("SELECT COUNT(*) AS N FROM " + table + " WHERE " + where)[0]["N"]);

        /// <summary>Writes Files/File{id}.f: a cabinet, made by gcab, holding File.Tmp with the content.</summary>
        public void SourceDocument(int id, string content)
        {
            string work = Path.Combine(root, "cab");
            Directory.CreateDirectory(work);
            File.WriteAllText(Path.Combine(work, "File.Tmp"), content);
            var gcab = Process.Start(new ProcessStartInfo("gcab", "-c -n \"" + Path.Combine(Source, "Files", "File" + id + ".f") + "\" File.Tmp")
            { WorkingDirectory = work, UseShellExecute = false });
            gcab.WaitForExit();
            Assert.Equal(0, gcab.ExitCode);
        }

        private static SQLiteConnection Open(string path)
        {
            var connection = new SQLiteConnection("Data Source=" + path + ";DateTimeFormat=ISO8601");
            connection.Open();
            return connection;
        }

        private static void Execute(string path, string sql, params object[] values)
        {
            using (var connection = Open(path))
            using (var command = Parameters(new SQLiteCommand(sql, connection), values))
                command.ExecuteNonQuery();
        }

        private static SQLiteCommand Parameters(SQLiteCommand command, object[] values)
        {
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }

    /// <summary>Drives MainForm as the program does: its own fields, methods and handlers.</summary>
    public static class Drive
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        public static T Field<T>(MainForm form, string name) => (T)typeof(MainForm).GetField(name, Private).GetValue(form);

        public static object Call(MainForm form, string method, params object[] args) => typeof(MainForm).GetMethod(method, Private).Invoke(form, args);

        /// <summary>A form whose two path boxes name the folders, checked and analysed as after choosing them.</summary>
        public static MainForm Form(Folders folders)
        {
            var form = new MainForm();
            Field<TextBox>(form, "Ed_SourcePath").Text = folders.Source;
            Field<TextBox>(form, "Ed_DestinationPath").Text = folders.Destination;
            Call(form, "RefreshControls");
            Call(form, "TestDataBase");
            Call(form, "DataBaseAnalysis");
            return form;
        }

        /// <summary>Clicks a handler with its own button as sender.</summary>
        public static void Click(MainForm form, string handler, string button) =>
            Call(form, handler, Field<Button>(form, button), EventArgs.Empty);

        /// <summary>Btn_Start_Click, answering No to emptying the destination; it must end without an error box.</summary>
        public static void Import(MainForm form)
        {
            var captions = Answering(() => Click(form, "Btn_Start_Click", "Btn_Start"), DialogResult.No);
            Assert.Equal(new[] { "IMPORTANT !!", "Information" }, captions);
        }

        /// <summary>
        /// Runs the action while a timer answers each modal dialog in turn with the next answer (OK
        /// once they run out); gives the captions of the dialogs answered.
        /// </summary>
        public static List<string> Answering(Action action, params DialogResult[] answers)
        {
            var captions = new List<string>();
            var queue = new Queue<DialogResult>(answers);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                        if (dialog.Modal && dialog.Visible)
                        {
                            captions.Add(dialog.Text);
                            dialog.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                        }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }
}
