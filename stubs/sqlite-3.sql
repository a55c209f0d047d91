-- Stand-in for the 3.xx version's SQLite database (SQLite\maxicompte.db), as this module writes
-- it. The accounts program creates the real one.
CREATE TABLE USERFILE (
  Id INTEGER PRIMARY KEY,
  [Delete] BOOLEAN,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  Title TEXT,
  Password TEXT,
  Comment TEXT,
  Img BLOB,
  AutoOpen BOOLEAN
);
CREATE TABLE BANKITEM (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Item INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  ItemType INTEGER,
  Title TEXT,
  Level INTEGER,
  Comment TEXT,
  Pos INTEGER
);
CREATE TABLE BANKITEMBUDGET (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Item INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  BudgetYear INTEGER,
  BudgetValue DECIMAL,
  Comment TEXT
);
CREATE TABLE BANKACCOUNT (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  EstimatedDate DATETIME,
  EnableToCheck BOOLEAN,
  EnableCreditOrder BOOLEAN,
  EnableDebitOrder BOOLEAN,
  EnableSchedule BOOLEAN,
  BankTitle TEXT,
  BankName TEXT,
  BankAddress TEXT,
  BankCode TEXT,
  BankDesk TEXT,
  BankAccountNo TEXT,
  BankRIB TEXT,
  BankBIC TEXT,
  BankIBANCountryCode TEXT,
  HolderName TEXT,
  HolderAddress TEXT,
  OpenDate DATETIME,
  CloseDate DATETIME,
  NextCheckNumber TEXT,
  Comment TEXT,
  Pos INTEGER,
  Img BLOB,
  Misc01 TEXT,
  Misc02 TEXT,
  Misc03 TEXT,
  Misc04 TEXT,
  Misc05 TEXT,
  Misc06 TEXT,
  Misc07 TEXT,
  Misc08 TEXT,
  Misc09 TEXT,
  Misc10 TEXT
);
CREATE TABLE BANKOPERATION (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Bank INTEGER,
  Id_Order INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  Balance BOOLEAN,
  OperationTitle TEXT,
  OperationDate DATETIME,
  OperationType INTEGER,
  OperationRef TEXT,
  OperationAmount DECIMAL,
  Checked BOOLEAN,
  CheckedDate DATETIME
);
CREATE TABLE BANKOPERATIONITEM (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Item INTEGER,
  Id_Operation INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  Amount DECIMAL
);
CREATE TABLE BANKORDER (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Bank INTEGER,
  Id_Item INTEGER,
  Id_Order INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  OperationChecked BOOLEAN,
  OrderType INTEGER,
  Title TEXT,
  OrderReference TEXT,
  Amount DECIMAL,
  BeginDate DATETIME,
  EndDate DATETIME,
  MonthFrequency INTEGER,
  TermDay INTEGER,
  Comment TEXT,
  Misc01 TEXT,
  Misc02 TEXT,
  Misc03 TEXT,
  Misc04 TEXT,
  Misc05 TEXT,
  Misc06 TEXT,
  Misc07 TEXT,
  Misc08 TEXT,
  Misc09 TEXT,
  Misc10 TEXT
);
CREATE TABLE BANKSCHEDULE (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Bank INTEGER,
  Id_Item INTEGER,
  Add_Date DATETIME,
  Mod_Date DATETIME,
  OperationDate DATETIME,
  OperationTitle TEXT,
  OperationRef TEXT,
  OperationAmount DECIMAL,
  OperationType INTEGER,
  OperationChecked BOOLEAN,
  Completed TEXT,
  Automatic TEXT,
  AlarmDays TEXT,
  Comment TEXT,
  Misc01 TEXT,
  Misc02 TEXT,
  Misc03 TEXT,
  Misc04 TEXT,
  Misc05 TEXT,
  Misc06 TEXT,
  Misc07 TEXT,
  Misc08 TEXT,
  Misc09 TEXT,
  Misc10 TEXT
);
CREATE TABLE COMBOITEMS (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  BankOperationTitle TEXT,
  BankOperationRef TEXT,
  BankOperationType TEXT
);
CREATE TABLE DOCUMENTIMG (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Ref INTEGER,
  Tag INTEGER,
  Title TEXT,
  ImgMini BLOB
);
CREATE TABLE DOCUMENTFILE (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Ref INTEGER,
  Tag INTEGER,
  Title TEXT,
  FileName TEXT,
  FileType TEXT,
  FileSize INTEGER,
  FileIcon BLOB,
  Comment TEXT
);
-- The values that DataBaseLib.BDObject keeps: one per user file, class and attribute.
CREATE TABLE BDOBJECT (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Class TEXT,
  Attribute TEXT,
  Value
);
