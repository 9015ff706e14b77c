namespace Ixtador.Setup.BA
{
using System.ComponentModel;

/// <summary>
/// Stateless object to deal with Win32 error codes.
/// </summary>
    public static class WinErrors
    {
        /// <summary>
        /// Get the system message associated with an error code.
        /// </summary>
        public static string GetSystemMessage(uint errorCode)
        {
            Win32Exception win32Error = new Win32Exception((int)errorCode);

            // A period is appended however the system message already ends.
            return win32Error.Message + ".";
        }
    }
}
