namespace Bentley.Connect.Licensing
{
    /// <summary>
    /// Sets the logging levels
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// DEBUG follows implicitly as 0.
        /// </summary>
        ERROR = -1,
        DEBUG,
    }
}
