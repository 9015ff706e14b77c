/*
 * Applies an incremental SQL upgrade script to one database schema and records the version it
 * reaches in an eimVersion table. RunScript reads the stored version with GetVersionNumber and
 * scans the script for the first "--#" version marker above it. It then runs the rest of the
 * script inside one transaction, splitting statements on GO lines and handling marker lines for
 * messages, conditional blocks and reflective calls into external assemblies. Progress, version
 * changes, messages, errors and completion are reported through the public delegate fields, each
 * raised with a null sender. After a successful commit SetVersionNumber writes the version
 * reached; on failure the transaction is rolled back and the error is logged and shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Bentley.Select.Shareable;

namespace Bentley.Update.Data
{
    /// <summary>
    /// Holds one connection for its lifetime; RunScript opens it if needed and closes it before
    /// returning, so each run ends with the connection closed.
    /// </summary>
    public class DatabaseUpgrade
    {
        /// <summary>
        /// Used by RunScript for the script command and transaction, and by SetVersionNumber, which
        /// creates its own commands on it after the commit.
        /// </summary>
        private DbConnection m_connection;

        /// <summary>
        /// Raised after each executed statement with the running count and the GO total counted
        /// before execution began, which together give a progress fraction.
        /// </summary>
        public System.EventHandler<DatabaseModifiedEventArgs> DatabaseModified;
        /// <summary>
        /// Raised for each version marker met during execution at or below the required version;
        /// PreviousVersion is always the version read before the run, not the prior marker, and the
        /// first pending marker found by the scan raises nothing.
        /// </summary>
        public System.EventHandler<DatabaseVersionUpdatedEventArgs> DatabaseVersionUpdated;
        /// <summary>
        /// Raised from RunScript's catch path with the original exception, after the rollback
        /// attempt, whether or not the rollback itself succeeded.
        /// </summary>
        public System.EventHandler<DatabaseUpgradeErrorEventArgs> DatabaseUpgradeErrorOccurred;
        /// <summary>
        /// Raised for each "--$msg" line with the text after the marker, untrimmed.
        /// </summary>
        public System.EventHandler<ScriptMessageEncounteredEventArgs> ScriptMessageEncountered;
        /// <summary>
        /// Raised only after a commit and version write, with null passed as the event args.
        /// </summary>
        public System.EventHandler<EventArgs> DatabaseUpgradeComplete;

        /// <summary>
        /// Progress data for DatabaseModified; the executed count covers only statements ended by a
        /// GO line or by a skipped conditional block.
        /// </summary>
        public class DatabaseModifiedEventArgs : EventArgs
        {
            private int m_numberofStatementsExecuted;
            private int m_totalNumberOfStatements;
            public int TotalNumberOfStatements
            {
                get
                {
                    return m_totalNumberOfStatements;
                }
            }

            public int NumberOfStatementsExecuted
            {
                get
                {
                    return m_numberofStatementsExecuted;
                }
            }

            public DatabaseModifiedEventArgs(int numberOfStatementsExecuted, int totalNumberOfStatements)
            {
                m_numberofStatementsExecuted = numberOfStatementsExecuted;
                m_totalNumberOfStatements = totalNumberOfStatements;
            }
        }

        public class DatabaseVersionUpdatedEventArgs : EventArgs
        {
            private string m_previousVersion;
            private string m_newVersion;
            public string PreviousVersion
            {
                get
                {
                    return m_previousVersion;
                }
            }
            public string NewVersion
            {
                get
                {
                    return m_newVersion;
                }
            }

            public DatabaseVersionUpdatedEventArgs(string previousVersion, string newVersion)
            {
                m_previousVersion = previousVersion;
                m_newVersion = newVersion;
            }
        }

        public class DatabaseUpgradeErrorEventArgs : EventArgs
        {
            private Exception m_ex;
            public Exception Exception { get { return m_ex; } }

            public DatabaseUpgradeErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }

        public class ScriptMessageEncounteredEventArgs : EventArgs
        {
            private string m_message;
            public string Message { get { return m_message; } }
            public ScriptMessageEncounteredEventArgs(string message)
            {
                m_message = message;
            }
        }

        /// <summary>
        /// The connection is stored, not opened here; its provider must bind the positional ?
        /// markers used by the version queries.
        /// </summary>
        public DatabaseUpgrade(DbConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// Runs the text buffered in sb as one non-query inside whatever transaction the command
        /// carries, then empties sb so the next statement starts fresh, and raises progress. If
        /// ExecuteNonQuery throws, sb keeps the failing text and the counter does not advance,
        /// which lets RunScript's error handler show the command in error.
        /// </summary>
        private void ExecuteSqlStatement(DbCommand theCommand, StringBuilder sb, ref int statementsExecuted, int totalExecutableStatements)
        {
            theCommand.CommandText = sb.ToString();

            LoggerManager.GetLogger().Debug("ExecuteSqlStatement[{0}]", theCommand.CommandText);
            theCommand.ExecuteNonQuery();
            sb.Remove(0, sb.Length);
            statementsExecuted++;
            if (DatabaseModified != null)
            {
                DatabaseModified(null, new DatabaseModifiedEventArgs(statementsExecuted, totalExecutableStatements));
            }
        }

        /// <summary>
        /// ScriptFile is a file path in one case and a manifest resource name of the executing
        /// assembly in the other; a resource name that is not found yields null from
        /// GetManifestResourceStream. Each call returns a fresh stream at the start, which
        /// RunScript relies on to read the script twice.
        /// </summary>
        private Stream GetScriptStream(SetupParameters sparams)
        {
            Stream r_stream;
            if (!sparams.ScriptIsResource)
            {
                r_stream = new FileStream(sparams.ScriptFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                r_stream
                    = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
                        sparams.ScriptFile);
            }
            return r_stream;
        }
        /// <summary>
        /// Expects a SetupParameters; any other object leaves sparams null, so the call throws at
        /// the first version read.
        /// </summary>
        public void RunScript(object parameters)
        {
            if (m_connection.State != System.Data.ConnectionState.Open)
                m_connection.Open();
            DbCommand theCommand = m_connection.CreateCommand();

            int lineNum = 0;
            SetupParameters sparams = parameters as SetupParameters;

            // Read before the transaction begins so the catch block can compare the post-rollback
            // version against it.
            String initialDatabaseVersion = GetVersionNumber(theCommand, sparams.SchemaName);

            // Every script statement and assembly callout shares this transaction, so a failure
            // anywhere undoes everything run so far.
            DbTransaction Trans = m_connection.BeginTransaction();
            theCommand.Connection = m_connection;
            theCommand.Transaction = Trans;

            // This reader is advanced by both loops below: the scan leaves it just past the first
            // marker that needs applying, and the execution loop continues from there.
            StreamReader reader = new StreamReader(this.GetScriptStream(sparams));
            LoggerManager.GetLogger().Debug("Checking DB Script ");
            StringBuilder sb = null;
            try
            {
                String currDBVersion = GetVersionNumber(theCommand, sparams.SchemaName);
                LoggerManager.GetLogger().Info("Database Schema Version: {0}", currDBVersion);
                string line;
                // 0.0 compares at or below any stored version, so the scan always reads at least
                // one line.
                String scriptVersion = "0.0";
                // Skips lines until a "--#" marker above the database version. Example: database
                // at 1.2 with markers 1.0, 1.2, 1.3 stops right after the 1.3 marker line, with
                // scriptVersion 1.3 and lineNum counting every line consumed; SQL above that
                // marker is never run. At end of file scriptVersion is the last marker read, or
                // 0.0 if there was none.
                while (VersionCompare(scriptVersion, currDBVersion) <= 0)
                {
                    lineNum++;
                    line = reader.ReadLine();
                    if (line == null)
                        break;
                    if (line.StartsWith("--#"))
                        scriptVersion = line.Substring(3).Trim();	// get script version number
                }
                // Reached when the script ends with its highest marker below the database version,
                // e.g. last marker 1.1 against a database at 1.2, or a script with no markers
                // against any stored version.
                if (VersionCompare(scriptVersion, currDBVersion) == -1)
                {
                    throw new Exception("Can not run schema script against a newer database.\n"
                        + "Schema Name: " + sparams.SchemaName + "\n"
                        + "Current DB Version: " + currDBVersion + "\n"
                        + "Script Version: " + scriptVersion);
                }
                // Runs only when the found marker is newer than the database and not beyond
                // RequiredVersion; a script whose last marker equals the database version, or
                // whose first pending marker is above the target, falls to the skip branch.
                if (VersionCompare(scriptVersion, currDBVersion) > 0 && VersionCompare(scriptVersion, sparams.RequiredVersion) <= 0)
                {
                    // Counting reopens the script and skips lineNum lines, so only lines after the
                    // current marker are counted; it counts lines starting with uppercase GO
                    // through to the end of the stream.
                    int totalExecutableStatements = this.CountExecutableStatements(lineNum, GetScriptStream(sparams));
                    int statementsExecuted = 0;

                    sb = new StringBuilder();
                    string line2 = null;
                    // Stops at end of script or at the first marker above RequiredVersion, leaving
                    // scriptVersion at the last marker applied.
                    while ((line2 = reader.ReadLine()) != null)
                    {
                        lineNum++;
                        if (line2.Trim().Length == 0) continue;
                        // Lines beginning with a semicolon are dropped entirely.
                        if (line2.StartsWith(";")) continue;

                        // A version marker flushes nothing; SQL buffered without a following GO
                        // stays in sb and joins the next statement.
                        if (line2.StartsWith("--#"))		// script version
                        {
                            string version = line2.Substring(3).Trim();
                            // A marker past the target ends the run; its statements and any text
                            // still buffered in sb are not executed.
                            if (VersionCompare(version, sparams.RequiredVersion) > 0)
                                break;
                            scriptVersion = version;
                            if (DatabaseVersionUpdated != null)
                            {
                                DatabaseVersionUpdated(null, new DatabaseVersionUpdatedEventArgs(currDBVersion, scriptVersion));
                            }
                        }
                        else if (line2.ToUpper().StartsWith("GO"))
                        {
                            // Any line whose upper-cased text begins with GO ends the current
                            // statement; the rest of that line is ignored.
                            this.ExecuteSqlStatement(theCommand, sb, ref statementsExecuted, totalExecutableStatements);
                        }
                        else if (line2.StartsWith("--!")) // Assembly CallOuts
                        {
                            // Syntax is --!assembly;namespace;class;method with exactly four
                            // semicolon-separated parts, e.g. --!Tools.dll;My.Ns;Fixups;Run. The
                            // target receives the open connection and the active transaction, so
                            // its work commits or rolls back with the script.
                            string assemblyCallout = line2.Substring(3).Trim();
                            string[] parts = assemblyCallout.Split(";".ToCharArray());
                            LoggerManager.GetLogger().Info("Executing Assembly callout: {0}", line2);
                            if (parts.Length == 4)
                            {
                                string assemblyName = parts[0];
                                string nameSpace = parts[1];
                                string className = parts[2];
                                string methodName = parts[3];
                                AssemblyCallout(assemblyName, nameSpace, className, methodName, m_connection, Trans);
                            }
                            else
                            {
                                LoggerManager.GetLogger().Error("Invalid Assembly Callout entry: {0}", line2);
                                throw new System.InvalidOperationException("Invalid Assembly Callout entry");
                            }
                        }
                        else if (line2.ToLower().StartsWith("--$msg")) // Message CallOuts
                        {
                            // Takes everything after the case-insensitive --$msg marker, keeping
                            // any leading space.
                            string messageToDisplay = line2.Substring(line2.ToLower().IndexOf("--$msg") + "--$msg".Length);
                            if (ScriptMessageEncountered != null)
                                ScriptMessageEncountered(null, new ScriptMessageEncounteredEventArgs(messageToDisplay));
                            LoggerManager.GetLogger().Info(messageToDisplay);
                        }
                        else if (line2.ToLower().StartsWith("--@if"))
                        {
                            // When the named method returns false, lines are discarded up to one
                            // exactly equal to GO (no trimming or case folding), then the text
                            // already in sb is executed as if that GO had been read. When it
                            // returns true nothing is consumed and the following lines run
                            // normally.
                            if (EvaluateIfStatement(line2, theCommand) == false)
                            {

                                while ((line2 = reader.ReadLine()) != null && line2 != "GO")
                                {
                                    LoggerManager.GetLogger().Trace("Eating line: {0}", line2);
                                }
                                this.ExecuteSqlStatement(theCommand, sb, ref statementsExecuted, totalExecutableStatements);
                            }

                        }
                        else
                        {
                            // Each SQL line is prefixed with a newline so lines stay separate and
                            // a trailing -- comment ends at its own line instead of swallowing the
                            // next.
                            sb.Append(Environment.NewLine);
                            sb.Append(line2);
                        }
                    }

                    // The version row is written after this commit, outside the transaction, so
                    // the schema changes are durable before the stored version moves.
                    Trans.Commit();

                    SetVersionNumber(sparams.SchemaName, scriptVersion);
                    LoggerManager.GetLogger().Info("Database Update to version: {0} complete", scriptVersion);
                    if (DatabaseUpgradeComplete != null)
                    {
                        DatabaseUpgradeComplete(null, null);
                    }

                }
                else
                {
                    // The transaction opened above is left uncommitted here and released in the
                    // finally block.
                    LoggerManager.GetLogger().Debug("Database already up to version {0}. Skipping update.", scriptVersion);
                }

            }
            catch (Exception ex)
            {
                try
                {
                    // Undoes everything the script and callouts did. The version is then reread
                    // through the same command; a difference from the pre-run value is only
                    // logged.
                    Trans.Rollback();
                    String afterRollbackVersion = GetVersionNumber(theCommand, sparams.SchemaName);
                    if (afterRollbackVersion != initialDatabaseVersion)
                    {
                        LoggerManager.GetLogger().Error("Transaction Rollback didn't result in original schema, restoring db from file");
                        LoggerManager.GetLogger().Info("Attempting database restore");
                    }
                }
                catch (Exception rollBackEx)
                {
                    LoggerManager.GetLogger().Error("Error occured AND there was a problem rolling back the database:\n {0}" + rollBackEx.ToString());
                    System.Windows.Forms.MessageBox.Show("Error occured AND there was a problem rolling back the database:\n {0}" + rollBackEx.ToString());
                }
                finally
                {
                    // In a finally so subscribers hear of the original error even when the
                    // rollback throws.
                    if (DatabaseUpgradeErrorOccurred != null)
                    {
                        DatabaseUpgradeErrorOccurred(null, new DatabaseUpgradeErrorEventArgs(ex));
                    }
                }

                StringBuilder warningMessage = new StringBuilder();
                // lineNum is the last line read when the error occurred; sb holds the failing
                // statement, or text still accumulating if the error came from a marker line.
                warningMessage.Append("Error in DB Script at line: " + lineNum.ToString() + ex.ToString());
                warningMessage.Append("\n\nCommand in Error:" + (sb != null ? sb.ToString() : string.Empty));
                LoggerManager.GetLogger().Error(warningMessage.ToString());
                MessageBox.Show(warningMessage.ToString(), "Script Error");
            }
            finally
            {
                // The connection is closed on every path, even when RunScript opened it, and also
                // when it was already open before the call. A database already up to date leaves
                // the transaction open, which disposing rolls back (else its lock outlived the close).
                Trans.Dispose();
                m_connection.Close();
                reader.Close();
            }

            LoggerManager.GetLogger().Debug(" done");
        }

        private bool EvaluateIfStatement(string line, DbCommand theCommand)
        {
            int start = line.IndexOf("(") + 1;
            string methodName = line.Substring(start, line.LastIndexOf("(") - start);
            LoggerManager.GetLogger().Debug("Sql Script Reflected Method Name: {0}", methodName);
            System.Reflection.MethodInfo target = this.GetType().GetMethod(methodName);
            if(target == null)
            {
                LoggerManager.GetLogger().Error("Method specified in SQL Script was not found");
                throw new Exception("Method not found");
            }
            bool returnValue = Convert.ToBoolean(target.Invoke(this, new object[] { theCommand }));
            LoggerManager.GetLogger().Debug("Method ({0}) returned: {1}", methodName, returnValue);     
            return returnValue;
        }

        /// <summary>
        /// Resolves assemblyName against the executable's directory, falling back to its bin
        /// subfolder, and loads it with Assembly.LoadFile. Namespace and class are matched
        /// case-insensitively over all types; the method is matched case-insensitively among public
        /// methods, only static ones qualify, and the last match wins. It must accept
        /// (DbConnection, DbTransaction). Every lookup failure and any exception from the call is
        /// logged and thrown, so RunScript rolls the whole script back.
        /// </summary>
        private void AssemblyCallout(string assemblyName, string nameSpace, string className, string methodName, DbConnection dbConnection, DbTransaction Trans)
        {
            string finalPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), assemblyName);

            if (!File.Exists(finalPath))
            {
                finalPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "bin"), assemblyName);
            }

            if (File.Exists(finalPath))
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(finalPath);

                Type[] types = assembly.GetTypes();
                Type typeToUse = null;
                foreach (Type t in types)
                {
                    if (t.Namespace.ToLower() == nameSpace.ToLower())
                    {
                        if (t.Name.ToLower() == className.ToLower())
                        {
                            typeToUse = t;
                            break;
                        }
                    }
                }

                if (typeToUse != null)
                {
                    System.Reflection.MethodInfo[] methodInfoArr = typeToUse.GetMethods();

                    System.Reflection.MethodInfo methodInfoToInvoke = null;

                    foreach (System.Reflection.MethodInfo m in methodInfoArr)
                    {
                        if (m.Name.ToLower() == methodName.ToLower())
                        {
                            if (m.IsStatic)
                            {
                                methodInfoToInvoke = m;
                            }
                        }
                    }

                    if (methodInfoToInvoke != null)
                    {
                        try
                        {
                            // Static call with a null target; an exception from the method arrives
                            // wrapped in TargetInvocationException and is rethrown unchanged after
                            // logging.
                            methodInfoToInvoke.Invoke(null, new object[] { dbConnection, Trans });
                        }
                        catch (Exception errEx)
                        {
                            LoggerManager.GetLogger().Error("Error Invoking callout method. {0}", methodName);
                            LoggerManager.GetLogger().Error(errEx.ToString());                           
                            throw;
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
                LoggerManager.GetLogger().Error("File Not Found: {0}", finalPath);
                throw new FileNotFoundException("File Not Found", finalPath);
            }
        }

        /// <summary>
        /// Binding to the ? markers in this class depends on the order parameters are added, which
        /// each caller keeps matched to its SQL.
        /// </summary>
        private static DbParameter CreateDbParameter(DbCommand command, string name, object value)
        {
            DbParameter p = command.CreateParameter();
            p.ParameterName = name;
            p.Value = value;
            return p;
        }

        /// <summary>
        /// Returns the stored version as major.minor, e.g. Major 3 and Minor 12 give "3.12". A
        /// missing row, and any failure such as the eimVersion table not existing yet, both yield
        /// "0.0". It reuses the caller's command, including its transaction, overwriting
        /// CommandText and clearing its parameters afterwards so later statements on that command
        /// carry none.
        /// </summary>
        public static String GetVersionNumber(DbCommand theCommand, string schemaName)
        {
            DbDataReader reader = null;
            String versionNum = "0.0";
            try
            {
                theCommand.CommandText = "SELECT Major, Minor FROM eimVersion WHERE SchemaName = ?";
                theCommand.Parameters.Add(CreateDbParameter(theCommand, "SchemaName", schemaName));
                reader = theCommand.ExecuteReader(CommandBehavior.Default);
                if (reader.Read())
                {
                    int major = reader.GetInt32(0);
                    int minor = reader.GetInt32(1);
                    versionNum = major + "." + minor;
                }
            }
            catch (Exception)
            {
                versionNum = "0.0";
                // don't log it; use default if version can't be found.
            }
            finally
            {
                try
                {
                    theCommand.Parameters.Clear();
                }
                catch (Exception)
                {
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return versionNum;
        }

        /// <summary>
        /// Ensures the table exists, then updates the row for schemaName or inserts one, on the
        /// connection without a transaction. Update and insert failures are logged and not
        /// rethrown, but a version string that is not numeric makes Int32.Parse throw.
        /// </summary>
        private void SetVersionNumber(string schemaName, String versionNum)
        {
            try
            {
                // Attempted every time; the error from an existing table is the expected case and
                // is swallowed.
                using (DbCommand theCommand = m_connection.CreateCommand())
                {
                    theCommand.Connection = m_connection;
                    theCommand.CommandText = "CREATE TABLE eimVersion (SchemaName VarChar(256) NOT NULL PRIMARY KEY, Major INT NOT NULL, Minor INT NOT NULL)";
                    theCommand.ExecuteNonQuery();
                    LoggerManager.GetLogger().Info("eimVersion Table created.");
                }
            }
            catch (Exception)
            {
                // ignore if we cant create it - implies it already exists.
            }

            int Major, Minor;
            // A version without a dot is a bare major, e.g. "4" becomes 4 and 0; "4.07" becomes 4
            // and 7, since parsing drops the leading zero.
            if (versionNum.IndexOf(".") < 0)
            {
                Major = Int32.Parse(versionNum);
                Minor = 0;
            }
            else {  // split from "#.#"
                Major = Int32.Parse(versionNum.Substring(0, versionNum.IndexOf(".")));
                Minor = Int32.Parse(versionNum.Substring(versionNum.IndexOf(".") + 1));
            }

            LoggerManager.GetLogger().Info("Setting Version Number to: {0}.{1}", Major, Minor);
            using (DbCommand theCommand = m_connection.CreateCommand())
            {
                theCommand.Connection = m_connection;
                theCommand.CommandText = "select * from eimVersion where SCHEMANAME = ?";
                theCommand.Parameters.Add(CreateDbParameter(theCommand, "SchemaName", schemaName));
                DbDataReader reader = theCommand.ExecuteReader();
                try
                {
                    // HasRows chooses between update and insert, keeping one row per schema name
                    // as the primary key requires.
                    if (reader.HasRows == true)
                    {
                        LoggerManager.GetLogger().Info("SCHEMA Entry [{0}] found.", schemaName);
                        try
                        {
                            using (DbCommand cucmmand = m_connection.CreateCommand())
                            {
                                cucmmand.CommandText = "UPDATE eimVersion SET Major=?, Minor=? WHERE SchemaName=?";
                                cucmmand.Parameters.Clear();
                                cucmmand.Parameters.Add(CreateDbParameter(cucmmand, "Major", Major));
                                cucmmand.Parameters.Add(CreateDbParameter(cucmmand, "Minor", Minor));
                                cucmmand.Parameters.Add(CreateDbParameter(cucmmand, "SchemaName", schemaName));
                                cucmmand.ExecuteNonQuery();
                                LoggerManager.GetLogger().Info("Update of version number was successful");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.GetLogger().Error("Error updating schema version number ", ExceptionHelper.PrintAllExceptions(ex));
                        }
                        finally
                        {
                            theCommand.Parameters.Clear();
                            reader.Close();
                        }
                    }
                    else
                    {
                        try
                        {
                            using (DbCommand insertCommand = m_connection.CreateCommand())
                            {
                                insertCommand.CommandText = "INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES (?, ?, ?)";
                                insertCommand.Parameters.Add(CreateDbParameter(insertCommand, "SchemaName", schemaName));
                                insertCommand.Parameters.Add(CreateDbParameter(insertCommand, "Major", Major));
                                insertCommand.Parameters.Add(CreateDbParameter(insertCommand, "Minor", Minor));
                                insertCommand.ExecuteNonQuery();
                                LoggerManager.GetLogger().Info("Insert of version number was successful");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.GetLogger().Error("Error inserting schema version number", ExceptionHelper.PrintAllExceptions(ex));
                        }
                        finally
                        {
                            theCommand.Parameters.Clear();
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                        reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Counts over a script given by file path; the stream overload closes the file.
        /// </summary>
        private int CountExecutableStatements(long fileLineOffset, String filename)
        {
            FileStream scriptStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            int count = CountExecutableStatements(fileLineOffset, scriptStream);

            return count;
        }

        /// <summary>
        /// Skips fileLineOffset lines, then counts lines starting with GO exactly as written,
        /// case-sensitive, up to the end of the stream. Closing the reader also closes the stream
        /// passed in.
        /// </summary>
        private int CountExecutableStatements(long fileLineOffset, Stream stream)
        {
            StreamReader reader = new StreamReader(stream);

            int count = 0;
            string line;

            // ReadLine past the end returns null, so an offset beyond the script length gives a
            // count of 0.
            for (int i = 0; i < fileLineOffset; i++)
                line = reader.ReadLine();

            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("GO"))
                    count++;
            }

            reader.Close();

            return count;
        }

        /// <summary>
        /// Orders two major.minor strings numerically, returning -1, 0 or 1. Both parts compare as
        /// integers, so "2.10" ranks above "2.9": majors tie at 2 and 10 &gt; 9 gives 1. Each
        /// string must contain a dot with digits on both sides, else Substring or Int32.Parse
        /// throws; identical strings return 0 before any parsing.
        /// </summary>
        public static int VersionCompare(String v1, String v2)
        {
            if (v1 == v2)	// minor optimization
                return 0;

            int dotPos = v1.IndexOf(".");
            int major1 = Int32.Parse(v1.Substring(0, dotPos));
            int minor1 = Int32.Parse(v1.Substring(dotPos + 1));

            int dotPos2 = v2.IndexOf(".");
            int major2 = Int32.Parse(v2.Substring(0, dotPos2));
            int minor2 = Int32.Parse(v2.Substring(dotPos2 + 1));

            if (major1 < major2)
                return -1;
            if (major1 > major2)
                return 1;

            // here if (major1 == major2)
            if (minor1 < minor2)
                return -1;
            if (minor1 > minor2)
                return 1;

            return 0;
        }
    }

    /// <summary>
    /// Immutable description of one upgrade run, passed to RunScript as its object argument.
    /// RequiredVersion is the highest marker version to apply and, like every version compared
    /// here, must be in major.minor form.
    /// </summary>
    public class SetupParameters
    {
        string m_script;
        string m_requiredVersion;
        string m_SchemaName;
        bool m_scriptIsResource;
        public string ScriptFile { get { return m_script; } }
        public string RequiredVersion { get { return m_requiredVersion; } }

        public string SchemaName { get { return m_SchemaName; } }

        /// <summary>
        /// Internal, so only code in this assembly chooses whether ScriptFile names a file or an
        /// embedded resource.
        /// </summary>
        internal bool ScriptIsResource { get { return m_scriptIsResource; } }

        public SetupParameters(String scriptFile, String requiredVersion, string schemaName, bool scriptIsResource)
        {
            m_script = scriptFile;
            m_requiredVersion = requiredVersion;
            m_SchemaName = schemaName;
            m_scriptIsResource = scriptIsResource;
        }
    }
}
