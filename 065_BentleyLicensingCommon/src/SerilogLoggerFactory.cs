using System;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Builds the licensing programs' Serilog file loggers from their appSettings values
    /// (Serilog_File_Path, Serilog_Roll_On_Size_Limit, Serilog_File_Size_Limit_Bytes, Serilog_Max_Retained_Files).
    /// </summary>
    public static class SerilogLoggerFactory
    {
        /// <summary>
        /// One level switch is shared by every logger made here, so a verbosity change reaches them all at once.
        /// </summary>
        private static readonly LoggingLevelSwitch s_levelSwitch = new LoggingLevelSwitch(LogEventLevel.Verbose);

        /// <summary>
        /// Runtime verbosity in the interval [0;5]: Trace, Debug, Info, Warn, Error, Fatal.
        /// </summary>
        public static int LoggingLevel
        {
            get { return (int)s_levelSwitch.MinimumLevel; }
            set { s_levelSwitch.MinimumLevel = (LogEventLevel)Math.Max(0, Math.Min(5, value)); }
        }

        /// <summary>
        /// Returns a logger writing to filePath (environment variables expanded), or null when there is no path
        /// or the logger can't be built. A missing or unreadable size, roll or retention value keeps Serilog's default.
        /// readAppSettings also applies the "serilog:" appSettings keys; shared lets several processes write one file.
        /// </summary>
        public static ILogger ConvertToLogger(string filePath, string rollOnSizeLimit, string fileSizeLimitBytes, string maxRetainedFiles, bool readAppSettings, bool shared = false)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;
            try
            {
                long sizeLimit;
                int retained;
                bool roll;
                var config = new LoggerConfiguration()
                    .MinimumLevel.ControlledBy(s_levelSwitch)
                    .Enrich.With(new Log4NetLevelMapperEnricher())
                    .WriteTo.File(Environment.ExpandEnvironmentVariables(filePath),
                        outputTemplate: "{Timestamp:MM-dd-yy HH:mm:ss.fff} {Log4NetLevel} - {SourceContext:l} - {Message:lj}{NewLine}{Exception}",
                        fileSizeLimitBytes: long.TryParse(fileSizeLimitBytes, out sizeLimit) ? sizeLimit : 1024L * 1024 * 1024,
                        rollOnFileSizeLimit: bool.TryParse(rollOnSizeLimit, out roll) && roll,
                        retainedFileCountLimit: int.TryParse(maxRetainedFiles, out retained) ? retained : 31,
                        shared: shared);
                if (readAppSettings)
                    config = config.ReadFrom.AppSettings();
                return config.CreateLogger();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// How the feature-level selector's choice is reset, as the licensing database stores it.
    /// </summary>
    public enum FlsResetMode
    {
        Off = -1,
        Duration,
    }
}
