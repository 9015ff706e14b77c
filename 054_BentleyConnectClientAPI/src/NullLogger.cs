/*
 * Implements the logger interface with methods that ignore every message, and is registered for
 * COM under a fixed GUID and ProgId, so COM callers can create a logger that writes nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API
{
    [ComVisible(true)]
    [Guid("5EB624B3-E0EA-41A7-87F3-1288753EC1CB")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId( "API.NullLogger" )]
    public class NullLogger : ICCLogger
    {
        public void Trace(string message)
        {
        }
        public void Debug(string message)
        {
        }
        public void Info(string message)
        {
        }
        public void Warn(string message)
        {
        }
        public void Error(string message)
        {
        }
    }
}
