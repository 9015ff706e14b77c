/*
 * Writes log lines to a per-process file only when a registry flag enables backup logging, and
 * drops them otherwise. All instances share static state: the enabled flag, which each constructor
 * rereads from the registry without using the cache; the lazily built log path; and one writer
 * that is opened on the first write and kept for the whole process. Creating the writer and
 * writing take separate locks. An IOException while opening, or any exception while writing, is
 * reported only through debugger output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API
{
    class BackupLogger : ICCLogger, IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Win32 sharing-violation number, compared against the HResult of an IOException when the
        /// writer cannot be opened.
        /// </summary>
        private const int ERROR_SHARING_VIOLATION = 32;

        private static readonly object _writeSyncObject = new object();
        private static readonly object _createSyncObject = new object();
        /// <summary>
        /// Shared by every instance, so the registry read of the most recently constructed logger
        /// decides for all of them.
        /// </summary>
        private static volatile bool s_isBackupLoggingEnabled = false;
        /// <summary>
        /// Opened once by Write and not closed by Dispose; it is reset to null only after an I/O
        /// error other than a sharing violation.
        /// </summary>
        private static System.IO.TextWriter s_tw = null;
        private static string s_logFile = null;

        private static string RegKeyBentleyDesktopClient = @"Software\Bentley\BentleyDesktopClient";

        /// <summary>
        /// Sends text to an attached debugger and serves as the fallback channel when the log file
        /// cannot be opened or written.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        private static extern void OutputDebugString(string lpOutputString);

        public BackupLogger()
        {
            s_isBackupLoggingEnabled = GetIsApiBackupLoggingEnabled(true);
        }

        private class LevelString
        {
            internal static readonly string TRACE = @"TRACE";
            internal static readonly string DEBUG = @"DEBUG";
            internal static readonly string WARNING = @"WARN";
            internal static readonly string INFO = @"INFO";
            internal static readonly string ERROR = @"ERROR";
            internal static readonly string FATAL = @"FATAL";
        }

        /// <summary>
        /// Returns if API Backup Logging is enabled as per the registry.
        /// </summary>
        /// <param name="skipCache">Set false to get the value from Registry Cache.</param>
        protected bool GetIsApiBackupLoggingEnabled(bool skipCache = false)
        {
            // A missing value, a value that is not a DWORD integer, or an unreadable key all give
            // false; any nonzero integer gives true.
            return (RegistryHelper.GetRegistryValue("HKLM", RegKeyBentleyDesktopClient, "ConnectAPI_EnableBackupLogging", skipCache) as int?).GetValueOrDefault() != 0;
        }

        /// <summary>
        /// Gets the full path to the API backup loggings file
        /// </summary>
        public static string LogFile
        {
            get
            {
                if (string.IsNullOrEmpty(s_logFile))
                {
                    // In cross-user session mode the file goes under CommonApplicationData,
                    // otherwise under the user's LocalApplicationData; the path is kept in
                    // s_logFile, so the mode is checked only while it is still empty.
                    var baseDir = Service.DesktopApiRunMode.IsXUserSessionModeEnabled() ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    // For process id 1234 named app, the file is ConnectAPI_1234_app.log inside
                    // Bentley\Logs.
                    var fileName = $"ConnectAPI_{Process.GetCurrentProcess().Id}_{Process.GetCurrentProcess().ProcessName}.log";
                    s_logFile = System.IO.Path.Combine($"{baseDir}\\Bentley\\Logs", fileName);
                }

                return s_logFile;
            }
        }

        private static void Write(string level, string format, params object[] args )
        {
            if (string.IsNullOrEmpty(LogFile))
                return;

            try
            {
                // The writer is created at most once; the file is opened for append with
                // FileShare.ReadWrite, so other processes can still open it.
                lock (_createSyncObject)
                {
                    if (s_tw == null)
                    {
                        var stream = System.IO.Stream.Synchronized(System.IO.File.Open(LogFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));
                        s_tw = System.IO.TextWriter.Synchronized(new System.IO.StreamWriter(stream));
                    }
                }
            }
            catch (System.IO.IOException ioe)
            {
                // A sharing violation leaves any existing writer alone, while any other I/O error
                // closes and clears it, so the next call tries to open the file again.
                switch (ioe.HResult)
                {
                    // ignore if sharing violation, as likely the file is already 
                    // opened by some other process which happened to start 
                    // between the above check as the following exception catch.
                    case ERROR_SHARING_VIOLATION:
                        OutputDebugString(@"ConnectAPI:DefaultLogger:TextWriter warn - file opened already");
                        break;
                    default:
                        OutputDebugString(@"ConnectAPI:DefaultLogger:TextWriter error - " + ioe.Message);
                        s_tw?.Close();
                        s_tw = null;
                        break;
                }
            }
            // Each line holds the date and time with milliseconds, the managed thread id in
            // brackets, the level, then the text. Format is passed through string.Format only when
            // args are given, so braces in plain messages stay literal; every public method sends
            // plain messages.
            string msg = string.Format(@"{0} [{1}] {2} - {3}", DateTime.Now.ToString(@"MM-dd-yyyy HH:mm:ss.fff"), System.Threading.Thread.CurrentThread.ManagedThreadId, level, args.Length != 0 ? string.Format(format, args) : format);
            try
            {
                // A failure here, including one caused by a writer that could not be opened, is
                // swallowed and sent only to debugger output.
                lock (_writeSyncObject)
                {
                    s_tw.WriteLine(msg);
                    s_tw.Flush();
                }
            }
            catch (Exception ex)
            {
                OutputDebugString(@"ConnectAPI:DefaultLogger:Write error - " + ex.Message);
            }
        }

        /// <see cref="ICCLogger.Trace(string)"/>
        public void Trace( string message )
        {
            // Each level method tests the shared flag before doing any work, so disabled logging
            // costs only this check.
            if (s_isBackupLoggingEnabled)
            {
                Write(LevelString.TRACE, message);
            }
        }

        /// <see cref="ICCLogger.Debug(string)"/>
        public void Debug( string message )
        {
            if (s_isBackupLoggingEnabled)
            {
                Write(LevelString.DEBUG, message);
            }
        }

        /// <see cref="ICCLogger.Info(string)"/>
        public void Info( string message )
        {
            if (s_isBackupLoggingEnabled)
            {
                Write(LevelString.INFO, message);
            }
        }

        /// <see cref="ICCLogger.Warn(string)"/>
        public void Warn( string message )
        {
            if (s_isBackupLoggingEnabled)
            {
                Write(LevelString.WARNING, message);
            }
        }

        /// <see cref="ICCLogger.Error(string)"/>
        public void Error( string message )
        {
            if (s_isBackupLoggingEnabled)
            {
                Write(LevelString.ERROR, message);
            }
        }

        protected virtual void Dispose( bool disposing )
        {
            if ( !disposedValue )
            {
                if ( disposing )
                {
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Only marks this instance as disposed; the static writer stays open for other instances
        /// and for the rest of the process.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose( bool disposing )' method
            Dispose( disposing: true );
            GC.SuppressFinalize( this );
        }
    }
}
