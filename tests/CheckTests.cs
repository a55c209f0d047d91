/*
 * Checks how MainForm verifies the source Access database and the destination SQLite database, and
 * how it counts the source rows. Both folders are built with Folders, and the form's private
 * labels and Start button are read through Drive. Each test starts from a form that Drive.Form has
 * already checked and analysed. It then changes a database directly and calls TestDataBase or
 * DataBaseAnalysis again to read the form's new verdict.
 */
using System.Windows.Forms;
using Xunit;

namespace ImportAccess.Tests
{
    public class CheckTests
    {
        private static string Source(MainForm form) => Drive.Field<Label>(form, "Lab_SourceCheck").Text;
        private static string Destination(MainForm form) => Drive.Field<Label>(form, "Lab_DestinationCheck").Text;
        /// <summary>
        /// TestDataBase is invoked through reflection and its boxed result is unboxed to bool; the
        /// tests below read both check labels right after this call to see the reasons it gave.
        /// </summary>
        private static bool Ready(MainForm form) => (bool)Drive.Call(form, "TestDataBase");

        [Fact]
        public void ReadyFoldersEnableTheStart()
        {
            using (var folders = new Folders())
            using (var form = Drive.Form(folders))
            {
                // Both folders come straight from the schema files, so both checks pass and Start
                // is enabled.
                Assert.StartsWith("Base de données vérifiée", Source(form));
                Assert.StartsWith("Base de données vérifiée", Destination(form));
                Assert.True(Drive.Field<Button>(form, "Btn_Start").Enabled);
            }
        }

        [Fact]
        public void WrongVersionAndMissingTablesAreRefused()
        {
            using (var folders = new Folders())
            using (var form = Drive.Form(folders))
            {
                // The version value stored under USERID -99 is set to 2.40: the source label then
                // names the version it found, the destination is still accepted, and Start turns
                // off because only one side passes.
                folders.InSource("UPDATE OBJECT_VAL_STR SET Value=@p0 WHERE USERID=-99", "2.40");
                Assert.False(Ready(form));
                Assert.Contains("MaxiCompte V2.40.", Source(form));
                Assert.StartsWith("Base de données vérifiée", Destination(form));
                Assert.False(Drive.Field<Button>(form, "Btn_Start").Enabled);

                // Once the table holding the version is gone, the source is no longer recognised
                // as a 2.50 database at all.
                folders.InSource("DROP TABLE OBJECT_VAL_STR");
                Assert.False(Ready(form));
                Assert.Contains("ne correspond pas à une base de données de MaxiCompte 2.50", Source(form));

                // Dropping a required destination table refuses that side too, naming version 3.
                folders.InDestination("DROP TABLE BANKOPERATION");
                Assert.False(Ready(form));
                Assert.Contains("ne correspond pas à une base de données de MaxiCompte 3", Destination(form));
            }
        }

        [Fact]
        public void AnalysisCountsTheSourceRows()
        {
            using (var folders = new Folders())
            {
                folders.Insert("PROFILES", "Id, LoginName", 1, "a", 2, "b");
                folders.Insert("BANKACCOUNT", "Id, Id_File", 1, 1, 2, 1, 3, 2);
                // Insert fills rows column by column, giving (Id_File, Id_Bank) = (1,1), (1,2),
                // (0,1), (1,0); the expected count below is 2, so the rows with a 0 in either
                // column are left out.
                folders.Insert("BANKOPERATION", "Id_File, Id_Bank", 1, 1, 1, 2, 0, 1, 1, 0);
                // CategoryType 1 appears three times and 2 once, which gives Expense 3 and Receipt
                // 1 below.
                folders.Insert("BANKCATEGORY", "Id_File, CategoryType", 1, 1, 1, 1, 1, 1, 1, 2);
                // OperationType 1 once and 2 four times gives BankDebitOrder 1 and BankCreditOrder
                // 4.
                folders.Insert("BANKAUTOMATIC", "Id_File, OperationType", 1, 1, 1, 2, 1, 2, 1, 2, 1, 2);
                folders.Insert("BANKSCHEDULE", "Id_File", 1, 1, 1, 1, 1, 1);
                using (var form = Drive.Form(folders))
                {
                    string Count(string name) => Drive.Field<Label>(form, "Lab_Count_" + name).Text;
                    Assert.Equal("2", Count("UserFile"));
                    Assert.Equal("3", Count("BankAccount"));
                    Assert.Equal("2", Count("BankOperation"));
                    Assert.Equal("3", Count("Expense"));
                    Assert.Equal("1", Count("Receipt"));
                    Assert.Equal("1", Count("BankDebitOrder"));
                    Assert.Equal("4", Count("BankCreditOrder"));
                    Assert.Equal("6", Count("BankSchedule"));

                    // A source that fails its check leaves the counts at "-".
                    folders.InSource("DROP TABLE BANKACCOUNT");
                    // The check has to run again first so that the form sees the source as
                    // refused; DataBaseAnalysis then leaves the counts at "-".
                    Drive.Call(form, "TestDataBase");
                    Drive.Call(form, "DataBaseAnalysis");
                    Assert.Equal("-", Count("UserFile"));
                }
            }
        }
    }
}
