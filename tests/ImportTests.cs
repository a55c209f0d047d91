/*
 * Seeds a source database with two profiles and their categories, budget, accounts, operations,
 * standing orders and schedule. It then runs the import from MainForm and reads the destination
 * back. The tests cover the full import started by Btn_Start, the two confirmations that empty the
 * destination first, an import button clicked while an import is running, and the manual buttons
 * that import one profile into a chosen file Id. Most new Ids are read back rather than assumed,
 * and references such as Id_File, Id_Item and Id_Bank are compared with them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImportAccess.Tests
{
    public class ImportTests
    {
        /// <summary>Two profiles, each with items, a budget, an account with operations, an order and a schedule.</summary>
        private static void Seed(Folders folders)
        {
            folders.Insert("PROFILES", "Id, LoginName, LoginPassword, Functions", 10, "Alice", "", "Owner", 20, "Bob", "", "Partner");
            // Category 101 is at Level 1 after the level-0 category 100, so after the import
            // Restaurant must hang under Food; the source Pos values 5, 7, 1 and 1 are not kept.
            folders.Insert("BANKCATEGORY", "Id, Id_File, CategoryType, Level, Pos, Title",
                100, 10, 1, 0, 5, "Food", 101, 10, 1, 1, 7, "Restaurant", 102, 10, 2, 0, 1, "Salary", 200, 20, 1, 0, 1, "Rent");
            // Budget for Salary (category 102, no subcategory as -1), 100 in each of the twelve
            // months; the destination keeps a single row with 12 × 100 = 1200.
            folders.Insert("BANKBUDGET", "Id_Category, Id_SubCategory, Year, January, February, March, April, May, June, July, August, September, October, November, December",
                102, -1, 2009, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100);
            // Account 8 has an empty Misc01 and a null image; Folders.Parameters turns null into
            // DBNull.
            folders.Insert("BANKACCOUNT", "Id, Id_File, Title, BankName, Pos, Misc01, ImgMini1",
                7, 10, "Main", "Bank A", 1, "m1", new byte[] { 1, 2, 3 }, 8, 20, "Joint", "Bank B", 1, "", null);
            // The picture is named after source account 7 and must move to BankAccount{newId}.jpg.
            File.WriteAllText(Path.Combine(folders.Source, "Images", "BankAccount7.jpg"), "picture");
            DateTime first = new DateTime(2009, 5, 1), second = new DateTime(2009, 5, 2);
            // Lunch (source Id 1) is dated May 2 and Pay (Id 2) May 1; the expected destination
            // order Pay, Lunch, May rent follows the dates, not the source Ids.
            folders.Insert("BANKOPERATION", "Id, Id_File, Id_Bank, Id_Category, Id_SubCategory, Title, OperationDate, OperationType, Amount, Checked",
                1, 10, 7, 100, 101, "Lunch", second, 1, 12.5m, true, 2, 10, 7, 102, -1, "Pay", first, 2, 1000m, false, 3, 20, 8, 200, -1, "May rent", second, 1, 500m, false);
            // Frequency and Day are given as strings; Day becomes the integer TermDay, 28 and 5.
            folders.Insert("BANKAUTOMATIC", "Id, Id_File, Id_Bank, Id_Category, Id_SubCategory, OperationType, Title, Amount, Frequency, Day",
                50, 10, 7, 102, -1, 2, "Pay", 1000m, "1", "28", 60, 20, 8, 200, -1, 1, "Rent", 500m, "1", "5");
            folders.Insert("BANKSCHEDULE", "Id, Id_File, Id_Bank, Id_Category, Id_SubCategory, Title, Amount, OperationType, Executed, Automatic",
                70, 10, 7, 100, -1, "Holidays", 800m, 1, false, true);
            // The single COMBOITEMS row is what the manual Btn_Custom step reads in
            // TheManualStepsImportOneFile.
            folders.Insert("COMBOITEMS", "Id_File, BankAccount_Misc01, BankAccount_Misc02, BankOperationType", 0, "Title", "Ref", "Type");
        }

        [Fact]
        public void StartImportsEveryProfileWithItsData()
        {
            using (var folders = new Folders())
            {
                Seed(folders);
                // Drive.Import answers No to emptying the destination, and the seeded destination
                // starts with no rows.
                using (var form = Drive.Form(folders))
                    Drive.Import(form);

                var files = folders.Rows("SELECT Id, Title, Comment FROM USERFILE ORDER BY Id");
                // Each profile's LoginName becomes the Title of its USERFILE row.
                Assert.Equal(new[] { "Alice", "Bob" }, files.Select(f => f["Title"]));
                // SQLite integers come back as long, hence the casts and the L suffixes in the
                // expected values.
                long alice = (long)files[0]["Id"], bob = (long)files[1]["Id"];

                var items = folders.Rows("SELECT * FROM BANKITEM ORDER BY Id");
                Assert.Equal(new object[] { "Food", "Restaurant", "Salary", "Rent" }, items.Select(i => i["Title"]));
                // Only Restaurant gets a parent, the new Id of Food; the other items have -1.
                Assert.Equal(new object[] { -1L, items[0]["Id"], -1L, -1L }, items.Select(i => i["Id_Item"]));
                // The top-level items get Pos 0, and Restaurant, the first child of Food, gets 1.
                Assert.Equal(new object[] { 0L, 1L, 0L, 0L }, items.Select(i => i["Pos"]));
                Assert.Equal(new object[] { alice, alice, alice, bob }, items.Select(i => i["Id_File"]));

                var budget = folders.Rows("SELECT * FROM BANKITEMBUDGET").Single();
                Assert.Equal(items[2]["Id"], budget["Id_Item"]);
                // Tracing the budget: the twelve monthly 100s add up to 1200 on the Salary item,
                // items[2].
                Assert.Equal(1200m, budget["BudgetValue"]);

                var accounts = folders.Rows("SELECT * FROM BANKACCOUNT ORDER BY Id");
                Assert.Equal(new object[] { alice, bob }, accounts.Select(a => a["Id_File"]));
                Assert.Equal(new object[] { "Main", "Joint" }, accounts.Select(a => a["BankTitle"]));
                Assert.Equal("m1", accounts[0]["Misc01"]);
                // The source thumbnail column ImgMini1 becomes Img, and its bytes are kept.
                Assert.Equal(new byte[] { 1, 2, 3 }, accounts[0]["Img"]);
                Assert.Equal("picture", File.ReadAllText(Path.Combine(folders.Destination, "Images", "BankAccount" + accounts[0]["Id"] + ".jpg")));

                // Operations in date order, on the new accounts, with their items.
                var operations = folders.Rows("SELECT * FROM BANKOPERATION ORDER BY Id");
                Assert.Equal(new object[] { "Pay", "Lunch", "May rent" }, operations.Select(o => o["OperationTitle"]));
                Assert.Equal(new object[] { accounts[0]["Id"], accounts[0]["Id"], accounts[1]["Id"] }, operations.Select(o => o["Id_Bank"]));
                Assert.Equal(12.5m, operations[1]["OperationAmount"]);
                // operations[1] is Lunch after the date sort; its amount and its Checked flag pass
                // through unchanged.
                Assert.Equal(true, operations[1]["Checked"]);
                var operationItems = folders.Rows("SELECT Id_Operation, Id_Item FROM BANKOPERATIONITEM ORDER BY Id");
                Assert.Equal(new object[] { operations[0]["Id"], operations[1]["Id"], operations[2]["Id"] }, operationItems.Select(o => o["Id_Operation"]));
                // A subcategory other than -1 decides the item: Lunch (100/101) goes to
                // Restaurant, while Pay (102/-1) and May rent (200/-1) go to their categories
                // Salary and Rent.
                Assert.Equal(new object[] { items[2]["Id"], items[1]["Id"], items[3]["Id"] }, operationItems.Select(o => o["Id_Item"]));

                var orders = folders.Rows("SELECT * FROM BANKORDER ORDER BY Id");
                Assert.Equal(new object[] { accounts[0]["Id"], accounts[1]["Id"] }, orders.Select(o => o["Id_Bank"]));
                Assert.Equal(new object[] { items[2]["Id"], items[3]["Id"] }, orders.Select(o => o["Id_Item"]));
                // The orders land on the new accounts and items, and their Day strings "28" and
                // "5" come back as integers.
                Assert.Equal(new object[] { 28L, 5L }, orders.Select(o => o["TermDay"]));

                var schedule = folders.Rows("SELECT * FROM BANKSCHEDULE").Single();
                Assert.Equal(accounts[0]["Id"], schedule["Id_Bank"]);
                // The schedule has subcategory -1, so it takes its category Food, items[0].
                Assert.Equal(items[0]["Id"], schedule["Id_Item"]);
                Assert.Equal("Holidays", schedule["OperationTitle"]);
            }
        }
    
        [Fact]
        public void EmptyingTheDestinationFirstNeedsBothYes()
        {
            using (var folders = new Folders())
            {
                Seed(folders);
                // A row already in the destination shows whether the import emptied the tables or
                // added to them.
                folders.InDestination("INSERT INTO USERFILE (Title) VALUES (@p0)", "Old");
                string images = Path.Combine(folders.Destination, "Images"), files = Path.Combine(folders.Destination, "Files");
                // Doc1.jpg and file1.f follow the names the import uses for documents; keep.png
                // and keep.txt do not.
                foreach (string path in new[] { Path.Combine(images, "Doc1.jpg"), Path.Combine(images, "keep.png"), Path.Combine(files, "file1.f"), Path.Combine(files, "keep.txt") })
                    File.WriteAllText(path, "old");
                using (var form = Drive.Form(folders))
                {
                    // Yes, then No to the confirmation: the import goes on top of the old data.
                    var captions = Drive.Answering(() => Drive.Click(form, "Btn_Start_Click", "Btn_Start"), DialogResult.Yes, DialogResult.No);
                    // The second caption differs from the first only in case; it is the
                    // confirmation.
                    Assert.Equal(new[] { "IMPORTANT !!", "Important !!", "Information" }, captions);
                    // Old is kept and both profiles follow it.
                    Assert.Equal(new object[] { "Old", "Alice", "Bob" }, folders.Rows("SELECT Title FROM USERFILE ORDER BY Id").Select(r => r["Title"]));

                    // Yes to both dialogs empties the destination, including the first run's rows,
                    // before importing again.
                    captions = Drive.Answering(() => Drive.Click(form, "Btn_Start_Click", "Btn_Start"), DialogResult.Yes, DialogResult.Yes);
                    Assert.Equal(new[] { "IMPORTANT !!", "Important !!", "Information" }, captions);
                }
                Assert.Equal(new object[] { "Alice", "Bob" }, folders.Rows("SELECT Title FROM USERFILE ORDER BY Id").Select(r => r["Title"]));
                // These counts match a single import of Seed, so nothing from the first run is
                // left.
                Assert.Equal(2, folders.Count("BANKACCOUNT"));
                Assert.Equal(3, folders.Count("BANKOPERATION"));
                Assert.Equal(4, folders.Count("BANKITEM"));
                // Doc1.jpg is gone and keep.png stays; account 7's picture now lands as
                // BankAccount1.jpg, so the emptied table gives its first account Id 1. The ordinal
                // sort puts 'B' before 'k'.
                Assert.Equal(new[] { "BankAccount1.jpg", "keep.png" }, Directory.GetFiles(images).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                // file1.f is deleted, and keep.txt, which does not match the document names, is
                // kept.
                Assert.Equal(new[] { "keep.txt" }, Directory.GetFiles(files).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void AnotherImportButtonClickedDuringTheImportLeavesItRunning()
        {
            using (var folders = new Folders())
            {
                Seed(folders);
                using (var form = Drive.Form(folders))
                {
                    // The click reaches the form's window through the import's own DoEvents, once the first profile is counted.
                    Assert.NotEqual(IntPtr.Zero, form.Handle);
                    var counter = Drive.Field<Label>(form, "Lab_Completed_UserFile");
                    EventHandler click = null;
                    click = (sender, e) =>
                    {
                        // The handler removes itself, so only the first counter change queues a
                        // click.
                        counter.TextChanged -= click;
                        // BeginInvoke posts the click instead of running it inside TextChanged, so
                        // it runs only when the import pumps messages.
                        form.BeginInvoke((Action)(() => Drive.Click(form, "Btn_BankAccount_Click", "Btn_BankAccount")));
                    };
                    counter.TextChanged += click;
                    Drive.Import(form);
                }
                // The counts equal one import of Seed, so the second button did not import
                // accounts or operations again.
                Assert.Equal(2, folders.Count("BANKACCOUNT"));
                Assert.Equal(3, folders.Count("BANKOPERATION"));
            }
        }

        [Fact]
        public void TheManualStepsImportOneFile()
        {
            using (var folders = new Folders())
            {
                Seed(folders);
                using (var form = Drive.Form(folders))
                {
                    // Source profile 10 (Alice) goes into destination file Id 3, which has no
                    // USERFILE row.
                    Drive.Field<NumericUpDown>(form, "Ed_Access_FileId").Value = 10;
                    Drive.Field<NumericUpDown>(form, "Ed_Sqlite_FileId").Value = 3;
                    Drive.Click(form, "Btn_All_Click", "Btn_All");
                    // Naming the combo items again updates their one row.
                    Drive.Click(form, "Btn_Custom_Click", "Btn_Custom");
                }
                var combo = folders.Rows("SELECT * FROM COMBOITEMS").Single();
                // The combo row is stored with Id_File -1; BankOperationTitle gets "Title", the
                // value seeded as BankAccount_Misc01.
                Assert.Equal(-1L, combo["Id_File"]);
                Assert.Equal("Title", combo["BankOperationTitle"]);
                // The manual steps write straight under Id 3 and create no USERFILE row.
                Assert.Equal(0, folders.Count("USERFILE"));
                // Alice's three categories become items of file 3; Bob's Rent does not.
                Assert.Equal(3, folders.Count("BANKITEM", "Id_File=3"));
                Assert.Equal("Main", folders.Rows("SELECT BankTitle FROM BANKACCOUNT WHERE Id_File=3").Single()["BankTitle"]);
                // Of Seed's operations, only Alice's two, with one item row each, are imported.
                Assert.Equal(2, folders.Count("BANKOPERATION", "Id_File=3"));
                Assert.Equal(2, folders.Count("BANKOPERATIONITEM", "Id_File=3"));
                // Only Alice's standing order, Pay, is imported.
                Assert.Equal("Pay", folders.Rows("SELECT Title FROM BANKORDER WHERE Id_File=3").Single()["Title"]);
                // No schedule is imported by the clicks made here.
                Assert.Equal(0, folders.Count("BANKSCHEDULE"));
            }
        }
    }
}
