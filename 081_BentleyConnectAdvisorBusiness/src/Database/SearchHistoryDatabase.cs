using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
	/// <summary>
	/// Represents a local environment Search Recently used string database stored in an sqlite database.
	/// </summary>
	public class SearchHistoryDatabase
	{
		/// <summary>
		/// Stores Logging
		/// </summary>
		private static ILog Logger = LogManager.GetLogger(typeof(SearchHistoryDatabase));
		/// <summary>
		/// Set by Initialize. Every other member expects it to hold the full path of the database
		/// file.
		/// </summary>
		private static string m_searchHistoryDbPath;
		private static SQLiteConnection m_sqliteConnection;
		private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
		/// <summary>
		/// Every method that touches this connection takes this lock. Because the lock is
		/// re-entrant, StartupDb can call Clear without blocking itself.
		/// </summary>
		private static object m_cacheLock = new object();

		//SAM_SearchHistory table
		private const string SearchHistory_TABLE = "SearchHistory";
		private const string SearchID_COLUMN = "SearchID";
		private const string SearchString_COLUMN = "SearchString";
		private const string SearchCount_COLUMN = "SearchCount";
		private const string LastUpdated_COLUMN = "LastUpdated";

		/// <summary>
		/// Initializes the database.  If the database exists then the database will be open.  If it does not exist
		/// then the database will be created and opened.
		/// </summary>
		/// <returns>True if success and false if failure.</returns>
		public static bool Initialize()
		{
			// Unlike the favourites database, this path code has no try block, so an exception
			// here reaches the caller.
			var localApplicationDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			localApplicationDataFolderPath += Constants.AdvisoryServicePath;
			localApplicationDataFolderPath += Constants.AdvisoryServiceVersion;
			string dbPath = Path.Combine(localApplicationDataFolderPath, Constants.DbPath);
			m_searchHistoryDbPath = dbPath;
			bool bIsOpen = StartupDb();
			return bIsOpen;
		}

		/// <summary>
		/// Clears the Search History database.
		/// </summary>
		public static void Clear()
		{
			lock (m_cacheLock)
			{
				try
				{
					CloseDb();
					DeleteDb();
					// The file must be deleted after the connection closes and before it is
					// recreated, because an open connection keeps the file in use.
					CreateAndOpenDb();
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase Clear", e);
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
					if (File.Exists(m_searchHistoryDbPath))
					{

						// The file exists, open the database.
						OpenDb();

						// Check if the database is corrupt.
						if (m_sqliteConnection == null)
						{
							// It is, so clear it.
							Clear();
						}

						// Check if the table exists.
						if (!TableExists(SearchHistory_TABLE, m_sqliteConnection))
						{
							// We don't have the table, create it.
							CreateTable();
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
					Logger.Error("SearchDatabase StartupDb", e);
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
					if (File.Exists(m_searchHistoryDbPath))
					{
						File.Delete(m_searchHistoryDbPath);
					}
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase DeleteDb", e);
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
					string directory = Path.GetDirectoryName(m_searchHistoryDbPath);
					if (!Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
					}
					// CreateFile overwrites whatever is at this path and leaves an empty database
					// with no tables.
					SQLiteConnection.CreateFile(m_searchHistoryDbPath);
					OpenDb();
					if (!TableExists(SearchHistory_TABLE, m_sqliteConnection))
					{
						// Create the table.
						CreateTable();
					}
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase CreateAndOpenDb", e);
					m_sqliteConnection = null;
				}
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
					string connectionString = String.Format("Data Source={0};Version=3;", m_searchHistoryDbPath);
					m_sqliteConnection = new SQLiteConnection(connectionString);

					// Open the database connection.
					m_sqliteConnection.Open();
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase OpenDb", e);
					m_sqliteConnection = null;
				}
			}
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
					m_sqliteConnection = null;
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase CloseDb", e);
					m_sqliteConnection = null;
				}
			}
		}

		/// <summary>
		/// Creates the SearchHistory table.
		/// </summary>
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

					// SearchID is an INTEGER PRIMARY KEY. When a row is inserted with a NULL
					// SearchID, SQLite assigns a new one.
					var createAreaCommand = "CREATE TABLE " + SearchHistory_TABLE + " (" + SearchID_COLUMN + " INTEGER UNIQUE PRIMARY KEY, " + SearchString_COLUMN + " TEXT, " + SearchCount_COLUMN + " INTEGER, " + LastUpdated_COLUMN + " DATETIME )";
					SQLiteCommand createAreaSqlCommand = new SQLiteCommand(createAreaCommand, m_sqliteConnection);
					createAreaSqlCommand.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase CreateTable", e);
				}
			}
		}

		/// <summary>
		/// Set a search term in the database. Insert same row then update it
		/// </summary>
		/// <param name="searchString">Search string to set</param>
		public static void SetSearchString(string searchString)
		{
			lock (m_cacheLock)
			{
				try
				{
					if (m_sqliteConnection == null)
					{
						return;
					}
					// Doubles any single quote that is not already part of a pair, so "it's"
					// becomes "it''s". The result is stored as the text of a bound parameter, so
					// these doubled quotes end up in the saved row.
					searchString = System.Text.RegularExpressions.Regex.Replace(searchString, @"(?<!')'(?!')", "''");
					// A known string keeps its SearchID, so REPLACE overwrites that row and its
					// count goes up by one. A new string gets a NULL id, which creates a new row
					// with a count of 1.
					var replaceAreaCommand =
						"REPLACE INTO " + SearchHistory_TABLE + " (" + SearchID_COLUMN + ", " + SearchString_COLUMN + ", " + LastUpdated_COLUMN + ", " + SearchCount_COLUMN + ") VALUES((SELECT " +
						SearchID_COLUMN + " FROM " + SearchHistory_TABLE + " WHERE " + SearchString_COLUMN + " = @" + SearchString_COLUMN + "), @" + SearchString_COLUMN + ", '" +
						DateTime.UtcNow.ToString(m_dateTimeFormatString, new CultureInfo("en-US")) + "', COALESCE((SELECT " + SearchCount_COLUMN + " FROM " + SearchHistory_TABLE + " WHERE " + SearchString_COLUMN + " = @" +
						SearchString_COLUMN + "),0) +1);";

					// Replace the row if it exists otherwise insert a new one.
					SQLiteCommand insertSQL = new SQLiteCommand(replaceAreaCommand, m_sqliteConnection);
					insertSQL.Parameters.AddWithValue("@" + SearchString_COLUMN, searchString);
					int rows = insertSQL.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase SetSearchString", e);
				}
			}
		}

		/// <summary>
		/// Gets the recently used strings.
		/// </summary>
		/// <returns>List of recently used strings.</returns>
		public static List<string> GetSearchResults(string criteria)
		{
			lock (m_cacheLock)
			{
				List<string> recents = new List<string>();

				try
				{
					// Update and get the local page.
					if (m_sqliteConnection != null)
					{
						// The quotes are doubled here in the same way as in SetSearchString, so
						// that matching is done against the stored form of the text.
						criteria = criteria.Replace("'", "''");
						// Up to five matches are returned, most-used first, with ties broken by
						// the LastUpdated text. LIKE in SQLite ignores case for ASCII letters.
						var query = "SELECT " + SearchString_COLUMN + " FROM " + SearchHistory_TABLE + " WHERE (" +
						SearchString_COLUMN + " LIKE @Criteria) ORDER BY " + SearchCount_COLUMN + " COLLATE NOCASE DESC, " + LastUpdated_COLUMN + " COLLATE NOCASE DESC LIMIT 5;";

						using (SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection))
						{
							// A % or _ inside the criteria text acts as a wildcard, not as a literal
							// character.
							cmd.Parameters.AddWithValue("@Criteria", "%" + criteria + "%");
							using (SQLiteDataReader reader = cmd.ExecuteReader())
							{
								while (reader.Read())
								{
									recents.Add(reader[SearchString_COLUMN].ToString());
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("SearchDatabase GetSearchResults", e);
				}

				return recents;
			}
		}

		/// <summary>
		/// Make a request & get the Connect search service content 
		/// </summary>
		/// <returns>List of recently used words.</returns>
		/// 
		public static async Task<List<string>> GetSearchResultsFromService(string criteria)
		{
			List<string> searchedItems = new List<string>();
			// The criteria text is trimmed and lower-cased before being added to the URL as it
			// stands. criteria must not be null, because this line runs outside the try block.
			string url = Utilities.searchServiceUrl + "?searchstring=" + criteria.Trim().ToLower() + "&productid=" + Globals.CASessionInformation.ProductId.ToString() + "&source=CONNECTAdvisor";

			try
			{
				// The token is sent with a "SAML " prefix. If fetching the token or calling the
				// service fails, an empty list is returned.
				var securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.searchServiceRelyingPartyUrl);
				searchedItems = await SearchStringService.DeserializeFromSearchUrl(url, securityToken);
			}
			catch(Exception ex)
			{
				Logger.Error("SearchService GetSearchResultsFromService", ex);
			}
			return searchedItems;

		}

		public static void UpdateLocalSearchHistory()
		{
		}

		public static void UpdateCloudSearchHistory()
		{
		}
	}
}
