/*
 * Copies one accounting file's data from an Access database, read through OLE DB, into a SQLite
 * database, table by table, while keeping the form responsive and its progress bars and counters
 * current. Each import method opens a source query and a destination dataset, walks the source
 * rows, fills a matching destination row, and then closes and disposes both. Source ids are
 * translated to the new destination ids through the shared BankIdList and ItemIdList maps, so
 * accounts must be imported before orders and schedules. Bank operations keep the source automatic
 * id in Id_Order until Import_BankOrder rewrites it. Button handlers check Importing_, open the
 * connections, run an import and close the connections in a finally block.
 */
#region Référence
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SQLite;
using CommonLib;
using CommonForm;
using CompressLib;
using DataBaseLib;
using DataBaseLib.DB;
using Microsoft.Deployment.Compression.Cab;
#endregion

namespace ImportAccess
{
   public partial class MainForm : Form
   {
      #region Procedure/fonctions privés
      /// <summary>
      /// Imports the operations of one bank account; Import_BankAccount calls it once per account
      /// with both the Access and SQLite account ids. Unlike the other imports, each row is created
      /// with AddNewEmptyRecord and then edited through a dataset pointed at that new Id, so NewId
      /// is known before any field is written and can be used to link the category row.
      /// </summary>
      private void Import_BankOperation(int AccessIdFile, int SqliteIdFile, int AccessIdBank, int SqliteIdBank)
      {
         OleDbCommand AccessCommand = new OleDbCommand();
         AccessCommand.Connection = DataBaseLib.OLEDB.Connection.DBConnection;
         // Rows are read in date order, so the destination operations are created, and receive
         // their Ids, in that same order.
         AccessCommand.CommandText = "SELECT * FROM [BANKOPERATION] WHERE [BANKOPERATION].[Id_Bank]=" + AccessIdBank.ToString() + " ORDER BY [BANKOPERATION].[OperationDate]";

         OleDbDataReader AccessBankOperation = AccessCommand.ExecuteReader();

         DataBaseLib.DB.QueryDataSet SqliteQueryBankOperation = new DataBaseLib.DB.QueryDataSet();
         // This first query only gives the dataset its columns; the loop replaces Lines[0] with a
         // select on each new Id before any field is set.
         SqliteQueryBankOperation.Sql.Lines.Add("SELECT * FROM [BANKOPERATION] WHERE [BANKOPERATION].[Id_Bank]=-1");
         SqliteQueryBankOperation.Open();

         DataBaseLib.DB.QueryDataSet SqliteQueryOperationItem = new DataBaseLib.DB.QueryDataSet();
         // The SQL is split over three lines so that index 2, the WHERE clause, can be replaced
         // for each operation further down while the column list and FROM line stay as they are.
         SqliteQueryOperationItem.Sql.Lines.Add("SELECT Id, Id_File, Id_Item, Id_Operation, Add_Date, Mod_Date, Amount");
         SqliteQueryOperationItem.Sql.Lines.Add("FROM BANKOPERATIONITEM");
         SqliteQueryOperationItem.Sql.Lines.Add("WHERE [Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryOperationItem.Open();

         // When the account has no operations, both the loop and the counting query are skipped
         // and only the closing progress bar steps run.
         if (AccessBankOperation.HasRows)
         {
            ProgressBar_BankOperation.Value = 0;
            // The count uses the same Id_Bank filter as the reader, so one Value++ per row read
            // ends exactly at Maximum.
            ProgressBar_BankOperation.Maximum = DataBaseLib.OLEDB.Command.RowsCount("BANKOPERATION", "[BANKOPERATION].[Id_Bank]=" + AccessIdBank.ToString());

            while (AccessBankOperation.Read())
            {
               // DoEvents lets the form repaint and process input while the loop runs. The
               // handlers return at once while an import holds the connections (Importing_).
               ProgressBar_BankOperation.Value++;
               Application.DoEvents();

               // Création d'un nouvel enregistrement
               int NewId = DataBaseLib.DB.Tools.AddNewEmptyRecord("BANKOPERATION");

               // Sélection du nouvel enregistrement
               SqliteQueryBankOperation.Sql.Lines[0] = "SELECT * FROM [BANKOPERATION] WHERE [BANKOPERATION].[Id]=" + NewId.ToString();
               // Refresh runs the replaced SQL, so the following SetField calls write to the row
               // just created and not to the previous one.
               SqliteQueryBankOperation.Refresh();

               SqliteQueryBankOperation.SetField("Id_File", SqliteIdFile);
               SqliteQueryBankOperation.SetField("Id_Bank", SqliteIdBank);
               SqliteQueryBankOperation.SetField("Add_Date", DateTime.Now);
               SqliteQueryBankOperation.SetField("Mod_Date", DateTime.Now);
               // Id_Order keeps the Access automatic id for now; Import_BankOrder later replaces
               // it with the new order Id, or with -1 where it is -99.
               SqliteQueryBankOperation.SetField("Id_Order", AccessBankOperation["Id_Automatic"]);
               // Balance starts false and is switched to true below only for a source Id_Automatic
               // of -99, still before the single Post.
               SqliteQueryBankOperation.SetField("Balance", false);
               SqliteQueryBankOperation.SetField("OperationTitle", AccessBankOperation["Title"]);
               SqliteQueryBankOperation.SetField("OperationDate", AccessBankOperation["OperationDate"]);
               SqliteQueryBankOperation.SetField("OperationType", AccessBankOperation["OperationType"]);
               SqliteQueryBankOperation.SetField("OperationRef", AccessBankOperation["Reference"]);
               // A null Amount leaves OperationAmount as AddNewEmptyRecord created it; a present
               // value is converted with Convert.ToDecimal.
               if (AccessBankOperation["Amount"] != DBNull.Value) SqliteQueryBankOperation.SetField("OperationAmount", Convert.ToDecimal(AccessBankOperation["Amount"]));
               SqliteQueryBankOperation.SetField("Checked", AccessBankOperation["Checked"]);
               SqliteQueryBankOperation.SetField("CheckedDate", AccessBankOperation["CheckedDate"]);

               // [+1]: on compte les opérations OK ...
               CompletedBankOperation++;
               RefreshCount();

               // On marque les traitements programmables
               if (AccessBankOperation["Id_Automatic"] != DBNull.Value)
               {
                  // Example: Id_Automatic -99 gives Balance true and Id_Order -99; Id_Automatic 5
                  // leaves Balance false and Id_Order 5; a null Id_Automatic skips this test.
                  if (Convert.ToInt32(AccessBankOperation["Id_Automatic"]) == -99) SqliteQueryBankOperation.SetField("Balance", true);
               }

               // One Post commits every field set since the Refresh, including the Balance change
               // above.
               SqliteQueryBankOperation.Post();


               // Import de l'association rubrique
               if (AccessBankOperation["Id_Category"] != DBNull.Value && AccessBankOperation["Id_SubCategory"] != DBNull.Value)
               {
                  // Item_Id stays -1 unless the category resolves. Example: Id_Category 4 with
                  // Id_SubCategory 7 looks up key "7"; with Id_SubCategory -1 it looks up "4";
                  // Id_Category -1 skips the lookup whatever the subcategory is.
                  int Item_Id = -1;
                  int Id_Category = Convert.ToInt32(AccessBankOperation["Id_Category"]);
                  int Id_SubCategory = Convert.ToInt32(AccessBankOperation["Id_SubCategory"]);

                  if (Id_Category != -1)
                  {
                     // Si rubrique secondaire sélectionnée, on prend celle-ci sinon on prend la rubrique principale
                     if (Id_SubCategory != -1) Id_Category = Id_SubCategory;

                     // ItemIdList maps source category ids to destination item ids; a value that
                     // is not numeric leaves Item_Id at -1, and then no link row is written.
                     string Val = ItemIdList.GetValue(Id_Category.ToString());
                     if (Strings.IsNumeric(Val)) Item_Id = Convert.ToInt32(Val);
                  }

                  if (Item_Id != -1)
                  {
                     // Sélection de l'enregistrement pour forcer le calcul de [Amount]
                     SqliteQueryOperationItem.Sql.Lines[2] = "WHERE[Id_Operation]=" + NewId.ToString();
                     // The WHERE line is replaced with this operation's Id and the query rerun
                     // before Insert adds the link row.
                     SqliteQueryOperationItem.Refresh();

                     SqliteQueryOperationItem.Insert();

                     SqliteQueryOperationItem.SetField("Id_File", SqliteIdFile);
                     SqliteQueryOperationItem.SetField("Id_Item", Item_Id);
                     SqliteQueryOperationItem.SetField("Id_Operation", NewId);
                     SqliteQueryOperationItem.SetField("Add_Date", DateTime.Now);
                     SqliteQueryOperationItem.SetField("Mod_Date", DateTime.Now);
                     // The link row ties item Item_Id to operation NewId within the destination
                     // file, with Amount written as 0.
                     SqliteQueryOperationItem.SetField("Amount", 0);

                     SqliteQueryOperationItem.Post();
                  }
               }
            }
         }

         // With no rows Maximum is 0; raising it to 1 lets the next line set Value to 1, so the
         // bar shows full rather than empty.
         if (ProgressBar_BankOperation.Maximum == 0) ProgressBar_BankOperation.Maximum = 1;
         ProgressBar_BankOperation.Value = ProgressBar_BankOperation.Maximum;

         // Reader Access
         AccessBankOperation.Close();
         // The reader is closed before its command is disposed; the shared OLE DB connection is
         // not closed here and stays open for the caller.
         AccessCommand.Dispose();
         // Dataset Sqlite
         SqliteQueryBankOperation.Close();
         SqliteQueryBankOperation.Dispose();
         // Dataset Sqlite
         SqliteQueryOperationItem.Close();
         SqliteQueryOperationItem.Dispose();
      }


      /// <summary>
      /// Imports every bank account of one file and, for each, its thumbnail, its background image
      /// and its operations, so this method drives both the account and operation progress bars. It
      /// also fills BankIdList, which Import_BankOrder and Import_BankSchedule read to translate
      /// account ids.
      /// </summary>
      private void Import_BankAccount(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessBankAccount = new DataBaseLib.OLEDB.QueryDataSet();
         AccessBankAccount.Sql.Lines.Add("SELECT * FROM [BANKACCOUNT] WHERE [BANKACCOUNT].[Id_File]=" + AccessIdFile.ToString());
         AccessBankAccount.Open();

         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryBankAccount = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryBankAccount.Sql.Lines.Add("SELECT * FROM [BANKACCOUNT] WHERE [BANKACCOUNT].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryBankAccount.Open();


         ProgressBar_BankAccount.Value = 0;
         // Maximum is the source record count; each loop pass adds one to Value.
         ProgressBar_BankAccount.Maximum = AccessBankAccount.RecordCount();
         // A do-while runs its body before testing Eof, so IsEmpty keeps the loop from reading
         // fields of an empty result.
         if (!AccessBankAccount.IsEmpty())
         {
            do
            {
               ProgressBar_BankAccount.Value++;
               Application.DoEvents();

               SqliteQueryBankAccount.Insert();

               SqliteQueryBankAccount.SetField("Id_File", SqliteIdFile);
               SqliteQueryBankAccount.SetField("Add_Date", DateTime.Now);
               SqliteQueryBankAccount.SetField("Mod_Date", DateTime.Now);
               // These defaults are not taken from the source: the estimated date is one month
               // from now and all four Enable flags are true.
               SqliteQueryBankAccount.SetField("EstimatedDate", DateTime.Now.AddMonths(1));
               SqliteQueryBankAccount.SetField("EnableToCheck", true);
               SqliteQueryBankAccount.SetField("EnableCreditOrder", true);
               SqliteQueryBankAccount.SetField("EnableDebitOrder", true);
               SqliteQueryBankAccount.SetField("EnableSchedule", true);
               SqliteQueryBankAccount.SetField("BankTitle", AccessBankAccount.GetField("Title").ToString());
               SqliteQueryBankAccount.SetField("BankName", AccessBankAccount.GetField("BankName").ToString());
               SqliteQueryBankAccount.SetField("BankAddress", AccessBankAccount.GetField("BankAddress").ToString());
               SqliteQueryBankAccount.SetField("BankCode", AccessBankAccount.GetField("BankCode").ToString());
               SqliteQueryBankAccount.SetField("BankDesk", AccessBankAccount.GetField("BankCounterNumber").ToString());
               SqliteQueryBankAccount.SetField("BankAccountNo", AccessBankAccount.GetField("BankAccountNumber").ToString());
               SqliteQueryBankAccount.SetField("BankRIB", AccessBankAccount.GetField("BankRibKey").ToString());
               SqliteQueryBankAccount.SetField("BankBIC", AccessBankAccount.GetField("BIC").ToString());
               // The source IBAN column is copied into BankIBANCountryCode.
               SqliteQueryBankAccount.SetField("BankIBANCountryCode", AccessBankAccount.GetField("IBAN").ToString());
               SqliteQueryBankAccount.SetField("HolderName", AccessBankAccount.GetField("HolderName").ToString());
               SqliteQueryBankAccount.SetField("HolderAddress", AccessBankAccount.GetField("HolderAddress").ToString());
               SqliteQueryBankAccount.SetField("OpenDate", AccessBankAccount.GetField("BeginDate"));
               SqliteQueryBankAccount.SetField("CloseDate", AccessBankAccount.GetField("EndDate"));
               SqliteQueryBankAccount.SetField("NextCheckNumber", AccessBankAccount.GetField("CheckNumber").ToString());
               SqliteQueryBankAccount.SetField("Comment", AccessBankAccount.GetField("Remark1").ToString());
               SqliteQueryBankAccount.SetField("Pos", AccessBankAccount.GetField("Pos"));
               // k.ToString("00") yields Misc01 to Misc10, so ten columns of the same names are
               // copied, each as text.
               for (int k=1; k<=10; k++) SqliteQueryBankAccount.SetField("Misc" + k.ToString("00"), AccessBankAccount.GetField("Misc" + k.ToString("00")).ToString());

               SqliteQueryBankAccount.Post();
               // Post then Refresh comes before the Id is read, so SqliteBankId is taken from the
               // dataset after the new row has been stored.
               SqliteQueryBankAccount.Refresh();

               // Both ids feed the image file names, the BankIdList entry "AccessId=SqliteId" (for
               // example "12=3") and the operation import below.
               int AccessBankId = Convert.ToInt32(AccessBankAccount.GetField("Id"));
               int SqliteBankId = Convert.ToInt32(SqliteQueryBankAccount.GetField("Id"));

               // Copie de l'image de la miniature de référence
               DataBaseLib.DB.Direct.SetField("BANKACCOUNT", "Img", SqliteBankId, AccessBankAccount.GetField("ImgMini1"));

               // Copie du fond d'image de compte, si fichier existant
               if (System.IO.File.Exists(Ed_SourcePath.Text + "\\Images\\BankAccount" + AccessBankId.ToString() + ".jpg") == true)
                  Files.Copy(Ed_SourcePath.Text + "\\Images\\BankAccount" + AccessBankId.ToString() + ".jpg", Ed_DestinationPath.Text + "\\Images\\BankAccount" + SqliteBankId.ToString() + ".jpg", true);

               // Mémoriser l'id du compte bancaire pour l'import de ses rubriques
               BankIdList.Lines.Add(AccessBankId.ToString() + "=" + SqliteBankId.ToString());

               // Import des opération bancaires
               Import_BankOperation(AccessIdFile, SqliteIdFile, AccessBankId, SqliteBankId);

               // [+1]: on compte les comptes bancaires OK ...
               CompletedBankAccount++;
               RefreshCount();

               // Next moves to the following source account; the loop ends once Eof is set.
               AccessBankAccount.Next();

            } while (!AccessBankAccount.Eof);
         }

         // Same closing step as for operations: an empty source still ends with a full bar.
         if (ProgressBar_BankAccount.Maximum == 0) ProgressBar_BankAccount.Maximum = 1;
         ProgressBar_BankAccount.Value = ProgressBar_BankAccount.Maximum;

         // Dataset Access
         AccessBankAccount.Close();
         AccessBankAccount.Dispose();
         // Dataset Sqlite
         SqliteQueryBankAccount.Close();
         SqliteQueryBankAccount.Dispose();
      }


      /// <summary>
      /// Imports the source BANKAUTOMATIC rows of one file as destination BANKORDER rows,
      /// translating account and category ids through BankIdList and ItemIdList. After each order
      /// is posted it rewrites Id_Order in BANKOPERATION, so the operations must already be
      /// imported by Import_BankAccount.
      /// </summary>
      private void Import_BankOrder(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessBankAutomatic = new DataBaseLib.OLEDB.QueryDataSet();
         AccessBankAutomatic.Sql.Lines.Add("SELECT * FROM [BANKAUTOMATIC] WHERE [BANKAUTOMATIC].[Id_File]=" + AccessIdFile.ToString());
         AccessBankAutomatic.Open();


         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryBankOrder = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryBankOrder.Sql.Lines.Add("SELECT * FROM [BANKORDER] WHERE [BANKORDER].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryBankOrder.Open();


         ProgressBar_BankOrder.Value = 0;
         ProgressBar_BankOrder.Maximum = AccessBankAutomatic.RecordCount();

         if (!AccessBankAutomatic.IsEmpty())
         {
            do
            {
               ProgressBar_BankOrder.Value++;
               Application.DoEvents();

               SqliteQueryBankOrder.Insert();
               // Id_Bank defaults to -1 and is replaced only when the source id is not null, not
               // -1, and found in BankIdList with a numeric value. Example: source Id_Bank 12 with
               // the entry "12=3" gives 3; with no entry it stays -1.
               SqliteQueryBankOrder.SetField("Id_Bank", -1);
               if (AccessBankAutomatic.GetField("Id_Bank") != DBNull.Value)
               {
                  int Bank_Id = -1;
                  int Id_Bank = Convert.ToInt32(AccessBankAutomatic.GetField("Id_Bank"));

                  if (Id_Bank != -1)
                  {
                     string Val = BankIdList.GetValue(Id_Bank.ToString());
                     if (Strings.IsNumeric(Val)) Bank_Id = Convert.ToInt32(Val);
                  }

                  if (Bank_Id != -1) SqliteQueryBankOrder.SetField("Id_Bank", Bank_Id);
               }
               // Id_Item follows the same rule as in Import_BankOperation: the subcategory is used
               // when it is not -1, and any failed lookup keeps -1.
               SqliteQueryBankOrder.SetField("Id_Item", -1);
               if (AccessBankAutomatic.GetField("Id_Category") != DBNull.Value && AccessBankAutomatic.GetField("Id_SubCategory") != DBNull.Value)
               {
                  int Item_Id = -1;
                  int Id_Category = Convert.ToInt32(AccessBankAutomatic.GetField("Id_Category"));
                  int Id_SubCategory = Convert.ToInt32(AccessBankAutomatic.GetField("Id_SubCategory"));

                  if (Id_Category != -1)
                  {
                     // Si rubrique secondaire sélectionnée, on prend celle-ci sinon on prend la rubrique principale
                     if (Id_SubCategory != -1) Id_Category = Id_SubCategory;

                     string Val = ItemIdList.GetValue(Id_Category.ToString());
                     if (Strings.IsNumeric(Val)) Item_Id = Convert.ToInt32(Val);
                  }

                  if (Item_Id != -1) SqliteQueryBankOrder.SetField("Id_Item", Item_Id);
               }
               // Every imported order gets Id_Order -1.
               SqliteQueryBankOrder.SetField("Id_Order", -1);
               SqliteQueryBankOrder.SetField("Id_File", SqliteIdFile);
               SqliteQueryBankOrder.SetField("Add_Date", DateTime.Now);
               SqliteQueryBankOrder.SetField("Mod_Date", DateTime.Now);
               SqliteQueryBankOrder.SetField("OperationChecked", false);
               SqliteQueryBankOrder.SetField("OrderType", AccessBankAutomatic.GetField("OperationType"));
               SqliteQueryBankOrder.SetField("Title", AccessBankAutomatic.GetField("Title"));
               SqliteQueryBankOrder.SetField("OrderReference", AccessBankAutomatic.GetField("Reference"));
               if (AccessBankAutomatic.GetField("Amount") != DBNull.Value) SqliteQueryBankOrder.SetField("Amount", Convert.ToDecimal(AccessBankAutomatic.GetField("Amount")));
               SqliteQueryBankOrder.SetField("BeginDate", AccessBankAutomatic.GetField("BeginDate"));
               SqliteQueryBankOrder.SetField("EndDate", AccessBankAutomatic.GetField("EndDate"));
               // Frequency falls back to 1 when the source is null, not numeric or below 1.
               // Example: 3 stays 3, 0 becomes 1.
               int Frequency = 1;
               if (AccessBankAutomatic.GetField("Frequency") != DBNull.Value)
                  if (Strings.IsNumeric(AccessBankAutomatic.GetField("Frequency").ToString())) Frequency = Convert.ToInt32(AccessBankAutomatic.GetField("Frequency"));
               if (Frequency < 1) Frequency = 1;
               SqliteQueryBankOrder.SetField("MonthFrequency", Frequency);
               // Day is kept only within 1..31; null, non-numeric, 0 or 32 all become 1. It is
               // written to TermDay after the Misc columns.
               int Day = 1;
               if (AccessBankAutomatic.GetField("Day") != DBNull.Value)
                  if (Strings.IsNumeric(AccessBankAutomatic.GetField("Day").ToString())) Day = Convert.ToInt32(AccessBankAutomatic.GetField("Day"));
               if (Day < 1 || Day > 31) Day = 1;
               SqliteQueryBankOrder.SetField("Comment", AccessBankAutomatic.GetField("Remark1").ToString());
               for (int k = 1; k <= 10; k++) SqliteQueryBankOrder.SetField("Misc" + k.ToString("00"), AccessBankAutomatic.GetField("Misc" + k.ToString("00")).ToString());
               SqliteQueryBankOrder.SetField("TermDay", Day);


               // [+1] ou [+2]: on compte les ordres OK ...
               if (Convert.ToInt32(AccessBankAutomatic.GetField("OperationType")) == 1)
                  CompletedBankDebitOrder++;
               else
                  CompletedBankCreditOrder++;
               // By this point OperationType 1 has added to CompletedBankDebitOrder and any other
               // value to CompletedBankCreditOrder.
               RefreshCount();

               SqliteQueryBankOrder.Post();
               // After Post and Refresh, the new order's Id is read below to relink the
               // operations.
               SqliteQueryBankOrder.Refresh();

               // Mise a jour des opérations associées aux ordres 1=à débiter,2=à créditer
               DataBaseLib.DB.Command.ExecuteNonQuery("UPDATE [BANKOPERATION] SET [Id_Order]=-1 WHERE [Id_Order]=-99");

               // Mise a jour des opérations associées aux ordres 0=débit automatique,3=crédit automatique
               int AccessBankAutomaticId = Convert.ToInt32(AccessBankAutomatic.GetField("Id"));
               // The -99 reset above runs against the whole BANKOPERATION table for every order,
               // so after the first order it finds nothing left to change.
               int SqliteBankOrderId = Convert.ToInt32(SqliteQueryBankOrder.GetField("Id"));
               // Operations imported with this source automatic id in Id_Order now point to the
               // new order. Example: source automatic Id 7 and new order Id 2 turn every Id_Order
               // 7 into 2.
               DataBaseLib.DB.Command.ExecuteNonQuery("UPDATE [BANKOPERATION] SET [Id_Order]=" + SqliteBankOrderId.ToString() + " WHERE [Id_Order]=" + AccessBankAutomaticId.ToString());


               AccessBankAutomatic.Next();

            } while (!AccessBankAutomatic.Eof);
         }

         if (ProgressBar_BankOrder.Maximum == 0) ProgressBar_BankOrder.Maximum = 1;
         ProgressBar_BankOrder.Value = ProgressBar_BankOrder.Maximum;

         // Dataset Access
         AccessBankAutomatic.Close();
         AccessBankAutomatic.Dispose();
         // Dataset Sqlite
         SqliteQueryBankOrder.Close();
         SqliteQueryBankOrder.Dispose();
      }


      /// <summary>
      /// Imports one file's BANKSCHEDULE rows with the same account and category translation as
      /// Import_BankOrder, so accounts must be imported first for Id_Bank to resolve. Unlike
      /// orders, no other table is relinked after Post.
      /// </summary>
      private void Import_BankSchedule(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessBankSchedule = new DataBaseLib.OLEDB.QueryDataSet();
         AccessBankSchedule.Sql.Lines.Add("SELECT * FROM [BANKSCHEDULE] WHERE [BANKSCHEDULE].[Id_File]=" + AccessIdFile.ToString());
         AccessBankSchedule.Open();

         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryBankSchedule = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryBankSchedule.Sql.Lines.Add("SELECT * FROM [BANKSCHEDULE] WHERE [BANKSCHEDULE].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryBankSchedule.Open();

         ProgressBar_BankSchedule.Value = 0;
         ProgressBar_BankSchedule.Maximum = AccessBankSchedule.RecordCount();

         if (!AccessBankSchedule.IsEmpty())
         {
            do
            {
               ProgressBar_BankSchedule.Value++;
               Application.DoEvents();

               SqliteQueryBankSchedule.Insert();
               // Unresolved account or category ids stay -1, as in Import_BankOrder.
               SqliteQueryBankSchedule.SetField("Id_Bank", -1);
               if (AccessBankSchedule.GetField("Id_Bank") != DBNull.Value)
               {
                  int Bank_Id = -1;
                  int Id_Bank = Convert.ToInt32(AccessBankSchedule.GetField("Id_Bank"));

                  if (Id_Bank != -1)
                  {
                     string Val = BankIdList.GetValue(Id_Bank.ToString());
                     if (Strings.IsNumeric(Val)) Bank_Id = Convert.ToInt32(Val);
                  }

                  if (Bank_Id != -1) SqliteQueryBankSchedule.SetField("Id_Bank", Bank_Id);
               }
               SqliteQueryBankSchedule.SetField("Id_Item", -1);
               if (AccessBankSchedule.GetField("Id_Category") != DBNull.Value && AccessBankSchedule.GetField("Id_SubCategory") != DBNull.Value)
               {
                  int Item_Id = -1;
                  int Id_Category = Convert.ToInt32(AccessBankSchedule.GetField("Id_Category"));
                  int Id_SubCategory = Convert.ToInt32(AccessBankSchedule.GetField("Id_SubCategory"));

                  if (Id_Category != -1)
                  {
                     // Si rubrique secondaire sélectionnée, on prend celle-ci sinon on prend la rubrique principale
                     if (Id_SubCategory != -1) Id_Category = Id_SubCategory;

                     string Val = ItemIdList.GetValue(Id_Category.ToString());
                     if (Strings.IsNumeric(Val)) Item_Id = Convert.ToInt32(Val);
                  }

                  if (Item_Id != -1) SqliteQueryBankSchedule.SetField("Id_Item", Item_Id);
               }
               SqliteQueryBankSchedule.SetField("Id_File", SqliteIdFile);
               SqliteQueryBankSchedule.SetField("Add_Date", DateTime.Now);
               SqliteQueryBankSchedule.SetField("Mod_Date", DateTime.Now);
               SqliteQueryBankSchedule.SetField("OperationDate", AccessBankSchedule.GetField("OperationDate"));
               SqliteQueryBankSchedule.SetField("OperationTitle", AccessBankSchedule.GetField("Title"));
               SqliteQueryBankSchedule.SetField("OperationRef", AccessBankSchedule.GetField("Reference"));
               // A null Amount leaves OperationAmount unset.
               if (AccessBankSchedule.GetField("Amount") != DBNull.Value) SqliteQueryBankSchedule.SetField("OperationAmount", Convert.ToDecimal(AccessBankSchedule.GetField("Amount")));
               SqliteQueryBankSchedule.SetField("OperationType", AccessBankSchedule.GetField("OperationType"));
               SqliteQueryBankSchedule.SetField("OperationChecked", false);
               // Executed, Automatic and AlarmDays are written as their string form from ToString.
               SqliteQueryBankSchedule.SetField("Completed", AccessBankSchedule.GetField("Executed").ToString());
               SqliteQueryBankSchedule.SetField("Automatic", AccessBankSchedule.GetField("Automatic").ToString());
               SqliteQueryBankSchedule.SetField("AlarmDays", AccessBankSchedule.GetField("AlarmDays").ToString());
               SqliteQueryBankSchedule.SetField("Comment", AccessBankSchedule.GetField("Remark1").ToString());
               for (int k = 1; k <= 10; k++) SqliteQueryBankSchedule.SetField("Misc" + k.ToString("00"), AccessBankSchedule.GetField("Misc" + k.ToString("00")).ToString());

               // [+1]: on compte les prévisions OK ...
               CompletedBankSchedule++;
               RefreshCount();

               // Post then Refresh commits the row before Next moves the source on.
               SqliteQueryBankSchedule.Post();
               SqliteQueryBankSchedule.Refresh();

               AccessBankSchedule.Next();

            } while (!AccessBankSchedule.Eof);
         }

         if (ProgressBar_BankSchedule.Maximum == 0) ProgressBar_BankSchedule.Maximum = 1;
         ProgressBar_BankSchedule.Value = ProgressBar_BankSchedule.Maximum;

         // Dataset Access
         AccessBankSchedule.Close();
         AccessBankSchedule.Dispose();
         // Dataset Sqlite
         SqliteQueryBankSchedule.Close();
         SqliteQueryBankSchedule.Dispose();
      }




      /// <summary>
      /// Copies the lists stored in the source COMBOITEMS row with Id_File 0 into one destination
      /// row whose Id_File is set to -1. Btn_Custom_Click calls it with (0, -1), so the destination
      /// query also selects Id_File -1.
      /// </summary>
      private void Import_ComboBox(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessComboItems = new DataBaseLib.OLEDB.QueryDataSet();
         AccessComboItems.Sql.Lines.Add("SELECT * FROM [COMBOITEMS] WHERE [COMBOITEMS].[Id_File]=0");
         AccessComboItems.Open();

         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryComboItems = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryComboItems.Sql.Lines.Add("SELECT * FROM [COMBOITEMS] WHERE [COMBOITEMS].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryComboItems.Open();

         if (!AccessComboItems.IsEmpty())
         {
            // An existing destination row is overwritten in place and only an empty result gets a
            // new row, so repeated runs keep one row; only the first source row is read.
            if (SqliteQueryComboItems.IsEmpty()) SqliteQueryComboItems.Insert();
            SqliteQueryComboItems.SetField("Id_File", -1);
            // Source BankAccount_Misc01 and BankAccount_Misc02 become the operation title and
            // reference lists.
            SqliteQueryComboItems.SetField("BankOperationTitle", AccessComboItems.GetField("BankAccount_Misc01").ToString());
            SqliteQueryComboItems.SetField("BankOperationRef", AccessComboItems.GetField("BankAccount_Misc02").ToString());
            SqliteQueryComboItems.SetField("BankOperationType", AccessComboItems.GetField("BankOperationType").ToString());

            SqliteQueryComboItems.Post();
         }

         // Dataset Access
         AccessComboItems.Close();
         AccessComboItems.Dispose();
         // Dataset Sqlite
         SqliteQueryComboItems.Close();
         SqliteQueryComboItems.Dispose();
      }



      /// <summary>
      /// Copies one file's document images: a DOCUMENTIMG row with title and thumbnail, then the
      /// full image file renamed from the source id to the new id. Id_Ref and Tag are set to 0, and
      /// no progress bar or counter is updated, only DoEvents.
      /// </summary>
      private void Import_ImagesDocument(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessDocumentImage = new DataBaseLib.OLEDB.QueryDataSet();
         AccessDocumentImage.Sql.Lines.Add("SELECT * FROM [DOCUMENTIMG] WHERE [DOCUMENTIMG].[Id_File]=" + AccessIdFile.ToString());
         AccessDocumentImage.Open();

         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryDocumentImage = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryDocumentImage.Sql.Lines.Add("SELECT * FROM [DOCUMENTIMG] WHERE [DOCUMENTIMG].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryDocumentImage.Open();

         if (!AccessDocumentImage.IsEmpty())
         {
            do
            {
               Application.DoEvents();

               SqliteQueryDocumentImage.Insert();
               SqliteQueryDocumentImage.SetField("Id_File", SqliteIdFile);
               SqliteQueryDocumentImage.SetField("Id_Ref", 0);
               SqliteQueryDocumentImage.SetField("Tag", 0);
               SqliteQueryDocumentImage.SetField("Title", AccessDocumentImage.GetField("Title").ToString());
               SqliteQueryDocumentImage.SetField("ImgMini", AccessDocumentImage.GetField("ImgMini"));

               SqliteQueryDocumentImage.Post();
               SqliteQueryDocumentImage.Refresh();

               // Example: source Id 8 and new Id 3 copy Images\Doc8.jpg from the source folder to
               // Images\Doc3.jpg in the destination, overwriting; a missing source image is
               // skipped.
               int AccessDocumentImageId = Convert.ToInt32(AccessDocumentImage.GetField("Id"));
               int SqliteQueryDocumentImageId = Convert.ToInt32(SqliteQueryDocumentImage.GetField("Id"));

               // Copie de l'image du document, si fichier existant
               if (System.IO.File.Exists(Ed_SourcePath.Text + "\\Images\\Doc" + AccessDocumentImageId.ToString() + ".jpg") == true)
                  Files.Copy(Ed_SourcePath.Text + "\\Images\\Doc" + AccessDocumentImageId.ToString() + ".jpg", Ed_DestinationPath.Text + "\\Images\\Doc" + SqliteQueryDocumentImageId.ToString() + ".jpg", true);

               AccessDocumentImage.Next();

            } while (!AccessDocumentImage.Eof);
         }

         // Dataset Access
         AccessDocumentImage.Close();
         AccessDocumentImage.Dispose();
         // Dataset Sqlite
         SqliteQueryDocumentImage.Close();
         SqliteQueryDocumentImage.Dispose();
      }


      /// <summary>
      /// Copies DOCUMENTFILE rows and their stored files. Each source file is a CAB archive holding
      /// an entry named File.Tmp; it is unpacked into the temp folder, renamed to the document's
      /// FileName and compressed again with Zip under the new Id.
      /// </summary>
      private void Import_FilesDocument(int AccessIdFile, int SqliteIdFile)
      {
         // File ODBC Access
         DataBaseLib.OLEDB.QueryDataSet AccessDocumentFiles = new DataBaseLib.OLEDB.QueryDataSet();
         AccessDocumentFiles.Sql.Lines.Add("SELECT * FROM [DOCUMENTFILE] WHERE [DOCUMENTFILE].[Id_File]=" + AccessIdFile.ToString());
         AccessDocumentFiles.Open();

         // File ODBC Sqlite
         DataBaseLib.DB.QueryDataSet SqliteQueryDocumentFile = new DataBaseLib.DB.QueryDataSet();
         SqliteQueryDocumentFile.Sql.Lines.Add("SELECT * FROM [DOCUMENTFILE] WHERE [DOCUMENTFILE].[Id_File]=" + SqliteIdFile.ToString());
         SqliteQueryDocumentFile.Open();

         if (!AccessDocumentFiles.IsEmpty())
         {
            do
            {
               Application.DoEvents();

               SqliteQueryDocumentFile.Insert();
               SqliteQueryDocumentFile.SetField("Id_File", SqliteIdFile);
               SqliteQueryDocumentFile.SetField("Id_Ref", 0);
               SqliteQueryDocumentFile.SetField("Tag", 0);
               SqliteQueryDocumentFile.SetField("Title", AccessDocumentFiles.GetField("Title").ToString());
               SqliteQueryDocumentFile.SetField("FileName", AccessDocumentFiles.GetField("FileName"));
               SqliteQueryDocumentFile.SetField("FileType", AccessDocumentFiles.GetField("FileType"));
               SqliteQueryDocumentFile.SetField("FileSize", AccessDocumentFiles.GetField("FileSize"));
               SqliteQueryDocumentFile.SetField("FileIcon", AccessDocumentFiles.GetField("FileIcon"));
               SqliteQueryDocumentFile.SetField("Comment", AccessDocumentFiles.GetField("Remark"));

               SqliteQueryDocumentFile.Post();
               SqliteQueryDocumentFile.Refresh();

               int AccessDocumentFilesId = Convert.ToInt32(AccessDocumentFiles.GetField("Id"));
               int SqliteQueryDocumentFileId = Convert.ToInt32(SqliteQueryDocumentFile.GetField("Id"));

               // Copie du fichier d'origine
               if (System.IO.File.Exists(Ed_SourcePath.Text + "\\Files\\File" + AccessDocumentFilesId.ToString() + ".f") == true)
               {
                  // Uncompress source file
                  string DirTempFile = System.IO.Path.GetTempPath();
                  // File.Move throws when its target already exists, so any earlier temp file with
                  // the document's name is deleted before the rename.
                  string DocumentFileName = AccessDocumentFiles.GetField("FileName").ToString();
                  Files.DeleteExistingFile(DirTempFile + DocumentFileName);
                  Files.DeleteExistingFile(DirTempFile + "File.Tmp");
                  CabInfo Cab = new CabInfo(Ed_SourcePath.Text + "\\Files\\File" + AccessDocumentFilesId.ToString() + ".f");
                  Cab.Unpack(DirTempFile);
                  // The archive must unpack a File.Tmp entry; if it does not, File.Move throws and
                  // the exception leaves this method.
                  System.IO.File.Move(DirTempFile + "File.Tmp", DirTempFile + DocumentFileName);
                  Files.DeleteExistingFile(DirTempFile + "File.Tmp");

                  // Example: source File8.f and new Id 3 produce file3.f in the destination Files
                  // folder; the temp copy is deleted after compression.
                  if (System.IO.File.Exists(DirTempFile + DocumentFileName) == true)
                  {
                     // Compress destination file
                     Zip.CompressFile(DirTempFile + DocumentFileName, Ed_DestinationPath.Text + "\\Files\\file" + SqliteQueryDocumentFileId.ToString() + ".f", 5, false);
                     // Delete temporary file
                     Files.DeleteExistingFile(DirTempFile + DocumentFileName);
                  }
               }

               AccessDocumentFiles.Next();

            } while (!AccessDocumentFiles.Eof);
         }

         // Dataset Access
         AccessDocumentFiles.Close();
         AccessDocumentFiles.Dispose();
         // Dataset Sqlite
         SqliteQueryDocumentFile.Close();
         SqliteQueryDocumentFile.Dispose();
      }


      #endregion


      #region Procedure/fonctions évenementielles

      /*
      -- Btn_BankAccount_Click --------------------
      */
      private void Btn_BankAccount_Click(object sender, System.EventArgs e)
      {
         // Disabling the sender keeps this button from starting a second run while the import's
         // DoEvents calls process clicks; the finally block closes the connections even if the
         // import throws.
         if (Importing_) return;
         ((System.Windows.Forms.Button)sender).Enabled = false;

         OpenConnections();
         try
         {
            Import_BankAccount(Convert.ToInt32(Ed_Access_FileId.Value), Convert.ToInt32(Ed_Sqlite_FileId.Value));
         }
         finally
         {
            CloseConnections();
         }

         ((System.Windows.Forms.Button)sender).Enabled = true;

      }

      /*
      -- Btn_Item_Click --------------------
      */
      private void Btn_Item_Click(object sender, System.EventArgs e)
      {
         // Import_BankItem is called twice, with 1 and then 2 as its last argument, inside one
         // open connection.
         if (Importing_) return;
         ((System.Windows.Forms.Button)sender).Enabled = false;

         OpenConnections();
         try
         {
            Import_BankItem(Convert.ToInt32(Ed_Access_FileId.Value), Convert.ToInt32(Ed_Sqlite_FileId.Value), 1);
            Import_BankItem(Convert.ToInt32(Ed_Access_FileId.Value), Convert.ToInt32(Ed_Sqlite_FileId.Value), 2);
         }
         finally
         {
            CloseConnections();
         }

         ((System.Windows.Forms.Button)sender).Enabled = true;
      }

      /*
      -- Btn_Custom_Click --------------------
      */
      private void Btn_Custom_Click(object sender, System.EventArgs e)
      {
         // Passes 0 and -1 to Import_ComboBox; see that method for how they select the source and
         // destination rows.
         if (Importing_) return;
         ((System.Windows.Forms.Button)sender).Enabled = false;

         OpenConnections();
         try
         {
            Import_ComboBox(0, -1);
         }
         finally
         {
            CloseConnections();
         }

         ((System.Windows.Forms.Button)sender).Enabled = true;
      }

      /*
      -- Btn_BankOrder_Click --------------------
      */
      private void Btn_BankOrder_Click(object sender, System.EventArgs e)
      {
         // Must run after the bank account import, since Import_BankOrder reads BankIdList and
         // relinks the imported operations; Btn_All_Click calls the handlers in that order.
         if (Importing_) return;
         ((System.Windows.Forms.Button)sender).Enabled = false;

         OpenConnections();
         try
         {
            Import_BankOrder(Convert.ToInt32(Ed_Access_FileId.Value), Convert.ToInt32(Ed_Sqlite_FileId.Value));
         }
         finally
         {
            CloseConnections();
         }

         ((System.Windows.Forms.Button)sender).Enabled = true;
      }

      /*
      -- Btn_All_Click -----------------------
      */
      private void Btn_All_Click(object sender, System.EventArgs e)
      {
         // Nommage des rubriques
         Btn_Custom_Click(sender, e);
         // Import des rubriques
         Btn_Item_Click(sender, e);
         // Import des comptes bancaires + opération bancaires
         Btn_BankAccount_Click(sender, e);
         // Import des commandes
         Btn_BankOrder_Click(sender, e);
      }

      /*
      -- Btn_Start_Click --------------------
      */
      private void Btn_Start_Click(object sender, System.EventArgs e)
      {
         // The database wipe is offered before the timer starts and needs two confirmations;
         // DeleteDB opens and closes its own SQLite connection.
         if (Importing_) return;
         if (MessageBox.Show("Souhaitez-vous vider la base de données de MaxiCompte 3.xx avant d'importer vos anciennes données ?", "IMPORTANT !!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
         {
            // Confirmation de suppression
            if (CommonForm.Dialog.DeleteConfirmMsg.Show("Important !!", "Confirmez-vous la suppression de l'ensemble des données de MaxiCompte 3.xx") == true)
            {
               // Suppression des données
               DeleteDB();
            }
         }

         // Any exception from the import is shown as a message; finally stops the timer, closes
         // the connections and shows the completion message in every case, including after an
         // error.
         try
         {
            StartTime_ = DateTime.Now;
            Timer_Chrono.Enabled = true;

            ((System.Windows.Forms.Button)sender).Enabled = false;


            OpenConnections();
            // Import_UserFile runs the whole import over the connections opened just before.
            Import_UserFile();

         }
         catch (Exception ex)
         {
            MessageBox.Show("Erreur: " + ex.Message);

         }
         finally
         {
            Timer_Chrono.Enabled = false;
            CloseConnections();

            MessageBox.Show("Importation terminée.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
         }
      }

      /*
      -- Timer_Chrono_Tick --------------------
      */
      private void Timer_Chrono_Tick(object sender, EventArgs e)
      {
         // Example: 3725 seconds elapsed shows 01:02:05.
         Chrono = DateTime.Now - StartTime_;
         Lab_Chrono.Text = Chrono.Hours.ToString("00") + ":" +
                           Chrono.Minutes.ToString("00") + ":" +
                           Chrono.Seconds.ToString("00");
      }

      /*
      -- DeleteDB --------------------
      */
      private void DeleteDB()
      {
         // Ouverture SQLite
         DataBaseLib.DB.Connection.SetDBString(SqliteConnectionString());
         // The connection string is set just before opening, so DeleteDB does not depend on
         // OpenConnections having run.
         DataBaseLib.DB.Connection.DBOpen();

         // Suppression des données
         DataBaseLib.DB.Command.DeleteDataInTableList(DataBaseLib.DB.Tools.GetTableList());
         // Suppression des fichiers
         Files.DeleteAllFilesInDir(Ed_DestinationPath.Text + "\\Images\\", "*.jpg");
         // Only *.jpg in Images and *.f in Files are removed, the same extensions the image and
         // file imports write.
         Files.DeleteAllFilesInDir(Ed_DestinationPath.Text + "\\Files\\", "*.f");

         // Compactage de la base
         DataBaseLib.DB.Tools.CompactSQLiteDataBase(false);

         // Fermeture de la base
         DataBaseLib.DB.Connection.DBClose();
         SqliteDB_Connection.Dispose();
      }


      /*
      -- Btn_SourcePath_Click --------------------
      */
      private void Btn_SourcePath_Click(object sender, System.EventArgs e)
      {
         if (Importing_) return;
         // The dialog opens at the current path; on cancel nothing changes and no check runs.
         FolderBrowserDialog.SelectedPath = Ed_SourcePath.Text;
         if (FolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            Ed_SourcePath.Text = FolderBrowserDialog.SelectedPath;
            // After a new path is chosen, the controls are refreshed, then the database is tested
            // and analysed, in that order.
            RefreshControls();
            // Test de la validité de la base de donnée
            TestDataBase();
            DataBaseAnalysis();
         }
      }

      /*
      -- Btn_DestinationPath_Click --------------------
      */
      private void Btn_DestinationPath_Click(object sender, System.EventArgs e)
      {
         if (Importing_) return;
         // Same steps as for the source path, applied to the destination path.
         FolderBrowserDialog.SelectedPath = Ed_DestinationPath.Text;
         if (FolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            Ed_DestinationPath.Text = FolderBrowserDialog.SelectedPath;
            RefreshControls();
            // Test de la validité de la base de donnée
            TestDataBase();
            DataBaseAnalysis();
         }
      }


      #endregion

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // components holds designer-created components and may be null; base.Dispose runs in
         // either case.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

   }
}
