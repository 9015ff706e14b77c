// Written from Program.ConfigureLogging, its only caller: the enricher of the short source name the log
// template prints, the Debug-output listener that hands Debug.WriteLine to Common.Logging, and the
// PersistentFile sink (no served package: it hands on to Serilog's file sink with the same options).
using System;
using System.Diagnostics;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Bentley.Connect.Client.SerilogTools
{
    /// <summary>Adds "ShortSourceContext": the last part of the logger's source context.</summary>
    public class ShortSourceContextEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            string shortName = string.Empty;
            if (logEvent.Properties.TryGetValue(Constants.SourceContextPropertyName, out LogEventPropertyValue value)
                && value is ScalarValue scalar && scalar.Value is string source)
                shortName = source.Substring(source.LastIndexOf('.') + 1);
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ShortSourceContext", shortName));
        }
    }

    /// <summary>Writes trace output (Debug.WriteLine) to a Common.Logging logger at debug level.</summary>
    public class CommonLoggingTraceListener : TraceListener
    {
        readonly global::Common.Logging.ILog m_log;

        public CommonLoggingTraceListener(global::Common.Logging.ILog log)
        {
            m_log = log;
        }

        public override void Write(string message) { m_log.Debug(message); }

        public override void WriteLine(string message) { m_log.Debug(message); }
    }

    public static class PersistentFileExtensions
    {
        /// <summary>A rolling log file that keeps the previous files (Serilog's file sink).</summary>
        public static LoggerConfiguration PersistentFile(this LoggerSinkConfiguration sink, string path, string outputTemplate,
            long? fileSizeLimitBytes, bool shared, int? retainedFileCountLimit, bool rollOnFileSizeLimit)
        {
            return sink.File(path, outputTemplate: outputTemplate, fileSizeLimitBytes: fileSizeLimitBytes, shared: shared,
                retainedFileCountLimit: retainedFileCountLimit, rollOnFileSizeLimit: rollOnFileSizeLimit);
        }
    }
}
