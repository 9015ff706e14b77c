namespace Bentley.Connect.Client.PrefSyncAPI
{
    using Bentley.Connect.Client.PrefSyncAPI.Models;
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using Bentley.Select.Shareable.Logging.V1;

    /// <summary>
    /// DBManagerHelper is a class which encapsulates all functions which helps interact with local database file residing inside cache folder
    /// The class provides methods which helps insert/select/update/delete rows from the database store
    /// </summary>
    public class DBManagerHelper
    {
        /// <summary>
        /// One lock shared by every instance and by GetHelper, so all writes to the database file
        /// from this process run one at a time.
        /// </summary>
        private static object dblock = new object();

        /// <summary>
        /// Static, so each call to GetHelper replaces the connection string for every helper
        /// already handed out; all instances always point at the most recently given path.
        /// </summary>
        private static string m_connectionString;

        /// <summary>
        /// Private constructor, instances are created through GetHelper
        /// </summary>
        private DBManagerHelper()
        {
        }

        /// <summary>
        /// Destructor to free instantiated static object of DBManager during application cleanup
        /// </summary>
        ~DBManagerHelper()
        {
        }

        /// <summary>
        /// Initializes DBManagerHelper and creates database file in the given path
        /// <param name="dbFullPath">Path to folder where database file should be created and stored</param>
        /// <returns>DBManagerHelper</returns>
        /// </summary>
        internal static DBManagerHelper GetHelper(string dbFullPath)
        {
            // Declared outside the lock but only assigned inside it, and only when the file has to
            // be created.
            string directoryName;
            lock (dblock)
            {
                try
                {
                    // An existing file is left as is; only a missing file causes the folder and an
                    // empty database to be created.
                    if (!File.Exists(dbFullPath))
                    {
                        // Extracting directory
                        directoryName = new FileInfo(dbFullPath).Directory.FullName;
                        
                        // Creating directory and database
                        if (!Directory.Exists(directoryName))
                        {
                            // CreateDirectory also creates any missing parent folders, so a deeply
                            // nested cache path works on first run.
                            Directory.CreateDirectory(directoryName);
                        }

                        // Creating file doesn't write anything in the file
                        SQLiteConnection.CreateFile(dbFullPath);
                    }

                    // Generate Connection String using path given
                    m_connectionString = string.Format("Data Source={0};foreign keys=true;Version=3;", Path.GetFullPath(dbFullPath));
                    // Every call returns a new instance, but they share the static lock and
                    // connection string, so all instances behave the same.
                    return new DBManagerHelper();
                }
                catch (Exception)
                {
                    // Any failure (bad path, no permission, locked file) yields null rather than
                    // an exception, so callers must check the result before use.
                    return null;
                }
            }
        }

        /// <summary>
        /// DBCall which inserts into ProfileRegistrationApps table
        /// <param name="userId">Unique User Id of logged in iModel hub user </param>
        /// <param name="productID">Unique ProductID of the Product </param>
        /// <param name="productVersion">Unique Version of the Product </param>
        /// <param name="projectId">Unique Id of the Project </param>
        /// <returns>True if insert successful else false</returns>
        /// </summary>
        internal bool InsertIntoRegistrationTable(string userId, string productID, string productVersion, string projectId)
        {
            // Runs before the lock is taken. A null userId, productID or productVersion counts as
            // invalid, so the insert is refused. projectId is not checked and may be null.
            if (DBUtilities.HasSpecialCharacters(new System.Collections.Generic.List<object> { userId, productID, productVersion }))
            {
                // Rejected input is not logged; false here cannot be told apart from a database
                // failure.
                return false;
            }

            // Each call opens and closes its own connection; the lock keeps this process's
            // connections from overlapping on the file.
            lock (dblock)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // Opened database file and inserting into all tables using an atomic command inside a using block
                            command.CommandText = "INSERT INTO " + DBTable.ProfileRegistrationApps.ToString() +
                                " (UserID, ProductID, ProductVersion, ProjectID) " +
                                "VALUES (@userIDParam, @appNameParam, @appVersionParam, @projectId)";
                            // Values go in as parameters, so quotes or other characters in them
                            // never change the SQL text.
                            command.Parameters.Add(new SQLiteParameter("@userIDParam") { Value = userId });
                            command.Parameters.Add(new SQLiteParameter("@appNameParam") { Value = productID });
                            command.Parameters.Add(new SQLiteParameter("@appVersionParam") { Value = productVersion });
                            command.Parameters.Add(new SQLiteParameter("@projectId") { Value = projectId });
                            // A constraint or foreign key violation (foreign keys are on in the
                            // connection string) throws here and ends up as a false return.
                            command.ExecuteNonQuery();
                        }

                        connection.Close();
                    }

                    // True only means no exception was thrown; the affected row count is not
                    // checked.
                    return true;
                }
                catch (Exception e)
                {
                    // Only the message is logged, at Debug level; the exception is swallowed and
                    // the caller just sees false.
                    LoggerManager.GetLogger().Debug("Insert on Registration Table threw an Exception : {0}", e.Message);
                }
            }

            return false;
        }
        
        /// <summary>
        /// DBCall which inserts into ProfileRegistrationFiles table
        /// <param name="file">Entity object PrefFileDBEntity which contains information regarding File </param>
        /// <returns>True if insert successful else false</returns>
        /// </summary>
        internal bool InsertIntoFileTable(PrefFileDBEntity file)
        {
            // All four fields must be non-null and free of the characters in
            // DBUtilities.SPECIAL_CHARS. A relative path containing '/' is therefore refused,
            // although '\' is allowed.
            if (DBUtilities.HasSpecialCharacters(new System.Collections.Generic.List<object> { file.PrefId, file.FileId, file.ETag, file.RelFilePath }))
            {
                return false;
            }

            lock (dblock)
            {
                try
                {
                    // Opened database file and inserting into all tables using an atomic command inside a using block
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // The table name comes from the DBTable enum name, so renaming an enum
                            // member renames the table the SQL targets.
                            command.CommandText = "INSERT INTO " + DBTable.ProfileRegistrationFiles.ToString() +
                                " (PrefID, FileID, ETag, RelFilePath) " +
                                "VALUES (@prefIDParam, @fileIDParam, @eTagParam, @relFilePathParam)";
                            command.Parameters.Add(new SQLiteParameter("@prefIDParam") { Value = file.PrefId });
                            command.Parameters.Add(new SQLiteParameter("@fileIDParam") { Value = file.FileId });
                            command.Parameters.Add(new SQLiteParameter("@eTagParam") { Value = file.ETag });
                            command.Parameters.Add(new SQLiteParameter("@relFilePathParam") { Value = file.RelFilePath });
                            command.ExecuteNonQuery();
                        }

                        connection.Close();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Debug("Insert on FilePref Table threw an Exception : {0}", e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// DBCall which inserts into ProfileJobsQueue table
        /// <param name="job">Entity object PrefJobDBEntity which contains information regarding Job </param>
        /// <returns>True if insert successful else false</returns>
        /// </summary>
        internal bool EnqueueJob(PrefJobDBEntity job)
        {
            // FilePaths and Action are not part of this check; only the identifying fields are.
            if (DBUtilities.HasSpecialCharacters(new System.Collections.Generic.List<object> { job.UserGuid, job.ProductId, job.ProductVersion, job.ProjectId }))
            {
                return false;
            }

            lock (dblock)
            {
                try
                {
                    // Opened database file and inserting into all tables using an atomic command inside a using block
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // Jobs are identified later by JobTimeStamp (see DeleteData), so the
                            // timestamp format written here must match the one DeleteData builds.
                            command.CommandText = "INSERT INTO " + DBTable.ProfileJobsQueue.ToString() +
                                " (UserID, ProductID, ProductVersion, SyncJobAction, JobTimeStamp, ProjectID, FilePaths) " +
                                "VALUES (@userIDParam, @productIDParam, @productVersionParam, @syncJobActionParam, @jobTimeStampParam, @projectIDParam, @filePathsParam)";
                            command.Parameters.Add(new SQLiteParameter("@userIDParam") { Value = job.UserGuid });
                            command.Parameters.Add(new SQLiteParameter("@productIDParam") { Value = job.ProductId });
                            command.Parameters.Add(new SQLiteParameter("@productVersionParam") { Value = job.ProductVersion });
                            // Stored as the enum member name, so renaming an action member breaks
                            // reading back rows already queued.
                            command.Parameters.Add(new SQLiteParameter("@syncJobActionParam") { Value = job.Action.ToString() });

                            // Inserting job date and time at start of job and DateTime always has fraction of seconds which need to be trimmed
                            command.Parameters.Add(new SQLiteParameter("@jobTimeStampParam") { Value = DBUtilities.GetRightDateTimeFormat(DateTime.Now) });
                            // Unlike the other fields, ProjectId being null would already have
                            // been rejected above.
                            command.Parameters.Add(new SQLiteParameter("@projectIDParam") { Value = job.ProjectId });
                            // The path list is packed into one text column by DBManager; reading
                            // it back depends on the same encoding.
                            command.Parameters.Add(new SQLiteParameter("@filePathsParam") { Value = DBManager.ConvertFilePathListToDBString(job.FilePaths) });
                            command.ExecuteNonQuery();
                        }

                        connection.Close();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Debug("Insert on Jobs Table threw an Exception : {0}", e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// DBCall which updates the ProfileRegistrationApps table 
        /// <param name="userID">UserID of the application registration entry which needs to be updated </param>
        /// <param name="productID">ProductID of the application registration entry which needs to be updated </param>
        /// <param name="productVersion">Version of the application registration entry which needs to be updated </param>
        /// <param name="selectionCriteria">Selection criteria which the application should use to compare values against the table</param>
        /// <param name="toBeUpdated">Value to be updated</param>
        /// <returns>True if update is successful else False</returns>
        /// </summary>
        internal bool UpdateRegistrationTable(string userID, string productID, string productVersion, string projectID, SelectionCriteria selectionCriteria, object toBeUpdated)
        {
            // Only product ID and version are checked here. A null userID or projectID makes the
            // WHERE match no rows (NULL never equals), and the method still returns true.
            if (string.IsNullOrEmpty(productID) || string.IsNullOrEmpty(productVersion))
            {
                return false;
            }

            lock (dblock)
            {
                try
                {
                    // Opened database file and Update into registration table using an atomic command inside a using block
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            string header = string.Empty;

                            // Switch on EnumUpdate criteria
                            switch (selectionCriteria)
                            {
                                // Each case decides which column name goes into the SET clause;
                                // only these fixed names ever reach the SQL text, while the value
                                // is always a parameter.
                                case SelectionCriteria.PrefID:
                                    // toBeUpdated.ToString() throws for null, and the catch below
                                    // turns that into false.
                                    if (DBUtilities.HasSpecialCharacters(toBeUpdated.ToString()))
                                    {
                                        return false;
                                    }

                                    header = "PrefID";
                                    break;

                                case SelectionCriteria.LastSynchronized:
                                    if (toBeUpdated == null)
                                    {
                                        return false;
                                    }

                                    header = "LastSynchronized";
                                    break;

                                case SelectionCriteria.Status:
                                    if (toBeUpdated == null)
                                    {
                                        return false;
                                    }

                                    header = "Status";
                                    break;

                                case SelectionCriteria.LocalFolderPath:
                                    // The folder must already exist on disk when the update is
                                    // made, otherwise nothing is written.
                                    if (toBeUpdated == null || !Directory.Exists(toBeUpdated.ToString()))
                                    {
                                        return false;
                                    }

                                    header = "LocalFolderPath";
                                    break;

                                default:
                                    // Unsupported criteria return false without touching the
                                    // database.
                                    return false;
                            }

                            // Example: criteria Status gives "UPDATE ProfileRegistrationApps SET
                            // Status=@toBeUpdatedParam WHERE ProductID=... AND ProjectID=...".
                            command.CommandText = "UPDATE " + DBTable.ProfileRegistrationApps.ToString() +
                                                string.Format(" SET {0}=@toBeUpdatedParam ", header) +
                                                       "WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam AND UserID=@userIDParam AND ProjectID=@projectIDParam";

                            // Providing Command Parameters
                            command.Parameters.Add(new SQLiteParameter("@toBeUpdatedParam") { Value = toBeUpdated });
                            command.Parameters.Add(new SQLiteParameter("@productIDParam") { Value = productID });
                            command.Parameters.Add(new SQLiteParameter("@productVersionParam") { Value = productVersion });
                            command.Parameters.Add(new SQLiteParameter("@userIDParam") { Value = userID });
                            command.Parameters.Add(new SQLiteParameter("@projectIDParam") { Value = projectID });
                            command.ExecuteNonQuery();
                        }

                        connection.Close();
                    }

                    // Also true when no row matched, because the row count is not inspected.
                    return true;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Debug("Update Registration Table Threw Error {0}", e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// DBCall which updates the ProfileRegistrationFiles table 
        /// <param name="file">Entity object PrefFileDBEntity which contains information regarding File </param>
        /// <param name="selectionCriteria">Selection criteria which the application should use to compare values against the table</param>
        /// <returns>True if update is successful else False</returns>
        /// </summary>
        internal bool UpdateFileTable(PrefFileDBEntity file, SelectionCriteria selectionCriteria)
        {
            // Rows are updated by FileID alone, so a file without one cannot be matched.
            if (file.FileId == null)
            {
                return false;
            }

            // Placeholder only; every case that reaches the SQL overwrites it with a string.
            object toBeUpdated = new object();
            lock (dblock)
            {
                try
                {
                    // Opened database file and Update into file table using an atomic command inside a using block
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            string header = string.Empty;

                            // Switch on EnumUpdate criteria
                            switch (selectionCriteria)
                            {
                                // Empty values are refused so an update can't blank out the ETag
                                // or path.
                                case SelectionCriteria.Etag:
                                    if (string.IsNullOrEmpty(file.ETag))
                                    {
                                        return false;
                                    }

                                    header = "ETag";
                                    toBeUpdated = file.ETag;
                                    break;

                                case SelectionCriteria.RelFilePath:
                                    if (string.IsNullOrEmpty(file.RelFilePath))
                                    {
                                        return false;
                                    }

                                    header = "RelFilePath";
                                    toBeUpdated = file.RelFilePath;
                                    break;

                                default:
                                    // Criteria that don't belong to the file table are refused.
                                    return false;
                            }

                            command.CommandText = "UPDATE " + DBTable.ProfileRegistrationFiles.ToString() +
                                                string.Format(" SET {0}=@toBeUpdatedParam ", header) +
                                                       " WHERE FileID=@fileIDParam";

                            // Providing Command Parameters
                            command.Parameters.Add(new SQLiteParameter("@toBeUpdatedParam") { Value = toBeUpdated });
                            command.Parameters.Add(new SQLiteParameter("@fileIDParam") { Value = file.FileId });
                            command.ExecuteNonQuery();
                        }

                        connection.Close();
                    }

                    // True even when no row has this FileID.
                    return true;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Debug("Update FileSync Table Threw Error {0}", e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// DBCall which selects from any table depending on given selection criteria
        /// <param name="tableName">Name of Table from DBTables</param>
        /// <param name="selectionCriteria">Selection criteria which the application should use to compare values against the table</param>
        /// <param name="queryData">Data to be queried based on selection criteria</param>
        /// <returns>Returns data selected from query in DataTable object</returns>
        /// </summary>
        internal DataTable SelectData(DBTable tableName, SelectionCriteria currentSelection, string queryData)
        {
            // The read takes no lock, so it can run while another thread holds dblock for a write;
            // SQLite's own file locking is all that orders them.
            DataTable data = new DataTable();
            string queryStatement = "SELECT * FROM " + tableName.ToString();
            System.Collections.Generic.List<SQLiteParameter> parameters = new System.Collections.Generic.List<SQLiteParameter>();

            // All is the only criterion that may come without data; it falls to the default case
            // and reads the whole table.
            if (currentSelection != SelectionCriteria.All && queryData == null)
            {
                // Do not execute query without query data
                return null;
            }

            try
            {
                // Opened database file and read from whole table using an atomic command inside a using block
                using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                {
                    connection.Open();

                    // Depending upon the selction criteria queryData objects are split or parsed and appripriate statements are added to the query
                    switch (currentSelection)
                    {
                        // Composite keys arrive as one string joined by '*'. Example:
                        // "1234*10.0.0*user*proj" splits into product ID, version, user ID and
                        // project. Too few parts throw IndexOutOfRange, which the catch turns into
                        // null.
                        case SelectionCriteria.ProductIDProductVersion:
                        case SelectionCriteria.ProductIDProductVersionUserID: 
                        case SelectionCriteria.ProductIDProductVersionUserIDProjectID:
                            string[] splitValues = queryData.Split('*');
                            
                            if (currentSelection == SelectionCriteria.ProductIDProductVersionUserID)
                            {
                                // Append Query string with user id value
                                queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam AND UserID=@userIDParam;";
                                parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                                parameters.Add(new SQLiteParameter("@userIDParam") { Value = splitValues[2] });
                            }
                            else if(currentSelection == SelectionCriteria.ProductIDProductVersionUserIDProjectID)
                            {
                                // Append Query string with project id value
                                queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam AND UserID=@userIDParam AND ProjectID=@projectIDParam;";
                                parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                                parameters.Add(new SQLiteParameter("@userIDParam") { Value = splitValues[2] });
                                parameters.Add(new SQLiteParameter("@projectIDParam") { Value = splitValues[3] });
                            }
                            else
                            {
                                queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam;";
                                parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                            }
                            break;
                        // The enum member name is used directly as the column name, so the member
                        // name and the column name must match.
                        case SelectionCriteria.UserID:
                            queryStatement += string.Format(" WHERE {0}=@queryDataParam;", currentSelection.ToString());
                            parameters.Add(new SQLiteParameter("@queryDataParam") { Value = queryData });
                            break;
                        case SelectionCriteria.PrefID:
                        case SelectionCriteria.FileID:
                        case SelectionCriteria.RelFilePath:
                            queryStatement += string.Format(" WHERE {0}=@queryDataParam;", currentSelection.ToString());
                            parameters.Add(new SQLiteParameter("@queryDataParam") { Value = queryData });
                            break;
                        // Any other criterion, All included, adds no WHERE clause and returns
                        // every row.
                        default:
                            break;
                    }

                    SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(queryStatement, connection);
                    dataAdapter.SelectCommand.Parameters.AddRange(parameters.ToArray());
                    // The builder is not used by Fill; the adapter is only read from.
                    SQLiteCommandBuilder builder = new SQLiteCommandBuilder(dataAdapter);

                    dataAdapter.Fill(data);
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Debug("Selecting Data from {0} threw an Exception: {1}", tableName.ToString(), e.Message);
                // Null here means an error, while an empty DataTable means no rows matched;
                // callers can tell the two apart.
                data = null;
            }

            return data;
        }

        /// <summary>
        /// DBCall which Deletes from any table depending on given selection criteria
        /// <param name="tableName">Name of Table from DBTables</param>
        /// <param name="selectionCriteria">Selection criteria which the application should use to compare values against the table</param>
        /// <param name="queryData">Data to be queried based on selection criteria</param>
        /// <returns>Returns true if deletion is successful else false</returns>
        /// </summary>
        internal bool DeleteData(DBTable tableName, SelectionCriteria currentSelection, object queryData)
        {
            // If none of the cases below applies, no WHERE is added and the statement deletes
            // every row in the table.
            string queryStatement = "DELETE FROM " + tableName.ToString();
            System.Collections.Generic.List<SQLiteParameter> parameters = new System.Collections.Generic.List<SQLiteParameter>();
            lock (dblock)
            {
                try
                {
                    // Opened database file and read from whole table using an atomic command inside a using block
                    using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                    {
                        connection.Open();
                        switch (currentSelection)
                        {
                            case SelectionCriteria.ProductIDProductVersion:
                            case SelectionCriteria.ProductIDProductVersionUserID:
                            case SelectionCriteria.ProductIDProductVersionUserIDProjectID:
                                // Same '*'-joined format as SelectData. A null queryData throws
                                // here and the method returns false.
                                string[] splitValues = queryData.ToString().Split('*');

                                if (currentSelection == SelectionCriteria.ProductIDProductVersionUserID)
                                {
                                    // Append Query string with user id value
                                    queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam AND UserID=@userIDParam;";
                                    parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                    parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                                    parameters.Add(new SQLiteParameter("@userIDParam") { Value = splitValues[2] });
                                }
                                else if (currentSelection == SelectionCriteria.ProductIDProductVersionUserIDProjectID)
                                {
                                    // Append Query string with project id value
                                    queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam AND UserID=@userIDParam AND ProjectID=@projectIDParam;";
                                    parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                    parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                                    parameters.Add(new SQLiteParameter("@userIDParam") { Value = splitValues[2] });
                                    parameters.Add(new SQLiteParameter("@projectIDParam") { Value = splitValues[3] });
                                }
                                else
                                {
                                    queryStatement += " WHERE ProductID=@productIDParam AND ProductVersion=@productVersionParam;";
                                    parameters.Add(new SQLiteParameter("@productIDParam") { Value = splitValues[0] });
                                    parameters.Add(new SQLiteParameter("@productVersionParam") { Value = splitValues[1] });
                                }
                                break;
                            case SelectionCriteria.PrefID:
                            case SelectionCriteria.UserID:
                            case SelectionCriteria.FileID:
                            case SelectionCriteria.RelFilePath:
                                queryStatement += string.Format(" WHERE {0}=@queryDataParam;", currentSelection.ToString());
                                // Non-string or null data becomes an empty string, so the delete
                                // matches only rows whose column is empty.
                                parameters.Add(new SQLiteParameter("@queryDataParam") { Value = (queryData as string) ?? string.Empty });
                                break;
                            case SelectionCriteria.JobTimeStamp:
                                // Must be a DateTime; any other type throws InvalidCastException
                                // and the method returns false.
                                DateTime localTime = (DateTime)queryData;
                                queryStatement += " WHERE JobTimeStamp=@jobTimeStampParam;";
                                // Must be formatted exactly as EnqueueJob stored it, otherwise the
                                // text comparison never matches.
                                parameters.Add(new SQLiteParameter("@jobTimeStampParam") { Value = DBUtilities.GetRightDateTimeFormat(localTime) });
                                break;
                        }

                        // This command is not disposed; the using on the connection closes the
                        // connection.
                        SQLiteCommand command = new SQLiteCommand(queryStatement, connection);
                        command.Parameters.AddRange(parameters.ToArray());
                        command.ExecuteNonQuery();
                        connection.Close();
                    }

                    // True even when nothing was deleted.
                    return true;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Debug("Selecting Data from {0} threw an Exception: {1}", tableName.ToString(), e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// DBCall which checks if a table exists
        /// <param name="tableName">Name of Table from DBTables</param>
        /// <returns>Returns true if table exists else returns false</returns>
        /// </summary>
        internal bool CheckIfTableExists(DBTable tableName)
        {
            bool tableExists = false;
            try
            {
                DataTable data = new DataTable();
                using (SQLiteConnection connection = new SQLiteConnection(m_connectionString))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // The name comes only from the DBTable enum, so building the string
                        // directly cannot inject SQL.
                        string queryStatement = string.Format("SELECT name FROM sqlite_master WHERE type='table' AND name='{0}';", tableName.ToString());
                        SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(queryStatement, connection);
                        SQLiteCommandBuilder builder = new SQLiteCommandBuilder(dataAdapter);
                        dataAdapter.Fill(data);
                    }

                    connection.Close();
                }

                // The lookup is by exact name and returns at most one row.
                tableExists = data.Rows.Count == 1 ? true : false;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Debug("Checking for Tables Threw an Exception: {0}", e.Message);
                return tableExists;
            }

            return tableExists;
        }
    }
}
