-- Schema of the local licensing database (LICENSINGSCHEMA), run by DatabaseUpgrade block by block:
-- each "-- VERSION major.minor" block runs once, when EimVersion holds a lower version.
-- VERSION 1.0
CREATE TABLE IF NOT EXISTS EimVersion (SchemaName nvarchar(256) NOT NULL, Major int NOT NULL, Minor int NOT NULL, PRIMARY KEY (SchemaName, Major, Minor));
CREATE TABLE IF NOT EXISTS Settings ("Key" nvarchar NOT NULL PRIMARY KEY, Value text);
CREATE TABLE IF NOT EXISTS Usage (UsageId blob NOT NULL PRIMARY KEY, ProductId int NOT NULL, FeatureString text, ProductVersion text, UserSID text, MachineSID text, ImsId blob NOT NULL,
  StartTime datetime NOT NULL, EndTime datetime NOT NULL, ProcessId int NOT NULL DEFAULT 0, SessionId blob NOT NULL, LogVersion int NOT NULL DEFAULT 0, ProjectId blob,
  EntitlementProjectId text, UseNamedAccessKey text, UsageType text, ProductType int NOT NULL DEFAULT 0, ReportPathType int NOT NULL DEFAULT 0, MarkedForDeletion int NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS ClientAttribute (UsageId blob NOT NULL, "Key" nvarchar(50) NOT NULL, Value text NOT NULL, Metadata text, PRIMARY KEY (UsageId, "Key"));
CREATE TABLE IF NOT EXISTS "User" (UserSID nvarchar NOT NULL PRIMARY KEY, ImsId blob, UserName text, SecurityToken text);
CREATE TABLE IF NOT EXISTS Machine (MachineSID nvarchar NOT NULL PRIMARY KEY, MachineName text);
CREATE TABLE IF NOT EXISTS Product (Id int NOT NULL, FeatureString nvarchar NOT NULL DEFAULT '', Version nvarchar NOT NULL, ImsId blob NOT NULL, VersionId bigint NOT NULL DEFAULT 0,
  LastLicenseStatus int NOT NULL DEFAULT -1, LastUsageRecordingTime datetime, LastUsageSentTime datetime, PreActivationPeriodStartTime datetime, OfflineGracePeriodStartTime datetime,
  PRIMARY KEY (Id, FeatureString, Version, ImsId));
CREATE TABLE IF NOT EXISTS ServerProduct (ProductId int NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Policy (PolicyId blob NOT NULL PRIMARY KEY, ExpirationDate datetime NOT NULL, LastUpdateTime datetime, PolicyFile blob, TokenCertificate blob, ProjectId text, UseNamedAccessKey text);
CREATE TABLE IF NOT EXISTS Checkout (ImsId blob NOT NULL, ProductId int NOT NULL, FeatureString nvarchar NOT NULL DEFAULT '', Version nvarchar NOT NULL, CheckoutFile blob NOT NULL,
  ExpirationDate datetime NOT NULL, LastUpdateTime datetime, TokenCertificate blob, PRIMARY KEY (ImsId, ProductId, FeatureString, Version, CheckoutFile));
CREATE TABLE IF NOT EXISTS UsageFile (Filename nvarchar NOT NULL PRIMARY KEY, ProductId int NOT NULL DEFAULT -1, OldestUsage datetime NOT NULL, MissingFile int NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS UserPolicies (ImsId blob NOT NULL, ProductId int NOT NULL, FeatureString nvarchar NOT NULL DEFAULT '', PolicyId blob, ProjectId nvarchar NOT NULL DEFAULT '',
  UseNamedAccessKey nvarchar NOT NULL DEFAULT '', PRIMARY KEY (ImsId, ProductId, FeatureString, ProjectId, UseNamedAccessKey));
CREATE TABLE IF NOT EXISTS AlertingHistory (Id INTEGER PRIMARY KEY AUTOINCREMENT, ImsId blob NOT NULL, MachineName text NOT NULL, ProductId int NOT NULL, FeatureString text, Version text,
  Qualifier text, AlertMode text, UsageCount text, DialogSelection text, OverageStatus text, LicenseStatus text, Notes text, DateRecorded datetime NOT NULL);
CREATE TABLE IF NOT EXISTS CloudToken (Id INTEGER PRIMARY KEY AUTOINCREMENT, Token text, Certificate blob, Hash text, ProductIDs text, Expiration datetime);
-- VERSION 1.1
ALTER TABLE Checkout ADD COLUMN CappedPractitioner int NOT NULL DEFAULT 0;
ALTER TABLE Checkout ADD COLUMN PractitionerId blob;
