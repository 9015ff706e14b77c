using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// The logger implementation for C# drivers.
    /// The current level of logging is determined when the constructor is called. The level is
    /// persisted until the logger is destroyed.
    /// </summary>
    public class DSILogger : ILogger
    {
        /// <summary>
        /// With a 10 ms sleep between tries, a locked file is given about one second before the
        /// write throws.
        /// </summary>
        private static readonly int MAX_LOG_RETRIES = 100;

        private static readonly string REGISTRY_LOGGING_VALUE = "DSILogging";
        private static readonly string REGISTRY_PATH_VALUE = "DSILoggingPath";
        private static readonly string REGISTRY_LEVEL_VALUE = "DSILoggingLevel";

        /// <summary>
        /// The output file name. This is built from the logging path (if given), plus the file name.
        /// It is set in the constructor.
        /// </summary>
        private string m_FileName;

        /// <summary>
        /// Initialize a new instance of a DSILogger object.
        /// </summary>
        /// <param name="fileName"> The file name to use for logging. </param>
        /// <remarks> This constructor grabs logging details from the registry and sets the internal state accordingly. </remarks>
        public DSILogger(string fileName) : this(fileName, LogLevel.Trace)
        {
            // Runs after the chained constructor, so the registry level replaces the Trace given
            // there.
            SetLoggingLevel();
        }

        /// <summary>
        /// Defaults to true, but SetLoggingEnabled replaces it first thing in every constructor.
        /// </summary>
        private bool m_IsLoggingEnabled = true;

        /// <summary>
        /// Initializes a new instance of a DSILogger object.
        /// </summary>
        /// <param name="fileName"> The file name to use for logging. </param>
        /// <param name="level"> The logging level to use for this file. </param>
        /// <remarks> This constructor allows other objects (e.g. Drivers) to log to their own file. </remarks>
        public DSILogger(string fileName, LogLevel level)
        {
            // The registry switch is read before the path; a failed path setup below turns logging
            // off anyway.
            SetLoggingEnabled();
            // With the two-argument constructor this level is final; the registry level is read
            // only by the one-argument one.
            Level = level;

            try
            {
                string loggingPath = GetLoggingPath();

                if (!string.IsNullOrEmpty(loggingPath))
                {
                    // Create the log file path to be sure that it exists.
                    Directory.CreateDirectory(loggingPath);
                }

                // The path ends with a separator or is empty, so an empty path leaves a file name
                // relative to the working directory.
                m_FileName = loggingPath + fileName;
            }
            catch
            {
                // Any failure creating the folder disables logging quietly instead of failing the
                // constructor.
                m_IsLoggingEnabled = false;
            }
        }

#region "Public Properties"

        /// <summary>
        /// Gets or sets whether logging is in effect or not.
        /// </summary>
        /// <remarks> Enable or disable whether logging is done or not. This may be useful if logging fatal messages. </remarks>
        public bool IsEnabled
        {
            get
            {
                // Level None counts as disabled even when the switch is on.
                return m_IsLoggingEnabled && (LogLevel.None != Level);
            }
            set
            {
                // Turning it on has no effect while Level is None.
                m_IsLoggingEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the current log level.
        /// </summary>
        public LogLevel Level
        {
            get;
            set;
        }

#endregion

        /// <summary>
        /// Frees unmanaged resources
        /// </summary>
        public void Dispose()
        {
            // Does nothing.
        }

        /// <summary>
        /// Log something at the DEBUG level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogDebug(string packageName, string className, string methodName, string message)
        {
            // Each level method writes only when its level is at or below the current Level in
            // enum order.
            if (IsInLevel(LogLevel.Debug))
            {
                WriteLogLine(LogLevel.Debug, packageName, className, methodName, message);
            }
        }

        /// <summary>
        /// Log something at the ERROR level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogError(string packageName, string className, string methodName, string message)
        {
            if (IsInLevel(LogLevel.Error))
            {
                WriteLogLine(LogLevel.Error, packageName, className, methodName, message);
            }
        }

        /// <summary>
        /// Log something at the FATAL level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogFatal(string packageName, string className, string methodName, string message)
        {
            if (IsInLevel(LogLevel.Fatal))
            {
                WriteLogLine(LogLevel.Fatal, packageName, className, methodName, message);
            }
        }

        /// <summary>
        /// Log the entry to the method at the DEBUG level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        public void LogFunctionEntrance(string packageName, string className, string methodName)
        {
            if (IsInLevel(LogLevel.Debug))
            {
                // An empty message makes WriteLogLine leave out the colon.
                WriteLogLine(LogLevel.Debug, packageName, className, methodName, "");
            }
        }

        /// <summary>
        /// Log the entry to the method at a specified level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="level"> The level to log the message at. </param>
        public void LogFunctionEntrance(string packageName, string className, string methodName, LogLevel level)
        {
            if (IsInLevel(level))
            {
                WriteLogLine(level, packageName, className, methodName, "");
            }
        }

        /// <summary>
        /// Log something at the INFO level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogInfo(string packageName, string className, string methodName, string message)
        {
            if (IsInLevel(LogLevel.Info))
            {
                WriteLogLine(LogLevel.Info, packageName, className, methodName, message);
            }
        }

        /// <summary>
        /// Log something at the TRACE level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogTrace(string packageName, string className, string methodName, string message)
        {
            if (IsInLevel(LogLevel.Trace))
            {
                WriteLogLine(LogLevel.Trace, packageName, className, methodName, message);
            }
        }

        /// <summary>
        /// Log something at the WARNING level.
        /// </summary>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        public void LogWarning(string packageName, string className, string methodName, string message)
        {
            if (IsInLevel(LogLevel.Warning))
            {
                WriteLogLine(LogLevel.Warning, packageName, className, methodName, message);
            }
        }

#region "Private Methods"

        /// <summary>
        /// Check what value is set in the registry for the logging path.
        /// returns empty string if there is an error
        /// </summary>
        private string GetLoggingPath()
        {
            // Check the system registry to see if there is a configured logging path.
            try
            {
                string loggingPath = Utilities.GetRenbeviaRegistryValue(REGISTRY_PATH_VALUE) as string;
                if( loggingPath == null)
                {
                    // A missing value means no folder, so the file name stands on its own.
                    return "";
                }
                else if (!string.IsNullOrEmpty(loggingPath) && !loggingPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // The separator is appended so the file name can be joined without one, for
                    // example "C:\logs" plus "driver.log" becomes "C:\logs\driver.log".
                    loggingPath += Path.DirectorySeparatorChar;
                }
                return loggingPath;
            }
            // Null value likely.
            catch(Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Check whether a log at this level should be recorded.
        /// </summary>
        /// <param name="level"> The level to check. </param>
        private bool IsInLevel(LogLevel level)
        {
            // Relies on the LogLevel order: lower values are more severe, so Level Debug also lets
            // Error and Warning through.
            return m_IsLoggingEnabled && level <= Level && (LogLevel.None != level);
        }

        /// <summary>
        /// Set whether logging is enabled or not by interrogating the registry for a value.
        /// </summary>
        private void SetLoggingEnabled()
        {
            // If there is null entry in the registry or the entry is 0, logging should be turned off.
            // If something goes wrong, assume the user does not want to log when we can't determine.
            try
            {
                string logging = Utilities.GetRenbeviaRegistryValue(REGISTRY_LOGGING_VALUE) as string;
                // Only the exact string "1" turns logging on; a number stored as an integer,
                // "true" or " 1" all leave it off.
                m_IsLoggingEnabled = (logging == "1");
            }
            catch (Exception)
            {
                m_IsLoggingEnabled = false;
            }
        }

        /// <summary>
        /// Determine what the current level of logging will be by interrogating the registry.
        /// </summary>
        private void SetLoggingLevel()
        {
            // If there is null entry in the registry, logging should be turned off.
            try
            {
                object RegistryValueObject = Utilities.GetRenbeviaRegistryValue(REGISTRY_LEVEL_VALUE);

                if (null == RegistryValueObject)
                {
                    // No level entry means no logging, even when the switch is on.
                    Level = LogLevel.None;
                    return;
                }

                string RegistryValueString = RegistryValueObject.ToString();
                //Try interpreting the value as an integer, then as a string
                try
                {
                    // Numbers are tried first, so "3" becomes level 3 before any name is checked.
                    int RegistryValueInt = int.Parse(RegistryValueString);
                    //User specified an out of range number, so bound it to an acceptable value.
                    //This adds some robustness to the user-specification system
                    //(also if this integer belongs to a future version with new log levels)
                    if (RegistryValueInt < 0)
                    {
                        // Negative values clamp to None and values above 6 clamp to Trace, so any
                        // integer maps to a level.
                        Level = LogLevel.None;
                    }
                    else if (RegistryValueInt > 6)
                    {
                        Level = LogLevel.Trace;
                    }
                    else
                    {
                        Level = (LogLevel)RegistryValueInt;
                    }
                }
                catch
                {
                    // None is set first, so an unknown name turns logging off.
                    Level = LogLevel.None;
                    // Names are case-sensitive; "log_error" falls through to None.
                    if ("LOG_FATAL" == RegistryValueString)
                    {
                        Level = LogLevel.Fatal;
                    }
                    else if ("LOG_ERROR" == RegistryValueString)
                    {
                        Level = LogLevel.Error;
                    }
                    else if ("LOG_WARNING" == RegistryValueString)
                    {
                        Level = LogLevel.Warning;
                    }
                    else if ("LOG_INFO" == RegistryValueString)
                    {
                        Level = LogLevel.Info;
                    }
                    else if ("LOG_DEBUG" == RegistryValueString)
                    {
                        Level = LogLevel.Debug;
                    }
                    else if ("LOG_TRACE" == RegistryValueString)
                    {
                        Level = LogLevel.Trace;
                    }
                }
            }
            catch (Exception)
            {
                // A failed registry read falls back to Trace, the opposite of the missing-value
                // case above.
                Level = LogLevel.Trace;
            }
        }

        /// <summary>
        /// Write something to the log file.
        /// </summary>
        /// <param name="level"> The level this log is at. </param>
        /// <param name="packageName"> The name of the package the code is in. </param>
        /// <param name="className"> The name of the class the code is in. </param>
        /// <param name="methodName"> The name of the method the code is in. </param>
        /// <param name="message"> The message to log for the code. </param>
        private void WriteLogLine(LogLevel level, string packageName, string className, string methodName, string message)
        {
            // Build the time stamp. It will take the format "MMM dd HH:mm:ss.kkk".
            string logLine = System.DateTime.Now.ToString("MMM dd HH:mm:ss.fff");
            // The level name is padded to 8 characters so the columns line up, for example "ERROR
            // ".
            logLine += string.Format(" {0,-8}", level.ToString().ToUpper());
            // Don't need a period if there's no message
            if (string.IsNullOrEmpty(message))
            {
                // The thread ID follows the padded level directly, with no separator.
                logLine += string.Format("{0} {1}.{2}.{3}", Thread.CurrentThread.ManagedThreadId, packageName, className, methodName);
            }
            else
            {
                logLine += string.Format("{0} {1}.{2}.{3}: {4}", Thread.CurrentThread.ManagedThreadId, packageName, className, methodName, message);
            }
            logLine += Environment.NewLine;

            // We may have multiple threads trying to access the IO resource.
            // We try again until it succeeds if it is currently in use.
            int numRetries = 0;
            while (true)
            {
                try
                {
                    // Opened in append mode and closed after every line, so the file is never held
                    // open between writes.
                    using (StreamWriter outStream = new StreamWriter(m_FileName, true))
                    {
                        outStream.Write(logLine);
                    }
                    break;
                }
                catch (IOException ex)
                {
                    // Don't expect to have that many retries. It's likely we got locked out of this log.
                    numRetries++;
                    if (MAX_LOG_RETRIES <= numRetries)
                    {
                        // "throw ex" resets the stack trace to this line.
                        throw ex;
                    }
                    // Waits 10 ms between tries, so 100 tries add up to about one second.
                    Thread.Sleep(10);
                }
            }
        }
#endregion
    }
}
