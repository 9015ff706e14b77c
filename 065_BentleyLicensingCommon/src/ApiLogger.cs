/*
 * Writes licensing API log lines to a per-process text file through the Common.Logging ILog
 * interface. Only the plain-message and format-string overloads of each level send anything to the
 * file. Each of them passes a level tag and its text to the private Write. Write does nothing
 * unless the static enabled flag, which every constructor refreshes from the machine
 * configuration, is set and LogFile resolves to a path. LogFile builds that path once from the
 * service's configured log location, the process id and the process name, caches it, and creates
 * the ApiLogs folder along the way. Write opens one static, synchronized writer shared by all
 * instances on first use and appends each line under a lock.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Configuration; // to load api logging config path
using System.Threading;
using Common.Logging;
using Common.Logging.Factory;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// A Licensing-specific implementation of ILog
    /// Granular file logging.
    /// </summary>
    public class ApiLogger : ILog, IDisposable
    {
        /// <summary>
        /// Level tags written into each log line; the warning level appears in the file as WARN,
        /// not WARNING.
        /// </summary>
        private class LevelString
        {
            internal static readonly string TRACE = "TRACE";
            internal static readonly string DEBUG = "DEBUG";
            internal static readonly string WARNING = "WARN";
            internal static readonly string INFO = "INFO";
            internal static readonly string ERROR = "ERROR";
            internal static readonly string FATAL = "FATAL";
        }

        // apiLoggingEnabled is set from the machine configuration whenever an instance is constructed.
        private static volatile bool apiLoggingEnabled = false;

        /// <summary>
        /// Guards the WriteLine and Flush pair so lines from different threads do not interleave;
        /// the create lock below separately guards the one-time opening of the writer.
        /// </summary>
        private static readonly object _writeSyncObject = new object();
        private static readonly object _createSyncObject = new object();
        /// <summary>
        /// One writer shared by every ApiLogger instance in the process; it stays null until the
        /// first enabled Write opens the file.
        /// </summary>
        private static TextWriter s_tw = null;
        /// <summary>
        /// Cached result of LogFile; once set it is not recomputed, so later changes to the service
        /// configuration or install path do not move the log.
        /// </summary>
        private static string s_logFile = null;

        /// <summary>
        /// Gets file path of the API log file
        /// Path has format:
        /// ....\ApiLogs\ServiceClientAPI_444_w3wp.log
        /// </summary>
        public static string LogFile
        {
            get
            {
                // The path is built only while the cache is empty and an install path is known;
                // with an empty install path the getter returns null and Write skips logging.
                if (String.IsNullOrEmpty(s_logFile) && MachineConfiguration.LicenseServiceInstallPath != string.Empty)
                {
                    // read the logging path from the service config file.
                    //
                    // This should be deterministic based on the current code's deployment path.  For this to work, the
                    // service code and service client code would have to be running from the same folder.
                    string configPath = Path.Combine(MachineConfiguration.LicenseServiceInstallPath,"Bentley.Licensing.Service.exe");
                    // Opens the configuration that belongs to the service executable in the
                    // install folder, so the log location comes from the service's settings rather
                    // than from this process's own config.
                    var svcConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(configPath);
                    var basePath = svcConfig.AppSettings.Settings["Serilog_File_Path"].Value;
                    // Server mode or a named-key SYSTEM process puts the logs under the
                    // machine-wide common application data folder; otherwise they go under the
                    // current user's local application data. If the configured value is already an
                    // absolute path, Path.Combine returns it unchanged and the special folder is
                    // ignored.
                    if (MachineConfiguration.ServerModeEnabled || MachineConfiguration.NamedKeySYSTEMProcessEnabled)
                    {
                        // service calling from a service -- on server or container
                        basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), basePath);
                    }
                    else
                    {
                        // client user on a windows desktop
                        basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), basePath);
                    }
                    // The configured value is treated as a file path, and only its directory is
                    // kept; e.g. Logs\service.log in server mode gives the folder
                    // <CommonApplicationData>\Logs, so API logs land in
                    // <CommonApplicationData>\Logs\ApiLogs.
                    string folder = Path.GetDirectoryName(basePath);
                    folder = Path.Combine(folder, "ApiLogs");
                    // CreateDirectory also creates missing parent folders and does nothing when
                    // the folder exists, so the first read of LogFile creates the folder before
                    // anything is written.
                    Directory.CreateDirectory(folder);
                    // Process id and name make the file specific to each process; e.g. id 1200 and
                    // name MyApp give ServiceClientAPI_1200_MyApp.log.
                    string logName = string.Format("ServiceClientAPI_{0}_{1}.log", Process.GetCurrentProcess().Id, Process.GetCurrentProcess().ProcessName);
                    s_logFile = Path.Combine(folder, logName);
                }
                return s_logFile;
            }
        }

        [DllImport("kernel32.dll")]
        private static extern void OutputDebugString(string lpOutputString);

        /// <summary>
        /// Checks the gate, opens the shared writer if needed, formats one line and then appends
        /// and flushes it. With no args the format text is written verbatim, so braces in a plain
        /// message are not parsed as placeholders.
        /// </summary>
        private static void Write(string level, string format, params object[] args)
        {
            // The enabled flag is tested first, so while logging is off LogFile is never
            // evaluated: no config file is read and no folder is created.
            if (!apiLoggingEnabled || String.IsNullOrEmpty(LogFile))
            {
                return;
            }

            try
            {
                // make sure we are logging on the thread safe stream. 
                lock (_createSyncObject)
                {
                    // Testing for null inside the lock means that two threads racing on the first
                    // write open the file only once.
                    if (s_tw == null)
                    {
                        // Append keeps the lines of earlier runs and creates the file if it is
                        // missing. ReadWrite sharing lets the file be read, or opened by another
                        // writer, while this handle is held.
                        Stream stream = Stream.Synchronized(File.Open(LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                        s_tw = TextWriter.Synchronized(new StreamWriter(stream));
                    }
                }
            }
            catch (IOException ex)
            {
                int hresult = ex.HResult;

                // Only the low 16 bits of the HResult are compared. An HResult whose low word is
                // 0x0020 takes this branch, which reports the file as already open and leaves s_tw
                // as it is.
                if ((hresult & 0xFFFF) == 0x20)
                {
                    OutputDebugString("ServiceClientAPI:DefaultLogger:TextWriter warn - file opened already");
                }
                else
                {
                    // Some other problem. Fall down...
                    OutputDebugString("ServiceClientAPI:DefaultLogger:TextWriter error - " + ex.Message);
                    // For any other I/O error s_tw ends up null, so the next Write call tries to
                    // open the file again.
                    s_tw?.Close();
                    s_tw = null;
                }
            }

            // Each line holds a millisecond timestamp, the managed thread id in brackets, the
            // level tag and the text. E.g. WarnFormat("{0} seats", 3) on thread 7 gives
            // "<timestamp> [7] WARN - 3 seats". A null message from an object overload leaves the
            // text part empty, because string.Format renders a null argument as an empty string.
            string message = string.Format("{0} [{1}] {2} - {3}",
                DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"),
                Thread.CurrentThread.ManagedThreadId,
                level,
                args.Length > 0 ? string.Format(format, args) : format);

            try
            {
                // even with lock, we can't use the created s_tw test because it will NOT
                // be set to null if there is an exception thrown while doing the Flush
                lock (_writeSyncObject)
                {
                    // The flush after every line sends it to the file right away, since nothing
                    // else in this class flushes or closes the writer. Keeping both calls under
                    // one lock keeps each line whole.
                    s_tw.WriteLine(message);
                    s_tw.Flush();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from writing or flushing are sent to the debugger output and
                // swallowed here instead of reaching the logging caller.
                OutputDebugString("ServiceClientAPI:DefaultLogger:Write error - " + ex.Message);
            }
        }

        private bool disposedValue = false; // To detect redundant calls
        /// <summary>
        /// Only sets the flag. The static writer and cached path are shared, so disposing one
        /// instance does not stop the others from logging.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The static flag is overwritten by every constructor, so the most recently constructed
        /// instance's reading of ApiLoggingOn applies to all instances.
        /// </summary>
        public ApiLogger()
        {
            // read whether api logging is enabled from the machine configuration
            apiLoggingEnabled = MachineConfiguration.ApiLoggingOn;
        }

        /// <summary>
        /// Every level check reports true; the only gate on output is the enabled flag inside
        /// Write. Callers that test these properties still build their messages when file logging
        /// is off.
        /// </summary>
        public bool IsTraceEnabled
        {
            get { return true; }
        }

        public bool IsDebugEnabled
        {
            get { return true; }
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        public bool IsFatalEnabled
        {
            get { return true; }
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public bool IsWarnEnabled
        {
            get { return true; }
        }

        public IVariablesContext GlobalVariablesContext
        {
            get { throw new NotImplementedException(); }
        }

        public IVariablesContext ThreadVariablesContext
        {
            get { throw new NotImplementedException(); }
        }

        public INestedVariablesContext NestedThreadVariablesContext
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The message is converted with ToString, so any object can be logged. The same
        /// applies to every (object message) overload.
        /// </summary>
        public void Trace(object message)
        {
            Write(LevelString.TRACE, message?.ToString());
        }

        public void Trace(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Args are expanded by string.Format using the current culture; with an empty args array
        /// the format text is logged as is.
        /// </summary>
        public void TraceFormat(string format, params object[] args)
        {
            Write(LevelString.TRACE, format, args);
        }

        public void TraceFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void TraceFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void TraceFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Trace(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Trace(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Trace(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Trace(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same path as Trace(object), tagged DEBUG.
        /// </summary>
        public void Debug(object message)
        {
            Write(LevelString.DEBUG, message?.ToString());
        }

        public void Debug(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Placeholders in format are filled from args, and the line is tagged DEBUG.
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            Write(LevelString.DEBUG, format, args);
        }

        public void DebugFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void DebugFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Debug(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Debug(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Debug(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Debug(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs message.ToString() tagged INFO, or empty text when message is null.
        /// </summary>
        public void Info(object message)
        {
            Write(LevelString.INFO, message?.ToString());
        }

        public void Info(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The string.Format expansion happens in Write after the enabled check, so nothing is
        /// formatted while logging is off.
        /// </summary>
        public void InfoFormat(string format, params object[] args)
        {
            Write(LevelString.INFO, format, args);
        }

        public void InfoFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void InfoFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Info(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Info(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Info(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Info(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tagged WARN in the file through LevelString.WARNING.
        /// </summary>
        public void Warn(object message)
        {
            Write(LevelString.WARNING, message?.ToString());
        }

        public void Warn(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Expands the format with args and writes a WARN line; a format that does not match the
        /// args throws before the guarded write.
        /// </summary>
        public void WarnFormat(string format, params object[] args)
        {
            Write(LevelString.WARNING, format, args);
        }

        public void WarnFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void WarnFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Warn(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Warn(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Warn(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Warn(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs message.ToString() as an ERROR line.
        /// </summary>
        public void Error(object message)
        {
            Write(LevelString.ERROR, message?.ToString());
        }

        public void Error(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Formats and writes an ERROR line through the same shared writer as every other level.
        /// </summary>
        public void ErrorFormat(string format, params object[] args)
        {
            Write(LevelString.ERROR, format, args);
        }

        public void ErrorFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void ErrorFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Error(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Error(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Error(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Error(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs message.ToString() as a FATAL line.
        /// </summary>
        public void Fatal(object message)
        {
            Write(LevelString.FATAL, message?.ToString());
        }

        public void Fatal(object message, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void FatalFormat(string format, params object[] args)
        {
            // Formats and writes a FATAL line; like the other levels it is written only when API
            // logging was enabled at the last construction.
            Write(LevelString.FATAL, format, args);
        }

        public void FatalFormat(string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void FatalFormat(IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            throw new NotImplementedException();
        }

        public void Fatal(Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Fatal(Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }

        public void Fatal(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback)
        {
            throw new NotImplementedException();
        }

        public void Fatal(IFormatProvider formatProvider, Action<FormatMessageHandler> formatMessageCallback, Exception exception)
        {
            throw new NotImplementedException();
        }
    }
}
