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


-- ---------------------------------------------------------------- application settings (AppConfig)
CREATE TABLE d_AppConfig (
  AppConfigID INT AUTO_INCREMENT PRIMARY KEY,
  ConfigKey VARCHAR(100) NOT NULL UNIQUE,
  ConfigValue VARCHAR(1000) NULL
) DEFAULT CHARSET=utf8mb4;


-- ---------------------------------------------------------------- dashboards (wake-up, hang-up SMS)


