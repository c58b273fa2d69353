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


-- ---------------------------------------------------------------- application settings (AppConfig)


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


