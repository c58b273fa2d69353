-- MariaDB schema of the telephone billing database, and the rows a fresh install needs.
-- Loaded into an empty database by tools/db.sh (the start and test commands).

-- ---------------------------------------------------------------- accounts
CREATE TABLE d_AdministratorSet (
  AdministratorID INT AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(50) NOT NULL UNIQUE,
  AdministratorName VARCHAR(50) NOT NULL DEFAULT '',
  ContactInformation VARCHAR(100) NOT NULL DEFAULT '',
  PassWord VARCHAR(100) NOT NULL DEFAULT '',
  QueryRight VARCHAR(500) NOT NULL DEFAULT '',
  Remark VARCHAR(500) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

INSERT INTO d_AdministratorSet(UserName,AdministratorName,PassWord,QueryRight,Remark)
VALUES('admin','系统管理员','admin','all','初始管理员');

-- ---------------------------------------------------------------- call records, employees, departments, daily statistics


-- ---------------------------------------------------------------- reference data, settings, contacts, attendant records
CREATE TABLE d_TelephoneArea (
  TelephoneAreaID INT AUTO_INCREMENT PRIMARY KEY,
  AreaCode VARCHAR(10) NOT NULL UNIQUE,
  Area VARCHAR(50),
  AreaName VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_MobilArea (
  MobilAreaID INT AUTO_INCREMENT PRIMARY KEY,
  HeadCode VARCHAR(10) NOT NULL UNIQUE,
  Area VARCHAR(50),
  AreaName VARCHAR(50),
  ISP VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_NumberFilter (
  NumberFilterID INT AUTO_INCREMENT PRIMARY KEY,
  HeadNum VARCHAR(50),
  NumLength INT,
  DelLength INT,
  CallDirection VARCHAR(20),
  ChangeNum VARCHAR(50),
  TrunkNum VARCHAR(50),
  UsingPbxID INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_ContactsDirectory (
  ContactsDirectoryID INT AUTO_INCREMENT PRIMARY KEY,
  ContactsDirectoryName VARCHAR(100) NOT NULL,
  ParentContactsDirectoryID INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_ContactsList (
  ContactsListID INT AUTO_INCREMENT PRIMARY KEY,
  ContactsDirectoryID INT NOT NULL DEFAULT 0,
  UserName VARCHAR(50),
  ContactName VARCHAR(100), ContactPinYin VARCHAR(100),
  CompanyName VARCHAR(200),
  DepartmentName VARCHAR(100), DepartmentPinYin VARCHAR(100),
  OfficesName VARCHAR(100),
  JobTitle VARCHAR(100), JobTitlePinYin VARCHAR(100),
  OfficePhone VARCHAR(50), HomePhoneOne VARCHAR(50), HomePhoneTwo VARCHAR(50),
  MobilePhone VARCHAR(50), MobilePhoneTwo VARCHAR(50), MobilePhoneThree VARCHAR(50), MobilePhoneFour VARCHAR(50),
  PortraitureOne VARCHAR(50), PortraitureTwo VARCHAR(50),
  Mail VARCHAR(100), MobileEmail VARCHAR(100), WorkEmail VARCHAR(100),
  Address VARCHAR(200), Remarks VARCHAR(500),
  ReservedFile VARCHAR(100),
  OrderByTop INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_PrintSetting (
  PrintSettingID INT AUTO_INCREMENT PRIMARY KEY,
  HeaderContent VARCHAR(500), HeaderFontfamily VARCHAR(50), HeaderFontsize INT, HeaderFontstyle INT,
  FooterContent VARCHAR(500), FooterFontfamily VARCHAR(50), FooterFontsize INT, FooterFontstyle INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_SoftMainSet (
  SoftMainSetID INT AUTO_INCREMENT PRIMARY KEY,
  LoginName VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_SpecialCommunParam (
  SpecialCommunParamID INT AUTO_INCREMENT PRIMARY KEY,
  CommunName VARCHAR(100), CommunDll VARCHAR(100), CommunParam VARCHAR(500),
  Brand VARCHAR(50), Mode VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_SpecialPbxParam (
  SpecialPbxParamID INT AUTO_INCREMENT PRIMARY KEY,
  Brand VARCHAR(50), Mode VARCHAR(50), PbxParam VARCHAR(500)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_HotWordsSet (
  id INT AUTO_INCREMENT PRIMARY KEY,
  HWMatchingName VARCHAR(100),
  HWReplaceName VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_LocalStorage (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  StoragePath VARCHAR(500),
  ReservedFile VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_PhoneWarning (
  id INT AUTO_INCREMENT PRIMARY KEY,
  IsStart INT, Intervals INT, Times INT, JFPopup INT, HWTPopup INT, FJDegrade INT, WarningType INT,
  ReservedFile VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_PhoneWarningEmployee (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_OperatorCallRecord (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CallNumber VARCHAR(50), Operating VARCHAR(50), Area VARCHAR(50), AreaName VARCHAR(50),
  CallMethod VARCHAR(50), CallID VARCHAR(100), ReservedFile VARCHAR(100),
  ExtensionNum VARCHAR(50), JobNum VARCHAR(50), TrueName VARCHAR(50), CallType VARCHAR(50),
  CallDate DATETIME, StartTime VARCHAR(50), EndTime VARCHAR(50), CallDuration VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

-- ReservedFile is the day of the counts (the web compares it with dates)
CREATE TABLE d_OperatorTraffic (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  AnswerCount INT NOT NULL DEFAULT 0,
  CallOutCount INT NOT NULL DEFAULT 0,
  ReservedFile DATETIME
) DEFAULT CHARSET=utf8mb4;


-- ---------------------------------------------------------------- application settings (AppConfig)


-- ---------------------------------------------------------------- dashboards (wake-up, hang-up SMS)


