/*
 * Event payload carrying one log entry's level, subject and message as public fields.
 */
using System;

namespace Bentley.InstllFramework.Common
{
    public class LogEventArgs : EventArgs
    {
        public LogLevel LogLevel;
        public string Subject;
        public string Message;
    }
}
