using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Data.Common;
using System.Reflection;

using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;
using Bentley.Connect.Client.Common;
using Version = Bentley.Connect.Client.Common.Version;
using SetupParameters = Bentley.Cloud.ThickClient.Database.SetupParameters;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Applies the sections of a versioned upgrade script that are newer than the
    /// schema version recorded in the database, and records the new version.
    /// </summary>
    public class DatabaseUpgrade<T> where T : DbConnection, new()
    {
        public EventHandler<DatabaseModifiedEventArgs> DatabaseModified;
        public EventHandler<DatabaseVersionUpdatedEventArgs> DatabaseVersionUpdated;
        public EventHandler<DatabaseUpgradeErrorEventArgs> DatabaseUpgradeErrorOccurred;
        public EventHandler<ScriptMessageEncounteredEventArgs> ScriptMessageEncountered;
        public EventHandler<EventArgs> DatabaseUpgradeComplete;

        string m_connectionString = null;

        /// <summary>
        /// Constructor for the Database upgrade object.
        /// </summary>
        /// <param name="connectionString">the connection string of the database</param>
        public DatabaseUpgrade(string connectionString)
        {
            m_connectionString = connectionString;
        }

        T GetDbConnection(bool open)
        {
            T conn = null;

            // create the connection
            conn = new T();
            conn.ConnectionString = m_connectionString;

            // open it up
            if (open)
            {
                if (!(conn.State == ConnectionState.Open))
                    conn.Open();
            }

            return conn;
        }

        void CloseConnection(T connection)
        {
            if (connection != null && connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }
        }

        void ExecuteSqlStatement(StringBuilder sb, ref int statementsExecuted, int totalExecutableStatements)
        {
            // Get a connection.
            T conn = GetDbConnection(true);

            try
            {
                ExecuteSqlStatement(conn, sb, ref statementsExecuted, totalExecutableStatements);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // close conn
                CloseConnection(conn);
            }
        }

        void ExecuteSqlStatement(T connection, StringBuilder sb, ref int statementsExecuted, int totalExecutableStatements)
        {
            try
            {
                DbCommand cmd;

                // Create the command with the string extracted from the file.
                cmd = connection.CreateCommand();
                cmd.CommandText = sb.ToString();

                cmd.ExecuteNonQuery();

                // Clear the stringbuilder.
                sb.Remove(0, sb.Length);

                statementsExecuted++;

                if (DatabaseModified != null)
                    DatabaseModified(null, new DatabaseModifiedEventArgs(statementsExecuted, totalExecutableStatements));
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("Error occured executing sql statement [\"{0}\"] - {1}", sb.ToString(), e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// Reads the script from its end and returns the last version marker ("--#") it contains,
        /// or null if there is none.
        /// </summary>
        public Version GetLastVersionInScript(Func<Stream> streamSource)
        {
            // this version # will be used if we can't find one in the script file
            Version lastVersionInFile = null;

            // Scans from the end, so only the final marker is read and the whole file is not
            // parsed. Marker lines must start at column 0.
            ReverseLineReader rdr = new ReverseLineReader(streamSource, System.Text.Encoding.ASCII);
            foreach (string line in rdr)
            {
                if (line.StartsWith("--#"))
                {
                    // Everything after "--#" is trimmed and parsed as the version, for example
                    // "--# 3.2" gives 3.2.
                    lastVersionInFile = new Version(line.Substring(3).Trim());
                    break;
                }
            }

            return lastVersionInFile;
        }

        /// <summary>
        /// This will parse through our specialized sql combination.
        /// </summary>
        /// <param name="parameters">the SetupParameters describing the script</param>
        public void RunScript(object parameters)
        {
            int lineCount = 0;
            StreamReader sr = new StreamReader(GetScriptStream((parameters as SetupParameters)));

            LoggerManager.GetLogger().Debug("Checking DB Script ");

            StringBuilder sb = null;
            T conn = GetDbConnection(true);

            DbTransaction Trans = conn.BeginTransaction();
            Version dbSchemaVersion = null;
            try
            {
                // if the table exists, we will start checking the version number and
                // only applying those changes that are needed.
                if (TableExists(@"eimVersion"))
                {
                    // This reads on its own connection, outside the transaction just begun.
                    dbSchemaVersion = GetVersionNumber((parameters as SetupParameters).SchemaName);
                    LoggerManager.GetLogger().Info("Database Schema Version: {0}", dbSchemaVersion.GetVersionString(1, 2));
                }
                // if the eimVersion table doesn't exist, then this is a repository created
                // from a reference design with an older schema already done.  We will put
                // the whole thing down as version 0.0.0 so it will be up-graded.
                else
                {
                    dbSchemaVersion = new Version(0, 0, 0, 0);
                    LoggerManager.GetLogger().Info("Database Schema Version not found in Db. Using: {0}", dbSchemaVersion.GetVersionString(1, 2));
                }

                // This opens a separate stream, so the forward reader sr remains at the start of
                // the script.
                Version lastVersionInFile = GetLastVersionInScript(()=> GetScriptStream(parameters as SetupParameters));
                // Throws if the script has no "--#" line, because lastVersionInFile is null. The
                // catch below then rolls back and reports the error.
                LoggerManager.GetLogger().Debug("Last Script Version: {0}", lastVersionInFile.GetVersionString(1, 2));

                // Do a simple comparison - if the script version is not higher than the current
                // DB version, then we can just get out without doing anything.
                if (dbSchemaVersion >= lastVersionInFile)
                {
                    LoggerManager.GetLogger().Info("Current DB Version [{0}] >= Last Version in Script File[{1}] - OK",
                        dbSchemaVersion.GetVersionString(1, 2), lastVersionInFile.GetVersionString(1, 2));
                    // The transaction is started but never committed. It is dropped when the
                    // connection closes in finally.
                    return;
                }

                // find the point in the script that the version update is at.  if we are just
                // creating a new db schema and use the script, then
                // we know that the sm_shareableVersion will be zero.  This will also
                // find our place in the sql script.
                Version scriptVersion = new Version("0.0");
                // Reads forward until the first version marker greater than the stored version, so
                // the reader ends just past that marker and the loop below begins inside the first
                // section to apply. lineCount then holds the number of lines consumed, including
                // the marker line.
                while (scriptVersion <= dbSchemaVersion)
                {
                    // assume counter counts the lines from the file.
                    lineCount++;

                    string line = sr.ReadLine();

                    if (line == null)
                    {
                        break;
                    }

                    if (line.StartsWith("--#"))
                        scriptVersion = new Version(line.Substring(3).Trim());
                }

                // If the script has no marker above the stored version the reader hit end of file
                // and scriptVersion stays at or below it, so nothing runs and no version is
                // written.
                if (scriptVersion > dbSchemaVersion)
                {
                    // statements executed.  used for event.
                    int statementsExecuted = 0;
                    // Opens a second copy of the script, skips the lines already read and counts
                    // the GO lines after them. The total is only a progress figure for
                    // DatabaseModified; it is counted with a case-sensitive "GO" test while
                    // execution matches GO in any case.
                    int totalExecutableStatements = CountExecutableStatements(lineCount,
                                                                              GetScriptStream(parameters as SetupParameters));

                    // use a string builder so that we can create a
                    // string of sql statements in the file with the
                    // separating semi-colon that is needed.
                    sb = new StringBuilder();
                    string line = null;

                    // read from where we found the version
                    while ((line = sr.ReadLine()) != null)
                    {
                        lineCount++;

                        // Blank lines and lines starting with ";" never reach the buffer, so a
                        // lone semicolon line cannot end or split a statement.
                        if (line.Trim().Length == 0 || line.StartsWith(";"))
                        {
                            continue;
                        }

                        // this will be set when we reach a new version in the script file.
                        if (line.StartsWith(@"--#"))
                        {
                            // get the new version out
                            string newVersion = line.Substring(3).Trim();
                            scriptVersion = new Version(newVersion);

                            if (DatabaseVersionUpdated != null)
                                DatabaseVersionUpdated(null, new DatabaseVersionUpdatedEventArgs(dbSchemaVersion.GetVersionString(1, 2), scriptVersion.GetVersionString(1, 2)));
                        }
                        // if the line starts with GO, then execute the next command
                        else if (line.ToUpper().StartsWith(@"GO"))
                        {
                            // Every section reached here is newer than the stored version, because
                            // scanning started past the first newer marker, so this branch only
                            // takes effect when the script's markers are out of order.
                            if (dbSchemaVersion >= scriptVersion)
                            {
                                LoggerManager.GetLogger().Debug(@"skipping sql statement: ""{0}""", line);
                            }
                            else
                            {
                                // Runs everything buffered since the last GO as one command on the
                                // shared connection, so it joins the open transaction, and then
                                // empties the buffer.
                                ExecuteSqlStatement(conn, sb, ref statementsExecuted, totalExecutableStatements);
                            }
                        }
                        else if (line.StartsWith(@"--!"))
                        {
                            // The callout format is "--!assembly;namespace;class;method". Exactly
                            // four parts are required; any other count aborts the whole upgrade
                            // and rolls back.
                            string assemblyCalloutString = line.Substring(3).Trim();

                            // this should create a string array with the assembly name, namespace, class and method names.
                            string[] calloutParts = assemblyCalloutString.Split(@";".ToCharArray());

                            LoggerManager.GetLogger().Info("Executing Assembly callout: {0}", line);

                            // The callout gets the same connection and transaction as the script,
                            // so its changes commit or roll back with the script's statements.
                            if (calloutParts.Length == 4)
                            {
                                // invoke to the callout
                                AssemblyCallout(calloutParts[0], calloutParts[1], calloutParts[2], calloutParts[3], conn, Trans);
                            }
                            else
                            {
                                LoggerManager.GetLogger().Error("Invalid Assembly Callout entry: {0}", line);
                                throw new InvalidOperationException(@"Invalid Assembly Callout entry");
                            }

                        }

                        else if (line.ToLower().StartsWith(@"--$msg"))
                        {
                            // The message is everything after the first "--$msg", matched without
                            // regard to case, and keeps any leading space.
                            string message = line.Substring(line.ToLower().IndexOf(@"--$msg") + @"--$msg".Length);

                            if (ScriptMessageEncountered != null)
                                ScriptMessageEncountered(null, new ScriptMessageEncounteredEventArgs(message));

                            LoggerManager.GetLogger().Info(message);
                        }

                        else if (line.ToLower().StartsWith(@"--@if"))
                        {
                            // A false result discards lines up to the next line that is exactly
                            // "GO" (case-sensitive, not trimmed), then runs whatever was buffered
                            // before the if. If the result is true, nothing is skipped and the
                            // lines that follow are buffered as usual.
                            if (false == EvaluateIfStatement(line, conn.CreateCommand()))
                            {
                                //we should consume this entire if statement and "eat" it...let's look for GO
                                while ((line = sr.ReadLine()) != null && line != @"GO")
                                {
                                    LoggerManager.GetLogger().Trace("Eating line: {0}", line);
                                }
                                ExecuteSqlStatement(conn, sb, ref statementsExecuted, totalExecutableStatements);
                            }
                        }

                        // must just be a line with a statement
                        else
                        {
                            // Each line is prefixed with a newline so that consecutive script
                            // lines stay separated in the command text.
                            sb.Append(Environment.NewLine);
                            sb.Append(line);
                        }
                    }

                    // The commit must come before SetVersionNumber. That method opens its own
                    // connection, so it cannot write inside this transaction, and the new version
                    // is recorded only after the schema changes are committed.
                    Trans.Commit();
                    // scriptVersion is the last marker read, so the stored version becomes the
                    // final section of the script even if that section had no statements.
                    SetVersionNumber((parameters as SetupParameters).SchemaName, scriptVersion);
                    LoggerManager.GetLogger().Info("Database upgraded to version: {0} complete", scriptVersion.GetVersionString(1, 2));

                    if (DatabaseUpgradeComplete != null)
                        DatabaseUpgradeComplete(null, null);
                }
                else
                {
                    LoggerManager.GetLogger().Debug("Database already up to version {0}. Skipping update.", scriptVersion.GetVersionString(1, 2));
                }
            }
            catch (Exception e)
            {
                try
                {
                    // Rolls back all statements and callouts in this run. The stored version is
                    // then read again and compared with the value read before the run, and any
                    // difference is logged.
                    Trans.Rollback();

                    Version theCurrentVersion = new Version(0, 0, 0, 0);
                    if (TableExists(@"eimVersion"))
                        theCurrentVersion = GetVersionNumber((parameters as SetupParameters).SchemaName);

                    if (theCurrentVersion != dbSchemaVersion)
                    {
                        LoggerManager.GetLogger().Error(@"Transaction Rollback didn't result in original schema, restoring db from file");
                        LoggerManager.GetLogger().Info(@"Attempting database restore");
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Error("Error occured AND there was a problem rolling back the database:\n {0}" + ex.ToString());
                    // This is reached only when the rollback or re-read itself fails. The error
                    // text is concatenated rather than formatted, so the "{0}" appears literally.
                    MessageBox.Show("Error occured AND there was a problem rolling back the database:\n {0}" + ex.ToString());
                }
                finally
                {
                    // This is raised in finally, so subscribers are notified of the original error
                    // even if the rollback throws.
                    if (DatabaseUpgradeErrorOccurred != null)
                        DatabaseUpgradeErrorOccurred(null, new DatabaseUpgradeErrorEventArgs(e));
                }

                // The error is reported to the user and logged, not rethrown. The caller sees a
                // normal return and must rely on DatabaseUpgradeErrorOccurred to learn of the
                // failure.
                StringBuilder errorMessage = new StringBuilder();
                // lineCount is the number of script lines consumed, including skipped and marker
                // lines, so it points at the line that was being processed.
                errorMessage.Append(@"Error in DB Script at line: " + lineCount.ToString() + e.ToString());
                if (sb != null)
                {
                    errorMessage.Append("\n\nCommand in Error:" + sb.ToString());
                }

                LoggerManager.GetLogger().Error(errorMessage.ToString());

                MessageBox.Show(errorMessage.ToString(), @"Script Error");
            }
            finally
            {
                // The early return when the database is current also passes through here, so the
                // connection and reader are closed on every path.
                conn.Close();
                sr.Close();
            }

            LoggerManager.GetLogger().Debug("done");
        }

        bool EvaluateIfStatement(string line, DbCommand theCommand)
        {
            // this currently is only evaluating a function that we know about and returns a boolean. If the code block
            // evaluating this requires a certain piece of SQL to be run, this function will return true.
            // The format of this if statement should be "--@if(<method name>)".

            int MethodIndexBegin = line.IndexOf(@"(") + 1;
            // Takes the text between the first "(" and the last ")", for example
            // "--@if(HasColumn)" gives "HasColumn". The line must contain both brackets, in that
            // order.
            string MethodString = line.Substring(MethodIndexBegin, line.LastIndexOf(@")") - MethodIndexBegin);

            LoggerManager.GetLogger().Debug("Sql Script Reflected Method Name: {0}", MethodString);
            // The name is looked up as a public instance method on this type and called with the
            // command. Its result is converted with Convert.ToBoolean.
            MethodInfo ReflectedMethod = this.GetType().GetMethod(MethodString);
            if (ReflectedMethod == null)
            {
                LoggerManager.GetLogger().Error("Method specified in SQL Script was not found");
                throw new Exception("Method not found");
            }
            // The command handed in is created from the script connection, so any query the method
            // runs shares that connection.
            bool result = Convert.ToBoolean(ReflectedMethod.Invoke(this, new object[] { theCommand }));
            LoggerManager.GetLogger().Debug("Method ({0}) returned: {1}", MethodString, result);
            return result;
        }

        /// <summary>
        /// This will load the assembly and invoke a static method on the class.
        /// </summary>
        /// <param name="assemblyName">the assembly name.  will be loaded dynamically.  will be used for GetType()</param>
        /// <param name="nameSpace">the namespace for the class.</param>
        /// <param name="className">the class name to use.</param>
        /// <param name="methodName">a static method taking the connection and the transaction.</param>
        /// <param name="dbConnection">the connection that a client app should use for the callout.</param>
        /// <param name="Trans">the transaction the script runs in.</param>
        void AssemblyCallout(string assemblyName, string nameSpace, string className, string methodName, DbConnection dbConnection, DbTransaction Trans)
        {
            // try the executable path first
            string assemblyFullPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), assemblyName);

            // try under the 'bin' subpath if we could not find it on the first construction
            // this can happen with winforms clients - but shouldn't happen with web clients
            if (!File.Exists(assemblyFullPath))
                assemblyFullPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"bin"), assemblyName);

            if (File.Exists(assemblyFullPath))
            {
                Assembly callOutAssembly = Assembly.LoadFile(assemblyFullPath);
                Type[] types = callOutAssembly.GetTypes();

                Type calledType = null;
                foreach (Type type in types)
                {
                    // Namespace and class names are matched without regard to case. A type with no
                    // namespace would make type.Namespace null here.
                    if (type.Namespace.ToLower() == nameSpace.ToLower() &&
                        type.Name.ToLower() == className.ToLower())
                    {
                        calledType = type;
                        break;
                    }
                }

                if (calledType != null)
                {
                    MethodInfo[] methods = calledType.GetMethods();
                    MethodInfo methodInfo = null;

                    foreach (MethodInfo mi in methods)
                    {
                        // If several static methods share the name, the last one found is used. It
                        // must take (DbConnection, DbTransaction).
                        if (mi.Name.ToLower() == methodName.ToLower()
                            && mi.IsStatic)
                        {
                            // assuming there is no overloaded method for this assembly in a DB script.
                            methodInfo = mi;
                        }
                    }

                    if (methodInfo != null)
                    {
                        try
                        {
                            // Exceptions from the callout are logged and swallowed here, so the
                            // script keeps running after a failed callout.
                            methodInfo.Invoke(null, new object[] { dbConnection, Trans });
                        }
                        catch (Exception e)
                        {
                            LoggerManager.GetLogger().Error("Error Invoking callout method. {0}", methodName);
                            LoggerManager.GetLogger().Error(e.ToString());
                        }                       
                    }
                    else
                    {                       
                        LoggerManager.GetLogger().Error("Assembly Callout Error: Could not find method: {0}", methodName);
                        throw new Exception(String.Format("Assembly Callout Error: Could not find method: {0}", methodName));
                    }
                }
                else
                {
                    LoggerManager.GetLogger().Error("Assembly Callout Error: Could not find class: {0}", className);
                    throw new Exception(String.Format("Assembly Callout Error: Could not find class: {0}", className));
                }
            }
            else
            {
                LoggerManager.GetLogger().Error("File Not Found: {0}", assemblyFullPath);
                throw new FileNotFoundException(@"File Not Found", assemblyFullPath);
            }
        }

        private static DbParameter CreateDbParameter(DbCommand command, string name, object value)
        {
            DbParameter result = command.CreateParameter();
            result.ParameterName = name;
            result.Value = value;

            return result;
        }

        /// <summary>
        /// this gets the version number from our db.
        /// </summary>
        public Version GetVersionNumber(string schemaName)
        {
            // This overload opens its own connection and passes it in. GetVersionNumber closes it
            // afterwards.
            return GetVersionNumber(GetDbConnection(true), schemaName);
        }

        public Version GetVersionNumber(T connection, string schemaName)
        {
            T conn = null;
            DbDataReader dr = null;
            DbCommand cmd = null;
            // Stays "0.0" when no row exists for the schema or the query fails, so the caller sees
            // version 0.0 instead of an error.
            string versionNumber = "0.0";

            try
            {
                if (connection == null)
                {
                    conn = GetDbConnection(true);
                }
                else
                {
                    conn = connection;
                }

                cmd = conn.CreateCommand();
                // The query binds one positional "?" parameter. The parameter's name is not used
                // to match it.
                cmd.CommandText = @"SELECT Major, Minor FROM eimVersion WHERE SchemaName = ?";

                cmd.Parameters.Add(CreateDbParameter(cmd, @"SchemaName", schemaName));
                dr = cmd.ExecuteReader(CommandBehavior.Default);

                if (dr.Read())
                {
                    int i = dr.GetInt32(0);
                    int j = dr.GetInt32(1);
                    // Only Major and Minor are stored, so the version read back has two parts, for
                    // example 3 and 2 give "3.2".
                    versionNumber = i + @"." + j;
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error(@"GetVersionNumber encountered an error reading version from db - {0}", ExceptionHelper.PrintAllExceptions(e));
                versionNumber = @"0.0";
            }
            finally
            {
                try
                {
                    cmd.Parameters.Clear();
                }
                catch (Exception)
                {
                }

                if (dr != null)
                    dr.Close();

                // Closes the connection even when the caller supplied it, so that connection
                // cannot be reused afterwards.
                CloseConnection(conn);
            }
            return new Version(versionNumber);
        }

        public bool TableExists(string tableName)
        {
            T conn = GetDbConnection(true);
            DbDataReader dataReader = null;
            bool retVal = false;

            try
            {
                using (DbCommand cmd = conn.CreateCommand())
                {
                    // The query always looks for 'eimVersion', whatever tableName is. tableName is
                    // used only in the log messages.
                    cmd.CommandText = @"SELECT name FROM sqlite_master WHERE type='table' AND name='eimVersion';";
                    dataReader = cmd.ExecuteReader(CommandBehavior.SingleRow);

                    if (dataReader.HasRows)
                    {
                        LoggerManager.GetLogger().Info(@"table [{0}] found.", tableName);
                        retVal = true;
                    }
                    else
                    {
                        LoggerManager.GetLogger().Info(@"table [{0}] does not exist.", tableName);
                    }
                }
            }
            catch (Exception e)
            {
                // Query errors are logged and reported as "table not found".
                LoggerManager.GetLogger().Error(@"Error reading db for schema table", ExceptionHelper.PrintAllExceptions(e));
            }

            dataReader?.Close();
            CloseConnection(conn);
            return retVal;
        }

        /// <summary>
        /// Set the version number.  We need to detect whether a row already exists, and decide
        /// if we need to insert, or update.
        /// </summary>
        private void SetVersionNumber(string schemaName, Version versionNum)
        {
            T conn = GetDbConnection(true);

            if (TableExists(@"eimVersion") == false)
            {
                //If the schema file is somehow not loaded, we need to exit here and not try to call 
                //inserts on things that don't exist.
                LoggerManager.GetLogger().Info(@"SetVersionNumber({0}) called, but the eimVersion table does not exist!", versionNum.GetVersionString(1, 2));
            }
            else
            {
                LoggerManager.GetLogger().Info(@"Setting Version Number to: {0}", versionNum.GetVersionString(1, 2));
                // find the version table, the rows, the schema name
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = @"select * from eimVersion where SCHEMANAME = ?";
                    cmd.Parameters.Add(CreateDbParameter(cmd, @"SchemaName", schemaName));
                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        // existing version table row, found, do an update
                        if (dr.HasRows == true)
                        {
                            LoggerManager.GetLogger().Info(@"SCHEMA Entry [{0}] found.", schemaName);

                            try
                            {
                                using (DbCommand cmd2 = conn.CreateCommand())
                                {
                                    cmd2.CommandText = @"UPDATE eimVersion SET Major=?, Minor=? WHERE SchemaName=?";

                                    cmd2.Parameters.Clear();
                                    // The table's Major column is filled from ReleaseVersion and
                                    // Minor from MajorVersion. GetVersionNumber reads them back in
                                    // the same order, so the pair round-trips.
                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"Major", versionNum.ReleaseVersion));
                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"Minor", versionNum.MajorVersion));
                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"SchemaName", schemaName));

                                    int result = cmd2.ExecuteNonQuery();

                                    LoggerManager.GetLogger().Info(@"Update of version number was successful");
                                }
                            }
                            catch (Exception e)
                            {
                                LoggerManager.GetLogger().Error(@"Error updating schema version number ",
                                    ExceptionHelper.PrintAllExceptions(e));
                            }
                            finally
                            {
                                cmd.Parameters.Clear();
                                dr.Close();
                            }
                        }
                        // execute an insert to the version table
                        else
                        {
                            try
                            {
                                using (DbCommand cmd2 = conn.CreateCommand())
                                {
                                    cmd2.CommandText = @"INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES (?, ?, ?)";

                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"SchemaName", schemaName));
                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"Major", versionNum.ReleaseVersion));
                                    cmd2.Parameters.Add(CreateDbParameter(cmd2, @"Minor", versionNum.MajorVersion));

                                    int result = cmd2.ExecuteNonQuery();

                                    LoggerManager.GetLogger().Info(@"Insert of version number was successful");
                                }
                            }
                            catch (Exception e)
                            {
                                LoggerManager.GetLogger().Error(@"Error inserting schema version number", ExceptionHelper.PrintAllExceptions(e));
                            }
                            finally
                            {
                                cmd.Parameters.Clear();
                                dr.Close();
                            }
                        }
                    }
                }
            }
            CloseConnection(conn);
        }

        /// <summary>
        /// Private method to count the total number of statements in the script file.
        /// </summary>
        int CountExecutableStatements(long fileLineOffset, string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            int result = CountExecutableStatements(fileLineOffset, fs);
            return result;
        }

        private int CountExecutableStatements(long fileLineOffset, Stream stream)
        {
            StreamReader sr = new StreamReader(stream);
            int result = 0;
            string temp;

            // Skips the lines already consumed by the forward reader, so only GO lines after the
            // current position are counted.
            for (int x = 0; x < fileLineOffset; x++)
            {
                temp = sr.ReadLine();
            }

            while ((temp = sr.ReadLine()) != null)
            {
                if (temp.StartsWith(@"GO"))
                    ++result;
            }
            sr.Close();
            return result;
        }

        Stream GetScriptStream(SetupParameters sparams)
        {
            // A resource name is looked up in the executing assembly's manifest. Otherwise the
            // path is opened as a file. Each call returns a new stream that the caller must close.
            if (sparams.ScriptIsResource)
                return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(sparams.ScriptFileName);
            else
                return new FileStream(sparams.ScriptFileName, FileMode.Open, FileAccess.Read);
        }

        // compare string versions
        public static int VersionCompare(string v1, string v2)
        {
            // identity
            if (v1 == v2)
            {
                // Versions are compared as "major.minor" strings. Each string must contain a "."
                // with integers on both sides, or int.Parse throws. For example, "2.10" compared
                // with "2.9" gives 1.
                return 0;
            }

            // find decimal point in first string
            int decimalPointIndex = v1.IndexOf(@".");

            int version1Major = int.Parse(v1.Substring(0, decimalPointIndex));
            int version1Minor = int.Parse(v1.Substring(decimalPointIndex + 1));

            decimalPointIndex = v2.IndexOf(@".");
            int version2Major = int.Parse(v2.Substring(0, decimalPointIndex));
            int version2Minor = int.Parse(v2.Substring(decimalPointIndex + 1));

            if (version1Major < version2Major)
                return -1;
            else if (version1Major > version2Major)
                return 1;

            if (version1Major == version2Major)
            {
                if (version1Minor < version2Minor)
                    return -1;
                else if (version1Minor > version2Minor)
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Event for Updating client of progress.
        /// </summary>
        public class DatabaseModifiedEventArgs : EventArgs
        {
            int m_numberofStatementsExecuted;
            int m_totalNumberOfStatements;

            public int TotalNumberOfStatements
            {
                get
                {
                    return m_totalNumberOfStatements;
                }
            }

            /// <summary>
            /// Total Executed Statements
            /// </summary>
            public int NumberOfStatementsExecuted
            {
                get
                {
                    return m_numberofStatementsExecuted;
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public DatabaseModifiedEventArgs(int numberOfStatementsExecuted, int totalNumberOfStatements)
            {
                m_numberofStatementsExecuted = numberOfStatementsExecuted;
                m_totalNumberOfStatements = totalNumberOfStatements;
            }
        }

        /// <summary>
        /// Event for Updating client of progress.
        /// </summary>
        public class DatabaseVersionUpdatedEventArgs : EventArgs
        {
            string m_previousVersion;
            string m_newVersion;

            /// <summary>
            /// The Previous Version
            /// </summary>
            public string PreviousVersion
            {
                get
                {
                    return m_previousVersion;
                }
            }

            /// <summary>
            /// The New Version
            /// </summary>
            public string NewVersion
            {
                get
                {
                    return m_newVersion;
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public DatabaseVersionUpdatedEventArgs(string previousVersion, string newVersion)
            {
                m_previousVersion = previousVersion;
                m_newVersion = newVersion;
            }
        }

        /// <summary>
        /// An error occurred.
        /// </summary>
        public class DatabaseUpgradeErrorEventArgs : EventArgs
        {
            Exception m_ex;

            public Exception Exception
            {
                get
                {
                    return m_ex;
                }
            }

            public DatabaseUpgradeErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }

        public class ScriptMessageEncounteredEventArgs : EventArgs
        {
            string m_message;

            /// <summary>
            /// The message
            /// </summary>
            public string Message
            {
                get
                {
                    return m_message;
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="message">The message from the script</param>
            public ScriptMessageEncounteredEventArgs(string message)
            {
                m_message = message;
            }
        }
    }
}
