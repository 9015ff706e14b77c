/*
 * Stores per-user settings strings in a local SQLite file and loads them back into the static
 * properties of SmartAdvisorInformation. Initialize builds the file path and opens or creates the
 * database. The DatabaseVersion table serves as the marker that the schema includes
 * CommonSessionData; when it is missing, the UserSettings table is either created or rebuilt with
 * that column. All methods share one static connection and one lock object. Initialize must run
 * first: until then the connection is null, so SetUserSettings does nothing and GetUserSettings
 * returns "NA". Errors are logged through CALogger rather than thrown.
 */
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

using System.Xml.XPath;

namespace Bentley.Connect.Advisor.UI
{
	public class UserSettingsDatabase

	{


		/// <summary>
		/// LastUpdated is written as month/day/year with a 12-hour clock and an AM/PM designator.
		/// It uses the en-US culture, so the text does not change with the machine's locale.
		/// </summary>
		private const string m_dateTimeFormatString = @"MM/dd/yyyy hh:mm:ss tt";
		/// <summary>
		/// Written into DatabaseVersion by SetDatabaseVersion; nothing in this class reads it back.
		/// </summary>
		private const int m_currentUserSettingsDatabaseVersion = 1;

		private const string UserSettings_TABLE = "UserSettings";
		private const string UserID_COLUMN = "UserID";
		private const string SessionDataString_COLUMN = "SessionDataString";
		private const string LastUpdated_COLUMN = "LastUpdated";
		private const string ProductID_COLUMN = "ProductID";
		private const string SavedDataString_COLUMN = "SavedDataString";
		private const string UseUserSaved_COLUMN = "UseUserSaved";
		private const string CommonSessionData_COLUMN = "CommonSessionData";


		/// <summary>
		/// Temporary table that holds the old rows while UpdateUserSettingsTable rebuilds
		/// UserSettings.
		/// </summary>
		private const string m_tableUserSettingsBackup = "UserSettingsItem_backup";

		private const string m_tableDatabaseVersion = "DatabaseVersion";
		private const string m_columnDatabaseVersion = "VersionNumber";
		private const string m_columnDescription = "Description";



		static private string m_userSettingsDbPath;
		/// <summary>
		/// The single shared connection; it is null when no database is open or opening failed, and
		/// every reader and writer checks for that.
		/// </summary>
		static private SQLiteConnection m_sqliteConnection;

		/// <summary>
		/// Guards the static connection and path. Monitor locks are reentrant, so nested calls on
		/// one thread do not deadlock: for example, StartupDb calls Clear, which calls CloseDb, and
		/// each of them takes this lock.
		/// </summary>
		static private object m_cacheLock = new object();



		/// <summary>
		/// Initialize and check userSettings.db exists.
		/// </summary>
		public static bool Initialize()
		{
			// The folder constants are joined by plain string concatenation, so they must carry
			// their own path separators; only the final file name goes through Path.Combine.
			string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			baseDir += Properties.Constants.AdvisoryServicePath;
			baseDir += Properties.Constants.AdvisoryServiceVersion;

			string userSettingsDir = Path.Combine (baseDir, Properties.Constants.UserSettingsDbPath);
            
			m_userSettingsDbPath = userSettingsDir;

            // Returns StartupDb's result, so the caller learns whether opening the database threw
            // outside the helpers' own handlers.
            return StartupDb();

		}

		/// <summary>
		/// Resets the store to an empty database with a fresh schema. Any stored rows for all users
		/// are lost.
		/// </summary>
		public static void Clear()
		{
			lock (m_cacheLock)
			{
				try
				{
					CloseDb () ;
					DeleteDb();
					CreateAndOpenDb ();
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("User Settings Clear", e);
				}
			}
		}

		private static bool StartupDb()
		{

			lock (m_cacheLock)
			{
				try
				{
					// An existing file is opened and checked for schema; a missing file goes
					// straight to CreateAndOpenDb.
					if (File.Exists(m_userSettingsDbPath))
					{
						OpenDb();
						// If the existing file could not be opened, Clear deletes it and recreates
						// it from scratch.
						if( m_sqliteConnection == null)
                        {
							Clear();
                        }
						// A database without the version table predates CommonSessionData. It gets
						// the version row, and then either a new UserSettings table or a migrated
						// copy of its existing one. If the version table already exists, nothing
						// more is done.
						if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
						{
							CreateDatabaseVersionTable();
							SetDatabaseVersion();
							if (!TableExists(UserSettings_TABLE, m_sqliteConnection))
							{
								CreateTable();
							}
							else
							{
								UpdateUserSettingsTable();
							}

						}
					}
					else
					{
						CreateAndOpenDb();
					}
					// The helpers catch and log their own exceptions, so this returns true even
					// when one of them failed. It returns false only when an exception escapes
					// them.
					return true;
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings StartupDb", e);
					return false;
				}
			}
		}

