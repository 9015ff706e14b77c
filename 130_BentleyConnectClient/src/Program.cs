using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.SerilogTools;
using Bentley.Connect.Client.Service;
using Bentley.Select.Shareable;
using Common.Logging;
using Microsoft.Win32;
using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

namespace Bentley.Connect.Client
{
    /// <summary>
    /// Program entry point class
    /// </summary>
    class Program
    {
        static ILog s_logger;

        [DllImport("kernel32.dll")]
        static extern void OutputDebugString(String lpOutputString);

        /// <summary>
        /// Sets up the logging configuration. Done here to ensure the logger starts correctly and doesn't overwrite the previous log file.
        /// </summary>
        private static void ConfigureLogging()
        {
            try
            {
                // With multi-user session mode the logs go under the shared ProgramData folder,
                // otherwise under the user's local folder.
                string strLogPath = DesktopApiRunMode.IsXUserSessionModeEnabled() ?
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) :
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                var fileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location) + ".log";
                // When the registry flag is set each process writes its own file, e.g.
                // "App.exe.1234.log", so concurrent instances do not share one file.
                if(ShouldUseProcessIdLogging())
                {
                    fileName = $"{Path.GetFileName(Assembly.GetExecutingAssembly().Location)}.{Process.GetCurrentProcess().Id}.log";
                }

                var strLogFilePath = Path.Combine(strLogPath, @"Bentley\Logs\" + fileName);
                OutputDebugString($"Log files will be written to = '{strLogFilePath}'");
                // Level is left at Verbose so filtering is left to the app settings read last,
                // which may override earlier values.
                var logger = new Serilog.LoggerConfiguration()
                          .Enrich.With(new Log4NetLevelMapperEnricher())
                          .Enrich.With(new ShortSourceContextEnricher())
                          .Enrich.WithThreadId()
                          .Enrich.FromLogContext()
                          .MinimumLevel.Verbose() // logLevel is really obtained from the app.config, but we don't want Serilog to filter it out. we need everything
                          .WriteTo.PersistentFile(strLogFilePath, outputTemplate: "{Timestamp:MM-dd-yy HH:mm:ss.fff} [{ThreadId}] {Log4NetLevel} - {ShortSourceContext:l} - {Message:lj}{NewLine}{Exception}",
                                                    fileSizeLimitBytes: ApplicationSettings.GetIntSetting("LogFileSizeInMb", 10) * 1048576, shared: true, retainedFileCountLimit: 5, rollOnFileSizeLimit: true)
                          .ReadFrom.AppSettings()
                          .CreateLogger();
                // Must run before any logger is fetched in Main so that Common.Logging output
                // reaches this Serilog sink.
                Serilog.Log.Logger = logger;

                //adding listener for Debug.WriteLine messages
                System.Diagnostics.Debug.Listeners.Add(new CommonLoggingTraceListener(global::Common.Logging.LogManager.GetLogger("DebugOutRedirect")));
            }
            catch (Exception)
            {
                // Nothing can be done.
            }
        }

        /// <summary>
        /// Returns if the logging should use a process Id
        /// </summary>
        /// <returns>true if we need separate logs for each process</returns>
        private static bool ShouldUseProcessIdLogging()
        {
            try
            {
                // Any value that is not "true" or "false", or a registry read failure, falls back
                // to a single shared log file.
                string useProcessIdLogging = RegistryHelper.GetRegistryValue("HKLM", @"Software\Bentley\BentleyDesktopClient\Install", "CCLogByProcessId") as string;
                if (!string.IsNullOrEmpty(useProcessIdLogging))
                {
                    return bool.Parse(useProcessIdLogging);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        public static void Main()
        {
            // The "debug" argument starts a debugger before logging is set up, so start-up can be
            // stepped through.
            if (Globals.Arguments.Exists("debug"))
                Debugger.Launch();
            ConfigureLogging();
            if (null == s_logger)
                s_logger = LogManager.GetLogger(typeof(Program));

            s_logger.Debug(String.Format(" SetProcessThrottling returned: {0}", QoSThrottling.SetProcessThrottling()));

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
