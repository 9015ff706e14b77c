/*
 * Maps each Serilog event level to its log4net-style name and attaches it as the Log4NetLevel
 * property, so output templates can show TRACE, DEBUG, INFO, WARN, ERROR or FATAL.
 */
using Serilog.Core;
using Serilog.Events;

/// <summary>
/// Adds a "Log4NetLevel" property holding the log4net style name of the event's level.
/// </summary>
public class Log4NetLevelMapperEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        string level = string.Empty;
        switch (logEvent.Level)
        {
            case LogEventLevel.Debug:
                level = "DEBUG";
                break;
            case LogEventLevel.Error:
                level = "ERROR";
                break;
            case LogEventLevel.Fatal:
                level = "FATAL";
                break;
            case LogEventLevel.Information:
                level = "INFO";
                break;
            case LogEventLevel.Verbose:
                level = "TRACE";
                break;
            case LogEventLevel.Warning:
                level = "WARN";
                break;
        }
        // AddPropertyIfAbsent keeps any Log4NetLevel already on the event. The final false stores
        // the string as a scalar rather than destructuring it.
        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("Log4NetLevel", level, false));
    }
}
