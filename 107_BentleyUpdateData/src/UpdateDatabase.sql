--#1.0
CREATE TABLE SettingAttribute (Key VARCHAR(256) NOT NULL PRIMARY KEY, StringValue TEXT, IntValue INTEGER)
GO
CREATE TABLE PackageSetting (PackageId VARCHAR(256) NOT NULL PRIMARY KEY, IsNew INT NOT NULL DEFAULT 1, State INT NOT NULL DEFAULT 0, RequestedState INT NOT NULL DEFAULT 0, ErrorCode INT NOT NULL DEFAULT 0, LogFilePath TEXT, LocalPath TEXT, DownloadJobName TEXT)
GO
INSERT INTO SettingAttribute (Key, IntValue) VALUES ('IsCheckUpdateEnabled', 1)
GO
INSERT INTO SettingAttribute (Key, IntValue) VALUES ('IsRecommendedProductAllowed', 1)
GO
INSERT INTO SettingAttribute (Key, IntValue) VALUES ('IsRecommendedUpdateAllowed', 1)
GO