		private static void DeleteDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					CloseDb();
					if (File.Exists(m_userSettingsDbPath))
					{
						// Closing first releases the file handle held by the connection, which the
						// delete would otherwise run into.
						File.Delete(m_userSettingsDbPath);
					}
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings DeleteDb", e);
				}
			}
		}

		public static void SetDatabaseVersion()
		{
			try
			{
				using (SQLiteCommand sqliteCommand = m_sqliteConnection.CreateCommand())
				{
					// Both callers here run this right after creating the version table, so the
					// table holds one row. It takes no lock itself and relies on the callers
					// already holding m_cacheLock.
					sqliteCommand.CommandText = "INSERT INTO " + m_tableDatabaseVersion + " VALUES (" + m_currentUserSettingsDatabaseVersion + " , 'Added CommonSessionData column in UserSettings table');";
					sqliteCommand.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				CALogger.Instance.Error("execute SetDatabaseVersion () in UserSettings.cs", e);
			}
		}

		private static void CreateAndOpenDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					string directoryUserSettings = Path.GetDirectoryName(m_userSettingsDbPath);
					if (!Directory.Exists(directoryUserSettings))
					{
						Directory.CreateDirectory(directoryUserSettings);
					}
					// CreateFile writes an empty database file. A new file never has the version
					// table, so the branch below always creates both tables.
					SQLiteConnection.CreateFile(m_userSettingsDbPath);
					OpenDb();
					if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
					{
						CreateDatabaseVersionTable();
						SetDatabaseVersion();
						if (!TableExists(UserSettings_TABLE, m_sqliteConnection))
						{
							CreateTable();
						}
						else
						{
							UpdateUserSettingsTable();
						}

					}
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings CreateAndOpenDb", e);
					// Leaving the connection null makes later reads and writes skip the database
					// instead of using a half-initialized one.
					m_sqliteConnection = null;
				}
			}
		}
		private static void OpenDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					// Version=3 selects the SQLite 3 file format. On failure the field is reset to
					// null, and StartupDb uses that to trigger Clear.
					string dataSource = string.Format("Data Source={0};Version=3;", m_userSettingsDbPath);
					m_sqliteConnection = new SQLiteConnection(dataSource);
					m_sqliteConnection.Open();
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings OpenDb", e);
					m_sqliteConnection = null;
				}
			}
		}

		/// <summary>
		/// Check exists table in db.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="connection">Using sql connection.</param>
		/// <returns>True/False for the given table name.</returns>
		public static bool TableExists(string tableName, SQLiteConnection connection)
		{
			lock (m_cacheLock)
			{
				try
				{
					// Looks the name up in sqlite_master; any matching row means the table exists.
					// A null connection or a query error is logged and reported as false.
					using (
						var cmd = new SQLiteCommand
						{
							CommandType = CommandType.Text,
							Connection = connection,
							CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name"
						}
					)
					{

						cmd.Parameters.AddWithValue("@name", tableName);
						using (var reader = cmd.ExecuteReader())
						{

							if (reader.Read())
							{
								return true;
							}

							return false;
						}
					}
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("CheckTableExits in OpenDb", e);
					return false;
				}
			}

		}

		private static void CloseDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection != null)
					{
						m_sqliteConnection.Close();
					}
					// The field is nulled on both the success and error paths, so a later OpenDb
					// always builds a new connection.
					m_sqliteConnection = null;
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings CloseDb", e);
					m_sqliteConnection = null;
				}
			}
		}

		private static void CreateTable()
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection == null)
					{
						return;
					}
					// UserID is the primary key, which lets SetUserSettings overwrite a user's row
					// with REPLACE.
					string userSettingstableDefination = "CREATE TABLE " + UserSettings_TABLE
						+ " (UserID TEXTUNIQUE PRIMARY KEY, ProductID TEXT, SessionDataString TEXT, "
						+ "SavedDataString TEXT, UseUserSaved TEXT, CommonSessionData TEXT, LastUpdated DATETIME )";
					SQLiteCommand cmdcreatesessions = new SQLiteCommand(userSettingstableDefination, m_sqliteConnection);
					cmdcreatesessions.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings CreateTable", e);
				}
			}
		}
		private static void UpdateUserSettingsTable()
		{
			try
			{
				// The whole rebuild runs in one transaction: if any step throws, Commit is never
				// reached and disposing the transaction rolls it back, leaving the old table
				// intact.
				using (var transaction = m_sqliteConnection.BeginTransaction())
				{
					using (SQLiteCommand sqliteCommand = m_sqliteConnection.CreateCommand())
					{
						sqliteCommand.Transaction = transaction;
						sqliteCommand.CommandText = "CREATE TEMPORARY TABLE " + m_tableUserSettingsBackup
							+ "(UserID TEXTUNIQUE PRIMARY KEY, ProductID TEXT, SessionDataString TEXT, "
							+ "SavedDataString TEXT, UseUserSaved TEXT, LastUpdated DATETIME )";
						sqliteCommand.ExecuteNonQuery();

						// Only the pre-CommonSessionData columns are copied, so after the rebuild
						// that column is NULL in every migrated row.
						sqliteCommand.CommandText = "INSERT INTO " + m_tableUserSettingsBackup
							+ " SELECT UserID, ProductID TEXT, SessionDataString, "
							+ "SavedDataString, UseUserSaved, LastUpdated FROM " + UserSettings_TABLE + ";";
						sqliteCommand.ExecuteNonQuery();

						sqliteCommand.CommandText = "DROP TABLE " + UserSettings_TABLE + ";";
						sqliteCommand.ExecuteNonQuery();
						sqliteCommand.CommandText = "CREATE TABLE " + UserSettings_TABLE
							+ "( UserID TEXTUNIQUE PRIMARY KEY, ProductID TEXT, SessionDataString TEXT, "
							+ "SavedDataString TEXT, UseUserSaved TEXT, CommonSessionData TEXT, LastUpdated DATETIME  )";
						sqliteCommand.ExecuteNonQuery();
						sqliteCommand.CommandText = "INSERT INTO " + UserSettings_TABLE
							+ " (UserID, ProductID, SessionDataString, SavedDataString, UseUserSaved, LastUpdated) "
							+ " SELECT UserID, ProductID, SessionDataString, SavedDataString, UseUserSaved, LastUpdated "
							+ " FROM " + m_tableUserSettingsBackup + ";";
						sqliteCommand.ExecuteNonQuery();
						sqliteCommand.CommandText = "DROP TABLE " + m_tableUserSettingsBackup + ";";
						sqliteCommand.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			catch (Exception e)
			{
				CALogger.Instance.Error("execute UpdateUserSettingsTable () in " + "UserSettingsDatabase.cs", e);
			}
		}

		public static void SetUserSettings(string userid, string sessiondatastring, string savedUploadJson, string useusersaved, string sessionComDataVar)
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection == null)
					{
						return;
					}
					// ProductID comes from SmartAdvisorInformation rather than the arguments, so
					// each save is stamped with the product currently running.
					int productid = SmartAdvisorInformation.ProductId;
					string productIdStr = productid.ToString();

					// REPLACE deletes any row with the same UserID and inserts the new one, so
					// each user has at most one row. All columns are rewritten on each save.
					string insertQuery = "REPLACE INTO " + UserSettings_TABLE + " (UserID, SessionDataString, " 
										+ "ProductID,SavedDataString,UseUserSaved,CommonSessionData,LastUpdated) VALUES("
										+ "@userid, @sessiondata, @productid, @saveddata, @useusersaved, @commondata, @lastupdated)";
					SQLiteCommand inserttativeoptionscommand = new SQLiteCommand(insertQuery, m_sqliteConnection);
					// Null arguments are stored as empty strings. The readers treat an empty
					// CommonSessionData as "nothing saved" and leave the current value alone.
					inserttativeoptionscommand.Parameters.AddWithValue("@userid", userid ?? string.Empty);
					inserttativeoptionscommand.Parameters.AddWithValue("@sessiondata", sessiondatastring ?? string.Empty);
					inserttativeoptionscommand.Parameters.AddWithValue("@productid", productIdStr);
					inserttativeoptionscommand.Parameters.AddWithValue("@saveddata", savedUploadJson ?? string.Empty);
					inserttativeoptionscommand.Parameters.AddWithValue("@useusersaved", useusersaved ?? string.Empty);
					inserttativeoptionscommand.Parameters.AddWithValue("@commondata", sessionComDataVar ?? string.Empty);
					inserttativeoptionscommand.Parameters.AddWithValue("@lastupdated", DateTime.UtcNow.ToString(m_dateTimeFormatString, new CultureInfo("en-US")));
					inserttativeoptionscommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings SetUserSettings", e);
				}
			}
		}

		public static string GetUserSettings(string userid)
		{
			lock (m_cacheLock)
			{
				try
				{
					string commandText;
					SQLiteCommand sqlitecommand;
					SQLiteDataReader reader;
					if (m_sqliteConnection != null)
					{
						commandText = "SELECT SessionDataString, SavedDataString, UseUserSaved, CommonSessionData FROM " + UserSettings_TABLE + " WHERE (UserID LIKE @userid) ";
						sqlitecommand = new SQLiteCommand(commandText, m_sqliteConnection);
						// LIKE with % on both sides matches any UserID containing the given text.
						// For example, "abc" becomes "%abc%", and it would also match a UserID
						// such as "xabcx".
						sqlitecommand.Parameters.AddWithValue("@userid", "%" + userid + "%");
						reader = sqlitecommand.ExecuteReader();
						// Only the first matching row is used, because the loop body always
						// returns.
						while (reader.Read())
						{

							// Loading a row also sets UseUserSaved, SavedUploadJson and, when
							// present, SessionComData on SmartAdvisorInformation.
							SmartAdvisorInformation.UseUserSaved = reader[UseUserSaved_COLUMN].ToString();
							SmartAdvisorInformation.SavedUploadJson = reader[SavedDataString_COLUMN].ToString();
							if (!reader[CommonSessionData_COLUMN].ToString().Equals(""))
							{

								SmartAdvisorInformation.SessionComData = JsonConvert.DeserializeObject<SessionDataController.SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
							}
							// A stored "Y" selects the saved data string. Any other value,
							// including an empty string, returns the session data string.
							if (reader[UseUserSaved_COLUMN].Equals("Y"))
							{
								return reader[SavedDataString_COLUMN].ToString();
							}
							return reader[SessionDataString_COLUMN].ToString();
						}
					}
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings GetUserSettings", e);
				}
			}
			// Reached when there is no connection, no matching row, or an exception; callers
			// receive the literal "NA".
			return "NA";
		}

		public static void GetUserSettingsCommonitems(string userid)
		{
			lock (m_cacheLock)
			{
				// Ensures an object exists before the query, so the catch block below can assign
				// defaults without a null check.
				if(SmartAdvisorInformation.SessionComData == null)
                {
					SmartAdvisorInformation.SessionComData = new SessionDataController.SessionCommonData();
				}
				try
				{
					string commandText;
					SQLiteCommand sqlitecommand;
					SQLiteDataReader reader;
					if (m_sqliteConnection != null)
					{
						commandText = "SELECT CommonSessionData FROM " + UserSettings_TABLE + " WHERE (UserID LIKE @userid) ";
						sqlitecommand = new SQLiteCommand(commandText, m_sqliteConnection);
						sqlitecommand.Parameters.AddWithValue("@userid", "%" + userid + "%");
						reader = sqlitecommand.ExecuteReader();
						// Every matching row is read, so when several UserIDs match, the last row
						// with non-empty CommonSessionData wins.
						while (reader.Read())
						{
							if (!reader[CommonSessionData_COLUMN].ToString().Equals(""))
							{

								SmartAdvisorInformation.SessionComData = JsonConvert.DeserializeObject<SessionDataController.SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
							}
						}
					}
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("UserSettings GetUserSettingsCommonitems", e);
					// A read or JSON error falls back to fixed defaults, for example auto-refresh
					// off at Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE and the classic tabs UI
					// on.
					SmartAdvisorInformation.SessionComData.LaunchCAOnStartup = true;
					SmartAdvisorInformation.SessionComData.AutoRefresh = false;
					SmartAdvisorInformation.SessionComData.AutoRefreshRate = Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
					SmartAdvisorInformation.SessionComData.ShowOnboardingOnStartUp = true;
					SmartAdvisorInformation.SessionComData.UseClassicTabsUI = true;
					SmartAdvisorInformation.SessionComData.UseModernUI = false;
				}
			}
		}

		/// <summary>
        /// Create table to track the version of the db.
        /// </summary>
		private static void CreateDatabaseVersionTable()
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection == null)
					{
						return;
					}
					// Two columns: the integer version number and a text description of the schema
					// change.
					string tableDefinition = "CREATE TABLE " + m_tableDatabaseVersion
						+ " (" + m_columnDatabaseVersion + " INTEGER, " + m_columnDescription + " TEXT " + ")";
					SQLiteCommand createTable = new SQLiteCommand(tableDefinition, m_sqliteConnection);

					createTable.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					CALogger.Instance.Error("create DatabaseVersion table", e);
				}
			}
		}

		public static void UpdateLocalUserSettings()
        {

        }

		public static void UpdateCloudUserSettings()
        {

        }
		
	}
}
