/*
 * Integer codes for generic client events, kept out of COM by ComVisible(false).
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(false)]
    public static class GenericEventIds
    {
        /// <summary>
        /// Being const, these values are copied into callers at compile time, so changing one means
        /// rebuilding every caller.
        /// </summary>
        public const Int32 Login = 1;
        public const Int32 Logout = 2;
        public const Int32 AppStartup = 3;
        public const Int32 AppShutdown = 4;
        public const Int32 NewManagedSettingsAvailable = 5;
    }
}
