/*
 * Windows Forms screen that copies a user's data from an Access database into an existing SQLite
 * database, and shows per-table counts and progress while it does so. On load it fills default
 * folders, checks both databases with TestDataBase and counts source rows with DataBaseAnalysis.
 * An import runs between OpenConnections and CloseConnections. Import_UserFile walks the source
 * profiles, creates one destination user file for each, and passes the old and new ids to the
 * child imports. Each child import bumps a Completed counter and calls RefreshCount, which
 * compares it with the matching Count field to tick the check images.
 */
using System;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ImportAccess
{
    public partial class MainForm : Form
    {
        private GlassCtrl.GlassBtn Btn_Start;
        private TextBox Ed_SourcePath;
        private Label label7;
        private TextBox Ed_DestinationPath;
        private Label label1;
        private NumericUpDown Ed_Access_FileId;
        private Button Btn_BankAccount;
        private Button Btn_Item;
        private NumericUpDown Ed_Sqlite_FileId;
        private ProgressBar ProgressBar_BankAccount;
        private Label label2;
        private Label label3;
        private ProgressBar ProgressBar_BankOperation;
        private Label label4;
        private ProgressBar ProgressBar_BankItem;
        private Button Btn_Custom;
        private Label label5;
        private Label label6;
        private Label label8;
        private Button Btn_All;
        private Label label9;
        private Button Btn_BankOrder;
        private Label label10;
        private ProgressBar ProgressBar_UserFile;
        private FolderBrowserDialog FolderBrowserDialog;
        private GlassCtrl.GlassBtn Btn_SourcePath;
        private GlassCtrl.GlassBtn Btn_DestinationPath;
        private Panel panel1;
        private MiscCtrl.LabelPlus labelPlus2;
        private MiscCtrl.LabelPlus Lab_SourceCheck;
        private MiscCtrl.SimpleImage Img_SourceCheck;
        private MiscCtrl.SimpleImage Img_DestinationCheck;
        private MiscCtrl.LabelPlus Lab_DestinationCheck;
        private MiscCtrl.LabelPlus labelPlus1;
        private MiscCtrl.PanelWithShadowBorder panelWithShadowBorder2;
        private MiscCtrl.LabelPlus labelPlus9;
        private MiscCtrl.LabelPlus labelPlus8;
        private MiscCtrl.LabelPlus labelPlus7;
        private MiscCtrl.LabelPlus labelPlus6;
        private MiscCtrl.LabelPlus labelPlus5;
        private MiscCtrl.LabelPlus labelPlus4;
        private MiscCtrl.LabelPlus labelPlus3;
        private MiscCtrl.LabelPlus Lab_Count_UserFile;
        private MiscCtrl.LabelPlus labelPlus10;
        private MiscCtrl.LabelPlus Lab_Count_BankSchedule;
        private MiscCtrl.LabelPlus Lab_Count_BankCreditOrder;
        private MiscCtrl.LabelPlus Lab_Count_BankDebitOrder;
        private MiscCtrl.LabelPlus Lab_Count_Expense;
        private MiscCtrl.LabelPlus Lab_Count_Receipt;
        private MiscCtrl.LabelPlus Lab_Count_BankOperation;
        private MiscCtrl.LabelPlus Lab_Count_BankAccount;
        private MiscCtrl.LabelPlus Lab_Completed_UserFile;
        private MiscCtrl.CheckImage CheckImage_BankSchedule;
        private MiscCtrl.CheckImage CheckImage_Receipt;
        private MiscCtrl.CheckImage CheckImage_BankDebitOrder;
        private MiscCtrl.CheckImage CheckImage_Expense;
        private MiscCtrl.CheckImage CheckImage_BankCreditOrder;
        private MiscCtrl.CheckImage CheckImage_BankOperation;
        private MiscCtrl.CheckImage CheckImage_BankAccount;
        private MiscCtrl.CheckImage CheckImage_UserFile;
        private MiscCtrl.LabelPlus Lab_Completed_BankSchedule;
        private MiscCtrl.LabelPlus Lab_Completed_BankCreditOrder;
        private MiscCtrl.LabelPlus Lab_Completed_BankDebitOrder;
        private MiscCtrl.LabelPlus Lab_Completed_Expense;
        private MiscCtrl.LabelPlus Lab_Completed_Receipt;
        private MiscCtrl.LabelPlus Lab_Completed_BankOperation;
        private MiscCtrl.LabelPlus Lab_Completed_BankAccount;
        private Label label12;
        private ProgressBar ProgressBar_BankSchedule;
        private Label label11;
        private ProgressBar ProgressBar_BankOrder;
        private MiscCtrl.LabelPlus Lab_Chrono;
        private Timer Timer_Chrono;
        private Panel panel2;

        /// <summary>
        /// Source row totals set by DataBaseAnalysis; RefreshCount compares the Completed counters
        /// below against them.
        /// </summary>
        private int CountUserFile = 0;
        private int CountBankAccount = 0;
        private int CountBankOperation = 0;
        private int CountReceipt = 0;
        private int CountExpense = 0;
        private int CountBankDebitOrder = 0;
        private int CountBankCreditOrder = 0;
        private int CountBankSchedule = 0;

        /// <summary>
        /// Rows imported so far, one counter per category, increased by the import loops and shown
        /// as "(n)" by RefreshCount.
        /// </summary>
        private int CompletedUserFile = 0;
        private int CompletedBankAccount = 0;
        private int CompletedBankOperation = 0;
        private int CompletedReceipt = 0;
        private int CompletedExpense = 0;
        private int CompletedBankDebitOrder = 0;
        private int CompletedBankCreditOrder = 0;
        private int CompletedBankSchedule = 0;

        private static DateTime StartTime_;
        // Set while an import holds the connections: the import and folder buttons then do nothing.
        private bool Importing_ = false;
        /// <summary>
        /// Field initializers run once, when the form is constructed, so this span is taken against
        /// whatever StartTime_ holds at that moment.
        /// </summary>
        private TimeSpan Chrono = DateTime.Now - StartTime_;

        /// <summary>
        /// ItemIdList receives lines of the form "sourceId=newId" from Import_BankItem; both lists
        /// are cleared at the start of each profile in Import_UserFile.
        /// </summary>
        private CommonLib.StringsList ItemIdList = new CommonLib.StringsList();
        private CommonLib.StringsList BankIdList = new CommonLib.StringsList();

        private OleDbConnection AccessDB_Connection = new OleDbConnection();
        private SQLiteConnection SqliteDB_Connection = new SQLiteConnection();

        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            // The scale factor is initialised before the controls exist, and applied to them only
            // after InitializeComponent has created them.
            GfxLib.Screen.InitScaleFactor();
            InitializeComponent();
            GfxLib.Screen.Scale.Factor.Controls.Set(this.Controls, components);
            FormClosing += new FormClosingEventHandler(OnFormClosing);
        }

        /// <summary>
        /// Built from the text box each time it is called, so a path edited by the user takes
        /// effect on the next open; the database must sit in an Access subfolder.
        /// </summary>
        private string AccessConnectionString()
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Ed_SourcePath.Text + "\\Access\\bank.mdb";
        }

        /// <summary>
        /// FailIfMissing=true makes the open fail when the file is absent instead of creating an
        /// empty database, so the destination must already exist.
        /// </summary>
        private string SqliteConnectionString()
        {
            return "Data Source=" + Ed_DestinationPath.Text + "\\SQLite\\maxicompte.db;DateTimeFormat=ISO8601; FailIfMissing=true; Synchronous=off";
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                string[] parts = FileVersionInfo.GetVersionInfo(Environment.GetCommandLineArgs()[0]).FileVersion.Split('.');
                string version = parts[0] + "." + parts[1] + parts[2] + "." + parts[3];
                this.Text = this.Text + " " + version;
            }
            catch (Exception)
            {
            }

            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Ed_SourcePath.Text = personal + "\\VelviRel Software Development\\MaxiCompte\\Data";
            // A fixed folder on drive C is preferred; when it does not exist, the same folder name
            // under the user's documents is used.
            Ed_DestinationPath.Text = "C:\\Données VelviRel Software Development\\MaxiCompte\\Data";
            if (!Directory.Exists(Ed_DestinationPath.Text))
                Ed_DestinationPath.Text = personal + "\\Données VelviRel Software Development\\MaxiCompte\\Data";

            // Labels, check images and bars are reset before the checks, so a failed check below
            // still leaves a clean display.
            RefreshControls();

            try
            {
                // TestDataBase must run before DataBaseAnalysis, which reads
                // Img_SourceCheck.ImageBlink to learn whether the source passed.
                TestDataBase();
            }
            catch (Exception)
            {
                MessageBox.Show("Test des bases de données impossible !!", "ERREUR !!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            try
            {
                DataBaseAnalysis();
            }
            catch (Exception)
            {
                MessageBox.Show("Analyse de la base de données impossible !!", "ERREUR !!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void OnFormClosing(object sender, EventArgs e)
        {
            ItemIdList.Dispose();
        }

        /// <summary>
        /// Checks the source and the destination independently and reports each result on its own
        /// label. The labels start with the success text and are overwritten by the first failing
        /// test; colour, font and icon are chosen only at the end from the two flags. The start
        /// button is enabled only when both pass. An exception from opening either database leaves
        /// this method early and is reported by the caller.
        /// </summary>
        private bool TestDataBase()
        {
            bool sourceOk = true;
            Lab_SourceCheck.ForeColor = Color.SteelBlue;
            Lab_SourceCheck.Text = "Base de données vérifiée, prête à l'importation.";

            if (!File.Exists(Ed_SourcePath.Text + "\\Access\\bank.mdb"))
            {
                sourceOk = false;
                Lab_SourceCheck.Text = "Le fichier de base de données est introuvable.\r\nSélectionnez un répertoire contenant les données de la version 2.50.";
            }
            else
            {
                DataBaseLib.OLEDB.Connection.SetDBString(AccessConnectionString());
                DataBaseLib.OLEDB.Connection.DBOpen();
                // The source is accepted only when it has the account, operation and value tables;
                // the version row is looked up in the last of these.
                if (!(DataBaseLib.OLEDB.Tools.TableExistInDataBase("BANKACCOUNT") && DataBaseLib.OLEDB.Tools.TableExistInDataBase("BANKOPERATION"))
                    || !DataBaseLib.OLEDB.Tools.TableExistInDataBase("OBJECT_VAL_STR"))
                {
                    sourceOk = false;
                    Lab_SourceCheck.Text = "Le fichier de base de données ne correspond pas à une base de données de MaxiCompte 2.50. Sélectionnez une autre base de données.";
                }
                else
                {
                    string version = "";
                    // The version is stored as a string value row whose class, attribute and user
                    // id are all -99.
                    object value = DataBaseLib.OLEDB.Command.ExeScalar("[OBJECT_VAL_STR].[Value]", "[OBJECT_VAL_STR]",
                        "[OBJECT_VAL_STR].[ID_CLASS]=-99 AND [OBJECT_VAL_STR].[ID_ATTRIBUTE]=-99 AND [OBJECT_VAL_STR].[USERID]=-99", "");
                    // A missing row or a null value leaves the version empty, which then fails the
                    // comparison and is shown as an empty version number.
                    if (value != DBNull.Value && value != null) version = value.ToString();
                    if (version != "2.50")
                    {
                        sourceOk = false;
                        Lab_SourceCheck.Text = "Vous utilisez actuellement MaxiCompte V" + version + ". L'importation des données dans MaxiCompte 3.xx ne peut s'effectuer qu'à partir de la version 2.50. Connectez vous sur le site www.accounts-update.example afin de télécharger et d'installer la procédure de mise à jour 2.50.";
                    }
                }
                DataBaseLib.OLEDB.Connection.DBClose();
                AccessDB_Connection.Dispose();
            }

            bool destinationOk = true;
            Lab_DestinationCheck.ForeColor = Color.SteelBlue;
            Lab_DestinationCheck.Text = "Base de données vérifiée, prête à l'importation.";

            if (!File.Exists(Ed_DestinationPath.Text + "\\SQLite\\maxicompte.db"))
            {
                destinationOk = false;
                Lab_DestinationCheck.Text = "Le fichier de base de données est introuvable. Vous devez installer et exécuter une fois MaxiComte 3.xx avant d'effectuer l'importation des données.";
            }
            else
            {
                DataBaseLib.DB.Connection.SetDBString(SqliteConnectionString());
                DataBaseLib.DB.Connection.DBOpen();
                // Only the account and operation tables are required in the destination; the
                // destination has no version test.
                if (!DataBaseLib.DB.Tools.TableExistInDataBase("BANKACCOUNT") || !DataBaseLib.DB.Tools.TableExistInDataBase("BANKOPERATION"))
                {
                    destinationOk = false;
                    Lab_DestinationCheck.Text = "Le fichier de base de données ne correspond pas à une base de données de MaxiCompte 3. Sélectionnez une autre base de données.";
                }
                DataBaseLib.DB.Connection.DBClose();
                SqliteDB_Connection.Dispose();
            }

            if (sourceOk)
            {
                Lab_SourceCheck.ForeColor = Color.YellowGreen;
                Lab_SourceCheck.Font = new Font("Arial", 14f, FontStyle.Bold);
            }
            else
            {
                Lab_SourceCheck.ForeColor = Color.Red;
                Lab_SourceCheck.Font = new Font("Arial", 8f, FontStyle.Bold);
            }

            if (destinationOk)
            {
                Lab_DestinationCheck.ForeColor = Color.YellowGreen;
                Lab_DestinationCheck.Font = new Font("Arial", 14f, FontStyle.Bold);
            }
            else
            {
                Lab_DestinationCheck.ForeColor = Color.Red;
                Lab_DestinationCheck.Font = new Font("Arial", 8f, FontStyle.Bold);
            }

            // A failed side gets a blinking warning icon; DataBaseAnalysis treats the source blink
            // flag as "source not valid".
            Img_SourceCheck.ImageBlink = !sourceOk;
            Img_SourceCheck.Image = (Bitmap)CommonLib.Resources.GetImageResource("Resources.Images." + (sourceOk ? "Check" : "Warning") + ".png");
            Img_DestinationCheck.ImageBlink = !destinationOk;
            Img_DestinationCheck.Image = (Bitmap)CommonLib.Resources.GetImageResource("Resources.Images." + (destinationOk ? "Check" : "Warning") + ".png");

            bool result = sourceOk && destinationOk;
            Btn_Start.Enabled = result;
            return result;
        }

        /// <summary>
        /// Puts every count and completed label back to a dash, unticks all check images and
        /// empties four bars. It is called on load and when the source fails analysis.
        /// </summary>
        private void RefreshControls()
        {
            Lab_Count_UserFile.Text = "-";
            Lab_Count_BankAccount.Text = "-";
            Lab_Count_BankOperation.Text = "-";
            Lab_Count_Receipt.Text = "-";
            Lab_Count_Expense.Text = "-";
            Lab_Count_BankDebitOrder.Text = "-";
            Lab_Count_BankCreditOrder.Text = "-";
            Lab_Count_BankSchedule.Text = "-";

            Lab_Completed_UserFile.Text = "(-)";
            Lab_Completed_BankAccount.Text = "(-)";
            Lab_Completed_BankOperation.Text = "(-)";
            Lab_Completed_Receipt.Text = "(-)";
            Lab_Completed_Expense.Text = "(-)";
            Lab_Completed_BankDebitOrder.Text = "(-)";
            Lab_Completed_BankCreditOrder.Text = "(-)";
            Lab_Completed_BankSchedule.Text = "(-)";

            CheckImage_UserFile.Checked = false;
            CheckImage_BankAccount.Checked = false;
            CheckImage_BankOperation.Checked = false;
            CheckImage_Receipt.Checked = false;
            CheckImage_Expense.Checked = false;
            CheckImage_BankDebitOrder.Checked = false;
            CheckImage_BankCreditOrder.Checked = false;
            CheckImage_BankSchedule.Checked = false;

            ProgressBar_UserFile.Value = ProgressBar_UserFile.Minimum;
            ProgressBar_BankItem.Value = ProgressBar_BankItem.Minimum;
            ProgressBar_BankAccount.Value = ProgressBar_BankAccount.Minimum;
            ProgressBar_BankOperation.Value = ProgressBar_BankOperation.Minimum;
        }

        /// <summary>
        /// Writes all Completed counters to their labels, then ticks each category whose counter
        /// has reached its Count. A category with a count of 0 is ticked on the first call. Ticks
        /// are never cleared here, only by RefreshControls.
        /// </summary>
        private void RefreshCount()
        {
            Lab_Completed_UserFile.Text = "(" + CompletedUserFile + ")";
            Lab_Completed_BankAccount.Text = "(" + CompletedBankAccount + ")";
            Lab_Completed_BankOperation.Text = "(" + CompletedBankOperation + ")";
            Lab_Completed_Receipt.Text = "(" + CompletedReceipt + ")";
            Lab_Completed_Expense.Text = "(" + CompletedExpense + ")";
            Lab_Completed_BankDebitOrder.Text = "(" + CompletedBankDebitOrder + ")";
            Lab_Completed_BankCreditOrder.Text = "(" + CompletedBankCreditOrder + ")";
            Lab_Completed_BankSchedule.Text = "(" + CompletedBankSchedule + ")";
            // DoEvents lets the labels repaint and keeps the window responsive during the long
            // loops. It also lets user input run in the middle of an import; the import and folder
            // buttons return at once until it ends.
            Application.DoEvents();

            if (CompletedUserFile >= CountUserFile) CheckImage_UserFile.Checked = true;
            if (CompletedBankAccount >= CountBankAccount) CheckImage_BankAccount.Checked = true;
            if (CompletedBankOperation >= CountBankOperation) CheckImage_BankOperation.Checked = true;
            if (CompletedReceipt >= CountReceipt) CheckImage_Receipt.Checked = true;
            if (CompletedExpense >= CountExpense) CheckImage_Expense.Checked = true;
            if (CompletedBankDebitOrder >= CountBankDebitOrder) CheckImage_BankDebitOrder.Checked = true;
            if (CompletedBankCreditOrder >= CountBankCreditOrder) CheckImage_BankCreditOrder.Checked = true;
            if (CompletedBankSchedule >= CountBankSchedule) CheckImage_BankSchedule.Checked = true;
            Application.DoEvents();
        }

        private void DataBaseAnalysis()
        {
            // The blink flag is set by TestDataBase when the source failed, so the counts are
            // cleared rather than queried against an unusable file.
            if (Img_SourceCheck.ImageBlink)
            {
                RefreshControls();
                return;
            }

            CountUserFile = TableCount("PROFILES", "");
            CountBankAccount = TableCount("BANKACCOUNT", "");
            // Only operations tied to both a file and a bank account (ids above 0) are counted.
            CountBankOperation = TableCount("BANKOPERATION", "[BANKOPERATION].[Id_File]>0 AND [BANKOPERATION].[Id_Bank]>0");
            // Categories are split by CategoryType: 1 is counted as expense and 2 as receipt, the
            // same split Import_BankItem uses for its counters.
            CountExpense = TableCount("BANKCATEGORY", "[BANKCATEGORY].[CategoryType]=1");
            CountReceipt = TableCount("BANKCATEGORY", "[BANKCATEGORY].[CategoryType]=2");
            // Automatic operations are split the same way: OperationType 1 counts as debit orders,
            // 2 as credit orders.
            CountBankDebitOrder = TableCount("BANKAUTOMATIC", "[BANKAUTOMATIC].[OperationType]=1");
            CountBankCreditOrder = TableCount("BANKAUTOMATIC", "[BANKAUTOMATIC].[OperationType]=2");
            CountBankSchedule = TableCount("BANKSCHEDULE", "");

            Lab_Count_UserFile.Text = CountUserFile.ToString();
            Lab_Count_BankAccount.Text = CountBankAccount.ToString();
            Lab_Count_BankOperation.Text = CountBankOperation.ToString();
            Lab_Count_Receipt.Text = CountReceipt.ToString();
            Lab_Count_Expense.Text = CountExpense.ToString();
            Lab_Count_BankDebitOrder.Text = CountBankDebitOrder.ToString();
            Lab_Count_BankCreditOrder.Text = CountBankCreditOrder.ToString();
            Lab_Count_BankSchedule.Text = CountBankSchedule.ToString();
        }

        /// <summary>
        /// Returns COUNT of the Id column of the table, filtered by AWhere when it is not empty.
        /// The table must have an Id column. Each call opens and closes the source connection, so
        /// it must not be used while OpenConnections holds it. A null result gives 0.
        /// </summary>
        private int TableCount(string ATable, string AWhere)
        {
            int count = 0;
            DataBaseLib.OLEDB.Connection.SetDBString(AccessConnectionString());
            DataBaseLib.OLEDB.Connection.DBOpen();
            object value = DataBaseLib.OLEDB.Command.ExeScalar("COUNT([" + ATable + "].[Id])", "[" + ATable + "]", AWhere, "");
            if (value != DBNull.Value && value != null) count = Convert.ToInt32(value);
            DataBaseLib.OLEDB.Connection.DBClose();
            AccessDB_Connection.Dispose();
            return count;
        }

        /// <summary>
        /// Opens the source and then the destination through the library's shared connections.
        /// Importing_ is set only after both opens succeed, so a failed open leaves the import and
        /// folder buttons active.
        /// </summary>
        private void OpenConnections()
        {
            DataBaseLib.OLEDB.Connection.SetDBString(AccessConnectionString());
            DataBaseLib.OLEDB.Connection.DBOpen();
            DataBaseLib.DB.Connection.SetDBString(SqliteConnectionString());
            DataBaseLib.DB.Connection.DBOpen();
            Importing_ = true;
        }

        /// <summary>
        /// Clears the import flag first, then closes the source and destination connections opened
        /// by OpenConnections.
        /// </summary>
        private void CloseConnections()
        {
            Importing_ = false;
            DataBaseLib.OLEDB.Connection.DBClose();
            AccessDB_Connection.Dispose();
            DataBaseLib.DB.Connection.DBClose();
            SqliteDB_Connection.Dispose();
        }

        /// <summary>
        /// Requires OpenConnections to have run. Copies each source profile, in Id order, into a
        /// new user-file row, with the password encrypted unless it is empty. It then copies two
        /// per-user settings and runs the child imports with the old and new file ids.
        /// </summary>
        private void Import_UserFile()
        {
            DataBaseLib.OLEDB.QueryDataSet source = new DataBaseLib.OLEDB.QueryDataSet();
            source.Sql.Lines.Add("SELECT * FROM [PROFILES] ORDER BY [PROFILES].[Id]");
            source.Open();

            DataBaseLib.DB.QueryDataSet destination = new DataBaseLib.DB.QueryDataSet();
            destination.Sql.Lines.Add("SELECT * FROM [USERFILE] ORDER BY [USERFILE].[Id]");
            destination.Open();

            // Value is reset before Maximum is set so the bar starts empty for this run.
            ProgressBar_UserFile.Value = 0;
            ProgressBar_UserFile.Maximum = source.RecordCount();

            // The do-while body runs at least once, so the empty check keeps it from reading a
            // record that does not exist.
            if (!source.IsEmpty())
            {
                do
                {
                    ProgressBar_UserFile.Value++;
                    Application.DoEvents();

                    string password = source.GetField("LoginPassword").ToString();

                    destination.Insert();
                    destination.SetField("Delete", false);
                    destination.SetField("Add_Date", DateTime.Now);
                    destination.SetField("Mod_Date", DateTime.Now);
                    destination.SetField("Title", source.GetField("LoginName").ToString());
                    if (password != "")
                        destination.SetField("Password", EncryptionLib.CryptoString.EnCrypt(password));
                    else
                        destination.SetField("Password", password);
                    destination.SetField("Comment", source.GetField("Functions").ToString());
                    destination.SetField("Img", null);
                    destination.SetField("AutoOpen", false);
                    destination.Post();
                    // The new row's Id is read after Post and Refresh; that id links every child
                    // row imported below for this profile.
                    destination.Refresh();

                    int accessId = Convert.ToInt32(source.GetField("Id"));
                    int sqliteId = Convert.ToInt32(destination.GetField("Id"));

                    // The currency symbol is the string value whose class is named MoneySymbol and
                    // whose attribute is named String, for this profile's USERID. It is written
                    // only when such a row exists; otherwise the destination keeps its default.
                    object currencySymbol = DataBaseLib.OLEDB.Command.ExeScalar("[OBJECT_VAL_STR].[Value]",
                        "(OBJECT_VAL_STR INNER JOIN OBJECT_CLASS ON [OBJECT_VAL_STR].[ID_CLASS]=[OBJECT_CLASS].[ID]) INNER JOIN OBJECT_ATTRIBUTE ON [OBJECT_VAL_STR].[ID_ATTRIBUTE]=[OBJECT_ATTRIBUTE].[ID]",
                        "((([OBJECT_CLASS].[Name])='MoneySymbol') And (([OBJECT_ATTRIBUTE].[Name])='String') And (([OBJECT_VAL_STR].[USERID])=" + accessId + "))", "");
                    if (currencySymbol != DBNull.Value && currencySymbol != null)
                        DataBaseLib.BDObject.SetStringValue(sqliteId, "Properties", "CurrencySymbol", currencySymbol.ToString());

                    // The grid-editing flag is found the same way, in the bit value table under
                    // the class GridEnter and attribute Logical.
                    object editInGrid = DataBaseLib.OLEDB.Command.ExeScalar("[OBJECT_VAL_BIT].[Value]",
                        "(OBJECT_VAL_BIT INNER JOIN OBJECT_CLASS ON [OBJECT_VAL_BIT].[ID_CLASS]=[OBJECT_CLASS].[ID]) INNER JOIN OBJECT_ATTRIBUTE ON [OBJECT_VAL_BIT].[ID_ATTRIBUTE]=[OBJECT_ATTRIBUTE].[ID]",
                        "((([OBJECT_CLASS].[Name])='GridEnter') And (([OBJECT_ATTRIBUTE].[Name])='Logical') And (([OBJECT_VAL_BIT].[USERID])=" + accessId + "))", "");
                    if (editInGrid != DBNull.Value && editInGrid != null)
                        DataBaseLib.BDObject.SetBoolValue(sqliteId, "BankOperation", "EditInGrid", Convert.ToBoolean(editInGrid));

                    CompletedUserFile++;
                    RefreshCount();

                    // Both id maps are cleared per profile, so each profile's child imports start
                    // with empty maps.
                    ItemIdList.Lines.Clear();
                    BankIdList.Lines.Clear();

                    // Category imports run before the account, order and schedule imports, so
                    // ItemIdList already holds this profile's category mapping when those run.
                    Import_ComboBox(accessId, sqliteId);
                    Import_ImagesDocument(accessId, sqliteId);
                    Import_FilesDocument(accessId, sqliteId);
                    Import_BankItem(accessId, sqliteId, 1);
                    Import_BankItem(accessId, sqliteId, 2);
                    Import_BankAccount(accessId, sqliteId);
                    Import_BankOrder(accessId, sqliteId);
                    Import_BankSchedule(accessId, sqliteId);

                    source.Next();
                } while (!source.Eof);
            }

            // With no profiles the maximum would be 0; raising it to 1 lets the bar show as full
            // rather than empty.
            if (ProgressBar_UserFile.Maximum == 0) ProgressBar_UserFile.Maximum = 1;
            ProgressBar_UserFile.Value = ProgressBar_UserFile.Maximum;

            source.Close();
            source.Dispose();
            destination.Close();
            destination.Dispose();
        }

        /// <summary>
        /// Copies yearly budget totals for one category or subcategory into the destination budget
        /// table, linked to the new item id. At Level 0 it matches Id_Category; at any other level
        /// it matches Id_SubCategory. Only totals above zero are written, one row per source year.
        /// </summary>
        private void Import_BankItemBudget(int AccessIdFile, int SqliteIdFile, int AccessIdItem, int SqliteIdItem, int Level)
        {
            // A top-level category that has any budget row with a subcategory id above -1 is
            // skipped here, so its budget is taken only from the subcategory rows imported at
            // their own level.
            if (Level == 0
                && DataBaseLib.OLEDB.Command.GetId("BANKBUDGET", "[BANKBUDGET].[Id_SubCategory]>-1 AND [BANKBUDGET].[Id_Category] = " + AccessIdItem) != -1)
                return;

            DataBaseLib.OLEDB.QueryDataSet source = new DataBaseLib.OLEDB.QueryDataSet();
            // BudgetValue is the sum of the twelve month columns. In the Access query a null month
            // makes the whole sum null, and that row is then skipped because the total stays 0.
            // Example: 100 in each month gives 1200 for that row's Year.
            source.Sql.Lines.Add("SELECT [BANKBUDGET].[Id_Category], [BANKBUDGET].[Id_SubCategory], [BANKBUDGET].[Year], ([BANKBUDGET].[January] + [BANKBUDGET].[February] + [BANKBUDGET].[March] + [BANKBUDGET].[April] + [BANKBUDGET].[May] + [BANKBUDGET].[June] + [BANKBUDGET].[July] + [BANKBUDGET].[August] + [BANKBUDGET].[September] + [BANKBUDGET].[October] + [BANKBUDGET].[November] + [BANKBUDGET].[December]) AS BudgetValue FROM [BANKBUDGET]");
            source.Sql.Lines.Add("WHERE [BANKBUDGET].[" + (Level == 0 ? "Id_Category" : "Id_SubCategory") + "]=" + AccessIdItem);
            source.Open();

            DataBaseLib.DB.QueryDataSet destination = new DataBaseLib.DB.QueryDataSet();
            destination.Sql.Lines.Add("SELECT * FROM [BANKITEMBUDGET]");
            destination.Open();

            if (!source.IsEmpty())
            {
                do
                {
                    decimal budgetValue = 0m;
                    // A value that cannot be converted is shown in a message box and leaves the
                    // total at 0, so that row is not written and the loop goes on.
                    try
                    {
                        if (source.GetField("BudgetValue") != DBNull.Value)
                            budgetValue = Convert.ToDecimal(source.GetField("BudgetValue"));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Erreur: " + source.GetField("BudgetValue").ToString());
                    }

                    if (budgetValue > 0m)
                    {
                        destination.Insert();
                        destination.SetField("Id_File", SqliteIdFile);
                        destination.SetField("Id_Item", SqliteIdItem);
                        destination.SetField("Add_Date", DateTime.Now);
                        destination.SetField("Mod_Date", DateTime.Now);
                        destination.SetField("BudgetYear", source.GetField("Year"));
                        if (source.GetField("BudgetValue") != DBNull.Value)
                            destination.SetField("BudgetValue", Convert.ToDecimal(source.GetField("BudgetValue")));
                        destination.SetField("Comment", "");
                        destination.Post();
                    }
                    source.Next();
                } while (!source.Eof);
            }

            source.Close();
            source.Dispose();
            destination.Close();
            destination.Dispose();
        }

        /// <summary>
        /// Copies the categories of one type (1 expense, 2 receipt) for one file, in Pos order,
        /// into the destination item table. Each row is created empty and then filled field by
        /// field. Pos is renumbered from 0 for each call, and the source-to-new id pair is added to
        /// ItemIdList.
        /// </summary>
        private void Import_BankItem(int AccessIdFile, int SqliteIdFile, int ItemType)
        {
            DataBaseLib.OLEDB.QueryDataSet source = new DataBaseLib.OLEDB.QueryDataSet();
            source.Sql.Lines.Add("SELECT * FROM [BANKCATEGORY] WHERE [BANKCATEGORY].[Id_File]=" + AccessIdFile + " AND CategoryType=" + ItemType + " ORDER BY Pos");
            source.Open();

            int parentId = -1;
            int position = 0;

            ProgressBar_BankItem.Value = 0;
            ProgressBar_BankItem.Maximum = source.RecordCount();

            if (!source.IsEmpty())
            {
                do
                {
                    ProgressBar_BankItem.Value++;
                    Application.DoEvents();

                    // Each level-0 row becomes the parent of the deeper rows after it in Pos
                    // order. Example: level 0 (new id 5), level 1 (new id 6), level 1 (new id 7)
                    // gives Id_Item -1, 5, 5. A deeper row before any level-0 row gets -1.
                    int newId = DataBaseLib.DB.Tools.AddNewEmptyRecord("BANKITEM");
                    int level = Convert.ToInt32(source.GetField("Level"));
                    if (level == 0) parentId = newId;

                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Id_File", newId, SqliteIdFile);
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Id_Item", newId, level == 0 ? -1 : parentId);
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Add_Date", newId, DateTime.Now);
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Mod_Date", newId, DateTime.Now);
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "ItemType", newId, source.GetField("CategoryType"));
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Title", newId, source.GetField("Title"));
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Level", newId, source.GetField("Level"));
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Comment", newId, "");
                    DataBaseLib.DB.Direct.SetField("BANKITEM", "Pos", newId, position);

                    // The type passed in chooses the counter: 1 increases expenses and any other
                    // value increases receipts.
                    if (ItemType == 1) CompletedExpense++; else CompletedReceipt++;
                    RefreshCount();

                    ItemIdList.Lines.Add(source.GetField("Id").ToString() + "=" + newId);
                    position++;

                    // Budgets are imported right after their item exists, using the new id and the
                    // source level to pick the matching budget column.
                    Import_BankItemBudget(AccessIdFile, SqliteIdFile, Convert.ToInt32(source.GetField("Id")), newId, level);
                    source.Next();
                } while (!source.Eof);
            }

            // As for profiles, an empty result still leaves the bar full.
            if (ProgressBar_BankItem.Maximum == 0) ProgressBar_BankItem.Maximum = 1;
            ProgressBar_BankItem.Value = ProgressBar_BankItem.Maximum;

            source.Close();
            source.Dispose();
        }
    }
}
