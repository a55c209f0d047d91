-- Stand-in for the 2.50 version's Access database (bank.mdb), as this module reads it. The
-- accounts program creates the real one; here it is an SQLite file of the same name that the
-- System.Data.OleDb stand-in opens.
CREATE TABLE PROFILES (
  Id INTEGER PRIMARY KEY,
  LoginName TEXT,
  LoginPassword TEXT,
  Functions TEXT
);
CREATE TABLE OBJECT_CLASS (
  ID INTEGER PRIMARY KEY,
  Name TEXT
);
CREATE TABLE OBJECT_ATTRIBUTE (
  ID INTEGER PRIMARY KEY,
  Name TEXT
);
CREATE TABLE OBJECT_VAL_STR (
  ID INTEGER PRIMARY KEY,
  ID_CLASS INTEGER,
  ID_ATTRIBUTE INTEGER,
  USERID INTEGER,
  Value TEXT
);
CREATE TABLE OBJECT_VAL_BIT (
  ID INTEGER PRIMARY KEY,
  ID_CLASS INTEGER,
  ID_ATTRIBUTE INTEGER,
  USERID INTEGER,
  Value BOOLEAN
);
CREATE TABLE BANKACCOUNT (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Title TEXT,
  BankName TEXT,
  BankAddress TEXT,
  BankCode TEXT,
  BankCounterNumber TEXT,
  BankAccountNumber TEXT,
  BankRibKey TEXT,
  BIC TEXT,
  IBAN TEXT,
  HolderName TEXT,
  HolderAddress TEXT,
  BeginDate DATETIME,
  EndDate DATETIME,
  CheckNumber TEXT,
  Remark1 TEXT,
  Pos INTEGER,
  ImgMini1 BLOB,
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
  Id_Automatic INTEGER,
  Id_Category INTEGER,
  Id_SubCategory INTEGER,
  Title TEXT,
  OperationDate DATETIME,
  OperationType INTEGER,
  Reference TEXT,
  Amount DECIMAL,
  Checked BOOLEAN,
  CheckedDate DATETIME
);
CREATE TABLE BANKCATEGORY (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  CategoryType INTEGER,
  Level INTEGER,
  Pos INTEGER,
  Title TEXT
);
CREATE TABLE BANKBUDGET (
  Id INTEGER PRIMARY KEY,
  Id_Category INTEGER,
  Id_SubCategory INTEGER,
  Year INTEGER,
  January DECIMAL,
  February DECIMAL,
  March DECIMAL,
  April DECIMAL,
  May DECIMAL,
  June DECIMAL,
  July DECIMAL,
  August DECIMAL,
  September DECIMAL,
  October DECIMAL,
  November DECIMAL,
  December DECIMAL
);
CREATE TABLE BANKAUTOMATIC (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Id_Bank INTEGER,
  Id_Category INTEGER,
  Id_SubCategory INTEGER,
  OperationType INTEGER,
  Title TEXT,
  Reference TEXT,
  Amount DECIMAL,
  BeginDate DATETIME,
  EndDate DATETIME,
  Frequency TEXT,
  Day TEXT,
  Remark1 TEXT,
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
  Id_Category INTEGER,
  Id_SubCategory INTEGER,
  OperationDate DATETIME,
  Title TEXT,
  Reference TEXT,
  Amount DECIMAL,
  OperationType INTEGER,
  Executed BOOLEAN,
  Automatic BOOLEAN,
  AlarmDays INTEGER,
  Remark1 TEXT,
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
  BankAccount_Misc01 TEXT,
  BankAccount_Misc02 TEXT,
  BankOperationType TEXT
);
CREATE TABLE DOCUMENTIMG (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Title TEXT,
  ImgMini BLOB
);
CREATE TABLE DOCUMENTFILE (
  Id INTEGER PRIMARY KEY,
  Id_File INTEGER,
  Title TEXT,
  FileName TEXT,
  FileType TEXT,
  FileSize INTEGER,
  FileIcon BLOB,
  Remark TEXT
);
-- The database's version row, and the classes and attributes that the profile settings name.
INSERT INTO OBJECT_VAL_STR (ID_CLASS, ID_ATTRIBUTE, USERID, Value) VALUES (-99, -99, -99, '2.50');
INSERT INTO OBJECT_CLASS (ID, Name) VALUES (1, 'MoneySymbol');
INSERT INTO OBJECT_CLASS (ID, Name) VALUES (2, 'GridEnter');
INSERT INTO OBJECT_ATTRIBUTE (ID, Name) VALUES (1, 'String');
INSERT INTO OBJECT_ATTRIBUTE (ID, Name) VALUES (2, 'Logical');
