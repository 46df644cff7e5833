-- The tables of Mono's System.Web.Security.SqliteMembershipProvider and SqliteRoleProvider (they do not
-- create them). Run once into App_Data/GaltaVia.sqlite: sqlite3 App_Data/GaltaVia.sqlite < App_Data/Membership.sql
CREATE TABLE IF NOT EXISTS Users (
  pId GUID NOT NULL PRIMARY KEY,
  Username VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  Email VARCHAR(128) NULL,
  Comment VARCHAR(128) NULL,
  Password VARCHAR(255) NOT NULL,
  PasswordQuestion VARCHAR(255) NULL,
  PasswordAnswer VARCHAR(255) NULL,
  IsApproved BOOLEAN NULL,
  LastActivityDate DATETIME NULL,
  LastLoginDate DATETIME NULL,
  LastPasswordChangedDate DATETIME NULL,
  CreationDate DATETIME NULL,
  IsLockedOut BOOLEAN NULL,
  LastLockedOutDate DATETIME NULL,
  FailedPasswordAttemptCount INTEGER NULL,
  FailedPasswordAttemptWindowStart DATETIME NULL,
  FailedPasswordAnswerAttemptCount INTEGER NULL,
  FailedPasswordAnswerAttemptWindowStart DATETIME NULL,
  UNIQUE (Username, ApplicationName)
);
CREATE TABLE IF NOT EXISTS Roles (
  Rolename VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  PRIMARY KEY (Rolename, ApplicationName)
);
CREATE TABLE IF NOT EXISTS UsersInRoles (
  Username VARCHAR(255) NOT NULL,
  Rolename VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  PRIMARY KEY (Username, Rolename, ApplicationName)
);
