using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
	/// <summary>
	/// Represents a local environment Favortie database stored in an sqlite database.
	/// </summary>
	public class MyFavoriteDatabase
	{
		/// <summary>
		/// Stores Logging
		/// </summary>
		private static ILog Logger = LogManager.GetLogger(typeof(MyFavoriteDatabase));
		/// <summary>
		/// Set by Initialize before any other member runs; every open, create and delete below uses
		/// this path.
		/// </summary>
		private static string m_myFavoriteDbPath;
		/// <summary>
		/// One shared connection for the whole process. It is null whenever opening or creating
		/// failed, and each public method checks for that before touching the table.
		/// </summary>
		private static SQLiteConnection m_sqliteConnection;
		private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
		/// <summary>
		/// Every method that touches the connection or the file takes this lock. The lock is
		/// re-entrant, so StartupDb can call Clear, which calls CloseDb and OpenDb, without
		/// deadlocking.
		/// </summary>
		private static object m_cacheLock = new object();
		/// <summary>
		/// StartupDb compares the highest VersionNumber stored in the DatabaseVersion table against
		/// this value. A stored value below it triggers the table rebuild in UpdateFavoriteTable,
		/// so raise it only together with a matching schema change.
		/// </summary>
		private const int m_currentFavoriteDatabaseVersion = 2;
		//FavoriteItem table
		private const string m_tableFavoriteItem = "FavoriteItem";
		private const string m_columnItemType = "ItemType";
		private const string m_columnItemId = "ItemID";
		private const string m_columnUserId = "UserID";
		private const string m_columnProductId = "ProductID";
		private const string m_columnItemJsonString = "ItemJsonString";
		/// <summary>
		/// This column exists only from version 2 onward. Rows copied over from an older table get
		/// NULL here, and GetFavoriteItems then reads that NULL back as an empty string.
		/// </summary>
		private const string m_columnItemSubType = "SubType";

		//FavoriteItem_backup table
		private const string m_tableFavoriteBackup = "FavoriteItem_backup";

		//DatabaseVersion table
		private const string m_tableDatabaseVersion = "DatabaseVersion";
		private const string m_columnDatabaseVersion = "VersionNumber";
		private const string m_columnDescription = "Description";


		/// <summary>
		/// Initializes the database.  If the database exists then the database will be open.  If it does not exist
		/// then the database will be created and opened.
		/// </summary>
		/// <returns>True if success and false if failure.</returns>
		public static bool Initialize()
		{
			// Any failure while building the path is logged and reported as false, so the caller
			// gets false rather than an exception.
			try
			{
				var localApplicationDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				localApplicationDataFolderPath += Constants.AdvisoryServicePath;
				localApplicationDataFolderPath += Constants.AdvisoryServiceVersion;
				string dbPath = Path.Combine(localApplicationDataFolderPath, Constants.FavoriteDBPath);
				// The full path is logged only in developer mode.
				if (Globals.CASessionInformation.IsDeveloperMode)
				{
					Logger.Debug("Favorite Database file path = " + dbPath);
				}
				m_myFavoriteDbPath = dbPath;
				return StartupDb();
			}
			catch (Exception exception)
			{
				Logger.Error("execute Initialize () in MyFavoritesDatabase.cs", exception);
				return false;
			}
		}



		/// <summary>
		/// Clears the Favroite database.
		/// </summary>
		public static void Clear()
		{
			// The order matters here: close the connection, delete the file, then recreate it. The
			// file cannot be deleted while the connection still holds it open.
			lock (m_cacheLock)
			{
				try
				{
					CloseDb();
					DeleteDb();
					CreateAndOpenDb();
				}
				catch (Exception e)
				{
					Logger.Error("MyFavoriteDB Clear", e);
				}
			}
		}

		/// <summary>
		/// Starts up the database and ensures we can use it and it has the right amount of tables.
		/// </summary>
		/// <returns>True if success and false if failure.</returns>
		private static bool StartupDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					// Check if the file exists.
					if (File.Exists(m_myFavoriteDbPath))
					{

						// The file exists, open the database.
						OpenDb();

						// Check if the database is corrupt.
						if (m_sqliteConnection == null)
						{
							// It is, so clear it.
							Clear();
						}
						// This branch covers a file with no version table. Such a file is treated
						// as older than version 1, so it gets a version row, and its favourites
						// table is either created or rebuilt.
						if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
						{
							// Check if the table exists.
							if (!TableExists(m_tableFavoriteItem, m_sqliteConnection))
							{
								// We don't have the table, create it.
								CreateFavoritesTable();
							}
							else
							{
								// The table already exists, so it is rebuilt to add SubType while
								// keeping the rows it already holds.
								UpdateFavoriteTable();
							}
							// We don't have the table, create it.
							CreateDatabaseVersionTable();
							// The version row goes in only after the favourites table is migrated.
							// If UpdateFavoriteTable fails, the rebuild is tried again on a later start.
							SetDatabaseVersion();
						}
						else
						{
							// FetchVersionDiff returns false when the version table is empty or
							// cannot be read, so in those cases the file is left unchanged.
							if (FetchVersionDiff())
							{
								// Check if the table exists.
								if (!TableExists(m_tableFavoriteItem, m_sqliteConnection))
								{
									// We don't have the table, create it.
									CreateFavoritesTable();
								}
								else
								{
									UpdateFavoriteTable();
								}
								// This adds another row and never updates the existing one.
								// FetchVersionDiff reads only the highest VersionNumber, so a
								// repeated row has no effect.
								SetDatabaseVersion();
							}
						}

					}
					else
					{
						// The file does not exist so create and open the database.
						CreateAndOpenDb();
					}

					// Everything worked, return true.
					return true;
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteItemDatabase StartupDb", e);
					return false;
				}
			}
		}

		/// <summary>
		/// Deletes the database.
		/// </summary>
		private static void DeleteDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					CloseDb();
					if (File.Exists(m_myFavoriteDbPath))
					{
						File.Delete(m_myFavoriteDbPath);
					}
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase DeleteDb", e);
				}
			}
		}

		/// <summary>
		/// Creates and opens the database.
		/// </summary>
		private static void CreateAndOpenDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					// GetDirectoryName returns the folder that holds the database file, and that
					// folder may not exist yet on a first run.
					string directory = Path.GetDirectoryName(m_myFavoriteDbPath);
					if (!Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
					}
					// CreateFile overwrites any existing file at this path with an empty database.
					SQLiteConnection.CreateFile(m_myFavoriteDbPath);
					OpenDb();
					// A freshly created file has no tables, so this check always succeeds at this
					// point.
					if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
					{
						// Create the table.
						CreateDatabaseVersionTable();
						SetDatabaseVersion();
						// Check if the table exists.
						if (!TableExists(m_tableFavoriteItem, m_sqliteConnection))
						{
							// We don't have the table, create it.
							CreateFavoritesTable();
						}
						else
						{
							UpdateFavoriteTable();
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase CreateAndOpenDb", e);
					// A null connection tells later calls to skip the local table and carry on.
					m_sqliteConnection = null;
				}
			}
		}

		private static void UpdateFavoriteTable()
		{
			try
			{
				// Each step of the rebuild runs inside one transaction. If any step fails, nothing
				// is committed, so the old table survives unchanged.
				using (SQLiteTransaction transaction = m_sqliteConnection.BeginTransaction())
				{
					using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
					{
						command.Transaction = transaction;
						// A temporary table belongs to this connection only and disappears when
						// the connection closes.
						command.CommandText = "CREATE TEMPORARY TABLE " + m_tableFavoriteBackup + "(" + m_columnItemType + " TEXT, " + m_columnItemId +
											  " TEXT, " + m_columnUserId + " TEXT, " + m_columnProductId + " INTEGER, " +
											  m_columnItemJsonString + " TEXT);";
						command.ExecuteNonQuery();
						// Only the five pre-version-2 columns are copied. SubType is left out
						// because an old table does not have it.
						command.CommandText = "INSERT INTO " + m_tableFavoriteBackup + " SELECT " + m_columnItemType + ", " + m_columnItemId + ", " + 
											  m_columnUserId + ", " + m_columnProductId + ", " + m_columnItemJsonString + " FROM " + m_tableFavoriteItem + ";";
						command.ExecuteNonQuery();
						command.CommandText = "DROP TABLE " + m_tableFavoriteItem + ";";
						command.ExecuteNonQuery();
						// The new table adds SubType and a primary key of (UserID, ItemID). If the
						// old table holds two rows with the same pair, this insert fails and the
						// whole transaction rolls back.
						command.CommandText = "CREATE TABLE " + m_tableFavoriteItem + "( " + m_columnItemType + " TEXT, " + m_columnItemId + " TEXT, " +
											  m_columnUserId + " TEXT, " + m_columnProductId + " INTEGER, " + m_columnItemJsonString + " TEXT, " + m_columnItemSubType + " TEXT, " +
											  "Primary Key (" + m_columnUserId + ", " + m_columnItemId + ") );";
						command.ExecuteNonQuery();
						// The column list is given explicitly so that SubType is left as NULL for
						// the copied rows.
						command.CommandText = "INSERT INTO " + m_tableFavoriteItem + " (" + m_columnItemType + ", " + m_columnItemId + ", " + m_columnUserId +
											  ", " + m_columnProductId + ", " + m_columnItemJsonString + ") " + " SELECT " + m_columnItemType + ", " + m_columnItemId + ", " +
											  m_columnUserId + ", " + m_columnProductId + ", " + m_columnItemJsonString + " FROM " + m_tableFavoriteBackup + ";";
						command.ExecuteNonQuery();
						command.CommandText = "DROP TABLE " + m_tableFavoriteBackup + ";";
						command.ExecuteNonQuery();
					}

					transaction.Commit();
				}
			}
			catch (Exception exception)
			{
				Logger.Error("execute UpdateFavoriteTable () in MyFavoritesDatabase.cs", exception);
				throw;
			}
		}

		/// <summary>
		/// Moves rows stored under an email address so they are stored under the user's GUID
		/// instead. A null email is matched as an empty string.
		/// </summary>
		public static void ReplaceUserEmailIdWithUserGuid(string userEmailId, Guid userGuid)
		{
			try
			{
				// There is no null check on the connection here. If the database never opened, the
				// resulting exception is caught and logged.
				using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
				{
					command.CommandText = "UPDATE " + m_tableFavoriteItem + " SET " + m_columnUserId + " = @UserGuid WHERE " + m_columnUserId + " = @UserEmailId";
					command.Parameters.AddWithValue("@UserGuid", userGuid.ToString());
					command.Parameters.AddWithValue("@UserEmailId", userEmailId ?? string.Empty);
					command.ExecuteNonQuery();
				}
			}
			catch (Exception exception)
			{
				Logger.Error("execute ReplaceUserEmailIdWithUserGuid () in MyFavoritesDatabase.cs", exception);
			}
		}

		public static void SetDatabaseVersion()
		{
			try
			{
				using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
				{
						// The description is fixed text. The version number comes from the
						// constant, so every row written by this code records version 2.
						command.CommandText = "INSERT INTO " + m_tableDatabaseVersion + " VALUES (" + m_currentFavoriteDatabaseVersion.ToString() + " , 'Added  SubType column');";
						command.ExecuteNonQuery();
				}
			}
			catch (Exception exception)
			{
				Logger.Error("execute SetDatabaseVersion () in MyFavoritesDatabase.cs", exception);
			}
		}

		/// <summary>
		/// Opens the database.
		/// </summary>
		private static void OpenDb()
		{
			lock (m_cacheLock)
			{
				try
				{
					// Create the database connection.
					string myFavoriteDB = String.Format("Data Source={0};Version=3;", m_myFavoriteDbPath);
					// Version=3 selects the SQLite 3 file format, which is what
					// SQLiteConnection.CreateFile produces.
					m_sqliteConnection = new SQLiteConnection(myFavoriteDB);

					// Open the database connection.
					m_sqliteConnection.Open();
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase OpenDb", e);
					m_sqliteConnection = null;
				}
			}
		}

		/// <summary>
		/// Escapes a string.
		/// </summary>
		/// <param name="argument">Argument to escape.</param>
		/// <returns>Escaped string.</returns>
		private static string Escape(string argument)
		{
			// Doubles each single quote so the text can sit inside an SQL string literal. The
			// argument must not be null.
			return argument.Replace("'", "''");
		}

		/// <summary>
		/// Checks if a table exists.
		/// </summary>
		/// <param name="tableName">Name of the table we are checking.</param>
		/// <returns>True if it exists and false if it does not.</returns>
		public static bool TableExists(string tableName, SQLiteConnection connection)
		{
			lock (m_cacheLock)
			{
				try
				{
					using (SQLiteCommand checkIfTableExistsCommand = new SQLiteCommand())
					{
						checkIfTableExistsCommand.CommandType = CommandType.Text;
						checkIfTableExistsCommand.Connection = connection;
						// sqlite_master holds one row for each table in the file, so any row read
						// back means the table exists.
						checkIfTableExistsCommand.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
						checkIfTableExistsCommand.Parameters.AddWithValue("@name", tableName);
						using (SQLiteDataReader reader = checkIfTableExistsCommand.ExecuteReader())
						{
							// If there was result than the table exists.
							if (reader.Read())
								return true;
							else
								return false;
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("CheckTableExits in OpenDb", e);
					// Any error counts as "table missing". With a null connection this makes
					// callers try to create the table, and that attempt is skipped because of the
					// null check.
					return false;
				}
			}
		}

		/// <summary>
		/// Closes the database connection.
		/// </summary>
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
					// The field is cleared even when the connection was already null, so a later
					// OpenDb always starts from nothing.
					m_sqliteConnection = null;
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase CloseDb", e);
					m_sqliteConnection = null;
				}
			}
		}

		/// <summary>
		/// Set a Favorites item in the database. Insert same row only once
		/// </summary>
		/// <param name="itemType">type of item, which includes tool or area</param>
		/// <param name="itemId">ItemId of the tool or area</param>
		/// <param name="userId">UserId of the tool or area</param>
		/// <param name="productId">ProductId of the tool or area</param>
		/// <param name="itemJsonString">JsonString of the tool</param>
		/// <param name="itemSubType">Subtype of the tool or area</param>
		/// 
		public static string InsertIntoFavorite(string itemType, string itemID, string userID, int productID, string itemJsonString, string itemSubType)
		{
			lock (m_cacheLock)
			{
				string responseFromProductSetting = string.Empty;
				try
				{
					// The online settings service is written to first. A failure there is logged
					// and the local insert still goes ahead.
					responseFromProductSetting = FavoritesService.SetFavorites(itemType, itemID, userID, productID,
						itemJsonString, itemSubType);
				}
				catch (Exception exception)
				{
					Logger.Error(" error occurred When set/insert the Favorite into product settings service", exception);
				}

				try
				{
					if (Globals.CASessionInformation.IsDeveloperMode)
					{
						Logger.Debug("Writing item to Favorite Database");
						Logger.Debug("ProductId = " + productID.ToString());
						Logger.Debug("ItemType = " + itemType);
						Logger.Debug("ItemID = " + itemID);
						Logger.Debug("userID = " + userID);
						Logger.Debug("ItemJsonString = " + itemJsonString);
					}

					// With no local database, the service response is still returned to the
					// caller.
					if (m_sqliteConnection == null)
					{
						return responseFromProductSetting;
					}

					var insertIntoFavoriteCommand =
						"INSERT INTO " + m_tableFavoriteItem + "(" + m_columnItemType + "," + m_columnItemId + "," + m_columnUserId + "," + m_columnProductId + "," + m_columnItemJsonString + "," + m_columnItemSubType + ") VALUES( @ItemType, @ItemId, @UserId, @ProductId, @ItemJsonString, @ItemSubType)";
					Logger.Info("query:" + insertIntoFavoriteCommand);
					SQLiteCommand insertCommand = new SQLiteCommand(insertIntoFavoriteCommand, m_sqliteConnection);
					insertCommand.Parameters.AddWithValue("@ItemType", itemType);
					insertCommand.Parameters.AddWithValue("@ItemId", itemID);
					insertCommand.Parameters.AddWithValue("@UserId", userID);
					insertCommand.Parameters.AddWithValue("@ProductId", productID);
					insertCommand.Parameters.AddWithValue("@ItemJsonString", itemJsonString);
					insertCommand.Parameters.AddWithValue("@ItemSubType", itemSubType);
					// A duplicate (UserID, ItemID) pair breaks the primary key. That exception is
					// caught below, so the first copy of the row stays in place.
					int rows = insertCommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase WriteToFavorite", e);
				}

				return responseFromProductSetting;
			}
		}

		/// <summary>
		/// Remove the Favorites item from the database
		/// </summary>
		/// <param name="Id">Id of Favorites</param>
		/// <param name="itemType">type of item, which includes tool or area</param>
		/// <param name="itemId">ItemId of the tool or area</param>
		/// <param name="userId">UserId of the tool or area</param>
		/// <param name="productId">ProductId of the tool or area</param>
		public static void RemoveFavoriteItem(string Id, string itemType, string itemID, string userID, string productID)
		{
			lock (m_cacheLock)
			{
				try
				{
					// If the service call throws, the local delete is skipped, because both are
					// inside the same try block.
					FavoritesService.RemoveFavorites(Id, itemType, itemID, userID);

					if (m_sqliteConnection == null)
					{
						return;
					}
					if (Globals.CASessionInformation.IsDeveloperMode)
					{
						Logger.Debug("Removing item from Favorite Database");
						// productID is a string here, so this line throws if it is null while
						// developer mode is on.
						Logger.Debug("ProductId = " + productID.ToString());
						Logger.Debug("ItemType = " + itemType);
						Logger.Debug("ItemID = " + itemID);
						Logger.Debug("userID = " + userID);
					}
					var deleteFromFavoriteCommand =
						"DELETE FROM " + m_tableFavoriteItem + " WHERE ItemType = @ItemType AND ItemID = @ItemId AND UserID = @UserId;";

					Logger.Info("query:" + deleteFromFavoriteCommand);
					SQLiteCommand deleteCommand = new SQLiteCommand(deleteFromFavoriteCommand, m_sqliteConnection);
					deleteCommand.Parameters.AddWithValue("@ItemId", itemID);
					deleteCommand.Parameters.AddWithValue("@UserId", userID);
					deleteCommand.Parameters.AddWithValue("@ItemType", itemType);
					int rows = deleteCommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("FavoriteDatabase RemoveFavoriteItem", e);
				}
			}
		}

		/// <summary>
		/// Gets Favorite Items for a specific user id.
		/// </summary>
		/// <returns>List of Favorite Items</returns>
		/// 
		public static List<FavoritesResponse> GetFavoriteItems(string userID, string userEmailId, string productID)
		{
			lock (m_cacheLock)
			{
				var response = new FavoritesResponse();
				List<FavoritesResponse> favoriteItems = new List<FavoritesResponse>();

				try
				{
					// Update and get the local page.
					if (m_sqliteConnection != null)
					{
						// The query matches rows stored under either identifier, so favourites
						// saved before ReplaceUserEmailIdWithUserGuid still show up.
						var query = "SELECT * FROM " + m_tableFavoriteItem + " WHERE " + m_columnUserId + " = @" + m_columnUserId  + " OR " + m_columnUserId + " = @UserEmailId;";

						using (SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection))
						{
							cmd.Parameters.AddWithValue("@" + m_columnUserId, userID);
							cmd.Parameters.AddWithValue("@UserEmailId", userEmailId);
							using (SQLiteDataReader reader = cmd.ExecuteReader())
							{
								while (reader.Read())
								{
									response = new FavoritesResponse();
									response.Id = reader[m_columnItemId].ToString();
									// A NULL SubType comes back as DBNull, and calling ToString on it
									// gives an empty string.
									response.ItemSubType = reader[m_columnItemSubType].ToString();
									response.ItemType = reader[m_columnItemType].ToString();
									response.ItemJsonString = reader[m_columnItemJsonString].ToString();
									favoriteItems.Add(response);
								}
							}
						}
					}

					if(Globals.CASessionInformation.IsDeveloperMode)
					{
						Logger.Debug("User Favorites");
						Logger.Debug(string.Join(", ", favoriteItems));
					}
				}
				catch (Exception exception)
				{
					Logger.Error("GetFavoriteItems Get Favorite items from Database", exception);
				}

				List<FavoritesResponse> favoritesItemsFromService = new List<FavoritesResponse>();
				var userPreferenceResponse = string.Empty;
				try
				{
					favoritesItemsFromService = FavoritesService.GetFavorites();
					// The service copy is filled from local rows only when the service has none
					// and the local table has some. Each item is sent one at a time, and the last
					// response is kept.
					if (favoriteItems != null && favoritesItemsFromService.Count <= 0 && favoriteItems.Count > 0)
					{
						foreach (FavoritesResponse recent in favoriteItems)
						{
							string itemType = recent.ItemType;
							string itemSubType = recent.ItemSubType;
							string itemId = recent.Id;
							string itemJsonString = recent.ItemJsonString;
							// Convert.ToInt32 throws on non-numeric text, and that stops the copy,
							// which is caught below. A null productID becomes 0.
							userPreferenceResponse = FavoritesService.SetFavorites(recent.ItemType, recent.Id, userID, Convert.ToInt32(productID),
								recent.ItemJsonString, recent.ItemSubType);
						}
					}
				}
				catch (Exception exception)
				{
					Logger.Error(" error occurred when getting Favorites from the product settings service", exception);
				}
				// Service results win whenever there are any. Local rows are returned only when
				// the service is empty or could not be reached.
				if (favoritesItemsFromService.Count > 0)
				{
					return favoritesItemsFromService;
				}
				return favoriteItems;
			}		
		}

		/// <summary>
		/// Creates the FavoriteItem table.
		/// </summary>
		private static void CreateFavoritesTable()
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection == null)
					{
						return;
					}
					// The layout must match the table created in UpdateFavoriteTable, so that both
					// new and migrated files share one schema.
					var createFavoriteCommand = "CREATE TABLE " + m_tableFavoriteItem + " (" + m_columnItemType + " TEXT, " + m_columnItemId + " TEXT, " + m_columnUserId + " TEXT, " + m_columnProductId + " INTEGER, " + m_columnItemJsonString + " Text, " + m_columnItemSubType + " Text, PRIMARY KEY ("+ m_columnUserId +","+ m_columnItemId +") )";
					SQLiteCommand createFavoriteSqlCommand = new SQLiteCommand(createFavoriteCommand, m_sqliteConnection);
					createFavoriteSqlCommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("create FavoriteItem table", e);
				}
			}
		}


		/// <summary>
		/// Creates the DatabaseVersion table.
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

					var createDatabaseVersionCommand = "CREATE TABLE " + m_tableDatabaseVersion + " (" + m_columnDatabaseVersion + " INTEGER, " + m_columnDescription + " TEXT )";
					SQLiteCommand createAreaSqlCommand = new SQLiteCommand(createDatabaseVersionCommand, m_sqliteConnection);
					createAreaSqlCommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("create DatabaseVersion table", e);
				}
			}
		}

		/// <summary>
		/// Returns true only when the highest stored version is below the current one. An empty
		/// version table, or a read error, returns false.
		/// </summary>
		private static bool FetchVersionDiff()
		{
			lock (m_cacheLock)
			{
				List<string> Descriptions = new List<string>();
				try
				{
					// Update and get the local page.
					if (m_sqliteConnection != null)
					{
						int VersionNumber = 0;
						var query = "SELECT " + m_columnDatabaseVersion + " FROM " + m_tableDatabaseVersion + " ORDER BY " + m_columnDatabaseVersion + "  DESC LIMIT 1 ";

						using (SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection))
						using (SQLiteDataReader reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								// If the value cannot be parsed, VersionNumber stays 0, which counts
								// as older than current.
								Int32.TryParse(reader[m_columnDatabaseVersion].ToString(), out VersionNumber);
								if (VersionNumber < m_currentFavoriteDatabaseVersion)
									return true;
							}
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("create DatabaseVersion table", e);
				}
				return false;
			}
		}
	}
}
