using Bentley.Licensing.Common;
using System;
using Serilog;
using System.Configuration;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// A logging class for local log issues that will be independent of other processes.
    /// </summary>
    public static class QuickLogger
    {
        /// <summary>
        /// The logging configuration in a lazy object
        /// </summary>
        private static Lazy<ILogger> _quicklog;

        /// <summary>
        /// A global method to fetch the logging
        /// </summary>
        public static ILogger QuickLog
        {
            // Returns null only if the field was never assigned. After the static constructor runs
            // it always holds a logger.
            get { return _quicklog?.Value; }
        }


        static QuickLogger()
        {
            // A missing appSettings key gives null, and null is passed through to the factory
            // unchanged.
            var filePath = ConfigurationManager.AppSettings["Serilog_Quicklog_File_Path"];
            var rollingFile = ConfigurationManager.AppSettings["Serilog_Roll_On_Size_Limit"];
            var fileSizeLimit = ConfigurationManager.AppSettings["Serilog_File_Size_Limit_Bytes"];
            var maxRetainedFiles = ConfigurationManager.AppSettings["Serilog_Max_Retained_Files"];

            _quicklog = new Lazy<ILogger>(() =>
                SerilogLoggerFactory.ConvertToLogger(filePath, rollingFile, fileSizeLimit, maxRetainedFiles, false, true));

            // Reading Value here builds the logger immediately, not on first use, so a null result
            // can be replaced before anyone calls QuickLog.
            if (_quicklog.Value == null)
            {
                //the quicklogger gets used a lot. By having a logging fail, we shouldn't bring down licensing, you know?
                //so we're provide a backup.
                _quicklog = new Lazy<ILogger>(() =>
                   new LoggerConfiguration().CreateLogger());
            }
        }
    }
}
