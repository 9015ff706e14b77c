-- Schema of the connection client's local database (MYSELECTSCHEMA), run by DatabaseUpgrade block by block:
-- each "-- VERSION major.minor" block runs once, when EimVersion holds a lower version.
-- VERSION 1.0
CREATE TABLE IF NOT EXISTS EimVersion (SchemaName nvarchar(256) NOT NULL, Major int NOT NULL, Minor int NOT NULL, PRIMARY KEY (SchemaName, Major, Minor));
CREATE TABLE IF NOT EXISTS Settings ("Key" nvarchar(50) NOT NULL PRIMARY KEY, Value text);
CREATE TABLE IF NOT EXISTS LocalProducts (ProductID int NOT NULL PRIMARY KEY, FeatureString nvarchar(1024), Version nvarchar(32));
CREATE TABLE IF NOT EXISTS Tokens (RelyingParty nvarchar(2083) NOT NULL PRIMARY KEY, Token text NOT NULL, ValidTo datetime, UserID nvarchar(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS OidcTokens (ClientId nvarchar(2083) NOT NULL, Token text NOT NULL, TokenType text NOT NULL, ValidTo datetime NOT NULL, UserID nvarchar(200) NOT NULL,
  PRIMARY KEY (ClientId, TokenType, UserID));
CREATE TABLE IF NOT EXISTS OidcScopes (ClientId nvarchar(2083) NOT NULL, UserID nvarchar(200) NOT NULL, Scope text NOT NULL, PRIMARY KEY (ClientId, UserID, Scope));
CREATE TABLE IF NOT EXISTS StartedTrials (TrialProductId int NOT NULL, ProductName nvarchar(512) NOT NULL, Expires datetime NOT NULL, PRIMARY KEY (TrialProductId, ProductName));
CREATE TABLE IF NOT EXISTS GettingStartedProgress (ProductId int NOT NULL, Series int NOT NULL, Step int NOT NULL, PRIMARY KEY (ProductId, Series, Step));
CREATE TABLE IF NOT EXISTS ProfileJobsQueue (UserID nvarchar(200) NOT NULL, ProductID nvarchar(200) NOT NULL, ProductVersion nvarchar(200) NOT NULL, SyncJobAction nvarchar(200) NOT NULL,
  JobTimeStamp datetime NOT NULL, ProjectID nvarchar(200), FilePaths nvarchar(2000), PRIMARY KEY (UserID, ProductID, ProductVersion, JobTimeStamp));
CREATE TABLE IF NOT EXISTS ProfileRegistrationApps (UserID nvarchar(200) NOT NULL, PrefID nvarchar(200), ProductID nvarchar(200) NOT NULL, ProductVersion nvarchar(200) NOT NULL,
  LastSynchronized nvarchar(200), Status int NOT NULL DEFAULT 0, ProjectID nvarchar(200) NOT NULL, LocalFolderPath nvarchar(300), PRIMARY KEY (UserID, ProductID, ProductVersion, ProjectID));
CREATE TABLE IF NOT EXISTS ProfileRegistrationFiles (PrefID nvarchar(200) NOT NULL PRIMARY KEY, FileID nvarchar(200) NOT NULL, ETag nvarchar(200) NOT NULL, RelFilePath nvarchar(200) NOT NULL);
