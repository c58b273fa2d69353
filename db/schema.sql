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
CREATE TABLE d_Department (
  DepartmentID INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(200) NOT NULL DEFAULT '',
  ParentDepartmentID INT NOT NULL DEFAULT 0,
  MonthChargeLimit DECIMAL(18,3) NOT NULL DEFAULT 0,
  LimitPercent DECIMAL(18,3) NOT NULL DEFAULT 0,
  MonthBalance DECIMAL(18,3) NOT NULL DEFAULT 0,
  MonthChargeUse DECIMAL(18,3) NOT NULL DEFAULT 0,
  OperationWarning INT NOT NULL DEFAULT 0,
  PercentWarning INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_Employee (
  EmployeeID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeNumber VARCHAR(50) NULL,
  EmployeeName VARCHAR(100) NULL,
  PinYin VARCHAR(100) NULL,
  ExtensionNum VARCHAR(50) NULL,
  DepartmentID INT NOT NULL DEFAULT 0,
  Sex INT NOT NULL DEFAULT 0,
  Email VARCHAR(100) NULL,
  CarryPassword VARCHAR(50) NULL,
  MonthChargeLimit DECIMAL(18,3) NOT NULL DEFAULT 0,
  MonthLimitPercent DECIMAL(18,3) NOT NULL DEFAULT 0,
  SingleChargeLimit DECIMAL(18,3) NOT NULL DEFAULT 0,
  MonthBalance DECIMAL(18,3) NOT NULL DEFAULT 0,
  MonthChargeUse DECIMAL(18,3) NOT NULL DEFAULT 0,
  SingleCallOutHour DATETIME NULL,
  SingleCallInHour DATETIME NULL,
  MonthPercentWarning INT NOT NULL DEFAULT 0,
  MonthLimitWarning INT NOT NULL DEFAULT 0,
  SingleLimitWarning INT NOT NULL DEFAULT 0,
  CallOutHourWarning INT NOT NULL DEFAULT 0,
  CallInHourWarning INT NOT NULL DEFAULT 0,
  ISHandleCDR INT NOT NULL DEFAULT 0,
  ISDowngrade INT NOT NULL DEFAULT 0,
  ExtensionGrade VARCHAR(50) NULL,
  ExtensionAisle VARCHAR(50) NULL,
  RoomState VARCHAR(50) NULL,
  CheckInDate DATETIME NULL,
  CheckOutDate DATETIME NULL,
  WakeDate DATETIME NULL,
  Charge DECIMAL(18,3) NOT NULL DEFAULT 0,
  ReservedFile VARCHAR(200) NULL,
  PaymentMode INT NOT NULL DEFAULT 0,
  MonthlyRent DECIMAL(18,3) NOT NULL DEFAULT 0,
  LOCALHour INT NOT NULL DEFAULT 0,
  INTERNALHour INT NOT NULL DEFAULT 0,
  INTERNATIONALHour INT NOT NULL DEFAULT 0,
  BalanceWarning DECIMAL(18,3) NOT NULL DEFAULT 0,
  VoicemailPassWord VARCHAR(50) NULL,
  EmployeePassWord VARCHAR(50) NULL,
  LanguageType VARCHAR(20) NULL,
  ExtensionType VARCHAR(20) NULL DEFAULT '办公',
  TeamNumber VARCHAR(10) NULL DEFAULT 'false',
  CallNumber VARCHAR(50) NULL,
  IsRecording VARCHAR(10) NULL DEFAULT 'false',
  QueryType INT NOT NULL DEFAULT 0,
  RecordingType INT NOT NULL DEFAULT 0,
  QueueWeight VARCHAR(20) NULL DEFAULT '3',
  MessageCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  KEY IX_Employee_Ext (ExtensionNum)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_CallRecord (
  CallRecordID INT AUTO_INCREMENT PRIMARY KEY,
  CallDate DATETIME NOT NULL,
  StartTime VARCHAR(30) NULL,
  EndTime VARCHAR(30) NULL,
  CallDuration VARCHAR(20) NULL,
  TrunkNum VARCHAR(50) NULL,
  CallDirection TINYINT NOT NULL DEFAULT 0,
  CallNumber VARCHAR(50) NULL,
  CallType TINYINT NOT NULL DEFAULT 0,
  Area VARCHAR(100) NULL,
  AreaName VARCHAR(100) NULL,
  TelephoneTrafficType INT NOT NULL DEFAULT 0,
  Charge DECIMAL(18,3) NOT NULL DEFAULT 0,
  ExamineUser VARCHAR(50) NULL,
  ExamineContent VARCHAR(500) NULL,
  DepartmentID INT NOT NULL DEFAULT 0,
  DepartmentName VARCHAR(200) NULL,
  EmployeeID INT NOT NULL DEFAULT 0,
  ExtensionNum VARCHAR(50) NULL,
  EmployeeName VARCHAR(100) NULL,
  RecordID VARCHAR(100) NULL,
  CarryPassword VARCHAR(50) NULL,
  UploadState INT NOT NULL DEFAULT 0,
  SubfieldID VARCHAR(50) NULL,
  SubfieldName VARCHAR(100) NULL,
  PBXBrand VARCHAR(50) NULL,
  PBXModel VARCHAR(50) NULL,
  ContactName VARCHAR(100) NULL,
  NumberType VARCHAR(50) NULL,
  KEY IX_CallRecord_Date (CallDate),
  KEY IX_CallRecord_Ext (ExtensionNum)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_Calldayrecord (
  CallDayRecordID INT AUTO_INCREMENT PRIMARY KEY,
  RecordDate DATETIME NOT NULL,
  RecordYear INT NOT NULL DEFAULT 0,
  RecordMonth INT NOT NULL DEFAULT 0,
  CallDirection VARCHAR(2) NULL,
  EmployeeID INT NOT NULL DEFAULT 0,
  DepartmentID INT NOT NULL DEFAULT 0,
  ExtensionNum VARCHAR(50) NULL,
  EmployeeName VARCHAR(100) NULL,
  DepartmentName VARCHAR(200) NULL,
  CarryPassword VARCHAR(50) NULL,
  SubfieldID VARCHAR(50) NULL,
  PBXBrand VARCHAR(50) NULL,
  PBXModel VARCHAR(50) NULL,
  UploadState INT NOT NULL DEFAULT 0,
  LocalCount INT NOT NULL DEFAULT 0,
  LocalDuration INT NOT NULL DEFAULT 0,
  LocalCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  InternalCount INT NOT NULL DEFAULT 0,
  InternalDuration INT NOT NULL DEFAULT 0,
  InternalCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  HMTCount INT NOT NULL DEFAULT 0,
  HMTDuration INT NOT NULL DEFAULT 0,
  HMTCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  InternationalCount INT NOT NULL DEFAULT 0,
  InternationalDuration INT NOT NULL DEFAULT 0,
  InternationalCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  IPCount INT NOT NULL DEFAULT 0,
  IPDuration INT NOT NULL DEFAULT 0,
  IPCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  LocalVoiceCount INT NOT NULL DEFAULT 0,
  LocalVoiceDuration INT NOT NULL DEFAULT 0,
  LocalVoiceCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  LocalInternetCount INT NOT NULL DEFAULT 0,
  LocalInternetDuration INT NOT NULL DEFAULT 0,
  LocalInternetCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  Count400800 INT NOT NULL DEFAULT 0,
  Duration400800 INT NOT NULL DEFAULT 0,
  Charge400800 DECIMAL(18,3) NOT NULL DEFAULT 0,
  OtherCount INT NOT NULL DEFAULT 0,
  OtherDuration INT NOT NULL DEFAULT 0,
  OtherCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  InsideCount INT NOT NULL DEFAULT 0,
  InsideDuration INT NOT NULL DEFAULT 0,
  InsideCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  TotalCount INT NOT NULL DEFAULT 0,
  TotalDuration INT NOT NULL DEFAULT 0,
  TotalCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  One INT NOT NULL DEFAULT 0,
  Two INT NOT NULL DEFAULT 0,
  Three INT NOT NULL DEFAULT 0,
  Four INT NOT NULL DEFAULT 0,
  Five INT NOT NULL DEFAULT 0,
  Six INT NOT NULL DEFAULT 0,
  Seven INT NOT NULL DEFAULT 0,
  Eight INT NOT NULL DEFAULT 0,
  Nine INT NOT NULL DEFAULT 0,
  Ten INT NOT NULL DEFAULT 0,
  Eleven INT NOT NULL DEFAULT 0,
  Twelve INT NOT NULL DEFAULT 0,
  Thirteen INT NOT NULL DEFAULT 0,
  Fourteen INT NOT NULL DEFAULT 0,
  Fifteen INT NOT NULL DEFAULT 0,
  Sixteen INT NOT NULL DEFAULT 0,
  Seventeen INT NOT NULL DEFAULT 0,
  Eighteen INT NOT NULL DEFAULT 0,
  Nineteen INT NOT NULL DEFAULT 0,
  Twenty INT NOT NULL DEFAULT 0,
  TwentyOne INT NOT NULL DEFAULT 0,
  TwentyTwo INT NOT NULL DEFAULT 0,
  TwentyThree INT NOT NULL DEFAULT 0,
  TwentyFour INT NOT NULL DEFAULT 0,
  KEY IX_Calldayrecord_Date (RecordDate)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_CallInOutRecord (
  CallInOutRecordID INT AUTO_INCREMENT PRIMARY KEY,
  CallRecordID VARCHAR(20) NULL,
  RecordDate DATETIME NOT NULL,
  EmployeeID INT NOT NULL DEFAULT 0,
  DepartmentID INT NOT NULL DEFAULT 0,
  EmployeeName VARCHAR(100) NULL,
  DepartmentName VARCHAR(200) NULL,
  CallOutCount INT NOT NULL DEFAULT 0,
  CallOutDuration INT NOT NULL DEFAULT 0,
  CallOutCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  CallInMissedCount INT NOT NULL DEFAULT 0,
  CallInPickedUpCount INT NOT NULL DEFAULT 0,
  CallInPickedUpDuration INT NOT NULL DEFAULT 0,
  UploadState INT NOT NULL DEFAULT 0,
  SubfieldID VARCHAR(50) NULL,
  PBXBrand VARCHAR(50) NULL,
  PBXModel VARCHAR(50) NULL,
  KEY IX_CallInOutRecord_Date (RecordDate)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_Areadayrecord (
  AreaDayRecordID INT AUTO_INCREMENT PRIMARY KEY,
  RecordDate DATETIME NOT NULL,
  Area VARCHAR(100) NULL,
  AreaName VARCHAR(100) NULL,
  CallDirection VARCHAR(10) NULL,
  CallCount INT NOT NULL DEFAULT 0,
  CallDuration INT NOT NULL DEFAULT 0,
  CallCharge DECIMAL(18,3) NOT NULL DEFAULT 0,
  CallDurationFormat VARCHAR(20) NULL,
  UploadState INT NOT NULL DEFAULT 0,
  SubfieldID VARCHAR(50) NULL,
  PBXBrand VARCHAR(50) NULL,
  PBXModel VARCHAR(50) NULL,
  KEY IX_Areadayrecord_Date (RecordDate)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_Chargescheme (
  ChargeSchemeID INT AUTO_INCREMENT PRIMARY KEY,
  OperatorID INT NOT NULL DEFAULT 0,
  CallDirection VARCHAR(10) NULL,
  HeadCode VARCHAR(50) NOT NULL DEFAULT '',
  TargetNum VARCHAR(50) NULL,
  TelephoneTrafficType INT NOT NULL DEFAULT 0,
  Remark VARCHAR(200) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_Chargecontainarea (
  ChargeSchemeID INT NOT NULL,
  TelephoneAreaID INT NOT NULL,
  PRIMARY KEY (ChargeSchemeID, TelephoneAreaID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_OrkTape (
  id INT AUTO_INCREMENT PRIMARY KEY,
  direction INT NULL,
  duration BIGINT NULL,
  expiryTimestamp DATETIME NULL,
  filename VARCHAR(255) NULL,
  localEntryPoint VARCHAR(255) NULL,
  localParty VARCHAR(255) NULL,
  portName VARCHAR(255) NULL,
  remoteParty VARCHAR(255) NULL,
  timestamp DATETIME NULL,
  port_id INT NULL,
  service_id INT NULL
) DEFAULT CHARSET=utf8mb4;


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
CREATE TABLE d_AppConfig (
  AppConfigID INT AUTO_INCREMENT PRIMARY KEY,
  ConfigKey VARCHAR(100) NOT NULL UNIQUE,
  ConfigValue VARCHAR(1000) NULL
) DEFAULT CHARSET=utf8mb4;

-- 界面语言(CN/EN);各话务类型附加费(市话,国内,港澳台,国际,IP,特服,拨号,本地来电,本地其他)
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('LanguageSet','CN');
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('Surcharge_Wineshop','0,0,0,0,0,0,0,0,0');
-- 挂机短信:短信平台账户(stubs/SmsPlatform 的账户)、短信类型;值机演示:话务员分机(逗号分隔)
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('MsgUserName','telbill');
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('MsgPassword','telbill@sms');
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('MsgType','1');
INSERT INTO d_AppConfig(ConfigKey,ConfigValue) VALUES('AttendantNum','8000,8001');


-- ---------------------------------------------------------------- dashboards (wake-up, hang-up SMS)
CREATE TABLE d_WakeRecord (
  WakeRecordID INT AUTO_INCREMENT PRIMARY KEY,
  ExtensionNum VARCHAR(50) NOT NULL DEFAULT '',
  EmployeeID INT NOT NULL DEFAULT 0,
  EmployeeName VARCHAR(50) NOT NULL DEFAULT '',
  WakeDate DATETIME NOT NULL,
  WakeResult VARCHAR(20) NOT NULL DEFAULT '',   -- 成功 / 失败 / 无应答
  KEY IX_WakeRecord_WakeDate (WakeDate)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE d_HangUpSmsSendRecord (
  HangUpSmsSendRecordID INT AUTO_INCREMENT PRIMARY KEY,
  ExtensionNum VARCHAR(50) NOT NULL DEFAULT '',
  CallNumber VARCHAR(50) NOT NULL DEFAULT '',
  CallDirection VARCHAR(10) NOT NULL DEFAULT '',   -- 来电 / 去电 / 未接
  MsgContent VARCHAR(500) NOT NULL DEFAULT '',
  MsgCount INT NOT NULL DEFAULT 1,
  SendDate DATETIME NULL,
  SendResult INT NOT NULL DEFAULT 0,   -- 0 成功
  KEY IX_HangUpSmsSendRecord_SendDate (SendDate)
) DEFAULT CHARSET=utf8mb4;


