// The severities of Bentley.Logging by name, as IfcLogger (172) names them; each has the value of its SEVERITY.
namespace Bentley.Logging
{
    public enum LogSeverity
    {
        Fatal = SEVERITY.LOG_FATAL,
        Error = SEVERITY.LOG_ERROR,
        Warning = SEVERITY.LOG_WARNING,
        Info = SEVERITY.LOG_INFO,
        Debug = SEVERITY.LOG_DEBUG,
        Trace = SEVERITY.LOG_TRACE,
    }
}
