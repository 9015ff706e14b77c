// For the connection client (130): whether the client program starts when the user logs on to Windows, kept as
// the program's value under the user's Run key (written from the client's callers, its options window and the
// first sign-in, which turns it on).
using System.Diagnostics;
using Microsoft.Win32;

namespace Bentley.Connect.Client.Framework
{
    public partial class Manager
    {
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        const string RunValueName = "Bentley.Connect.Client";

        public bool RunClientAtLogin
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RunKey, false))
                    return key?.GetValue(RunValueName) != null;
            }
            set
            {
                using (var key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    if (value)
                        key.SetValue(RunValueName, "\"" + Process.GetCurrentProcess().MainModule.FileName + "\"");
                    else
                        key.DeleteValue(RunValueName, false);
                }
            }
        }
    }
}
