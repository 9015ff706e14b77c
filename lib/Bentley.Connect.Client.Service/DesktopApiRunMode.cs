using System;
using LicensingRunMode = Bentley.Licensing.ServiceInterface.V1.DesktopApiRunMode;

namespace Bentley.Connect.Client.Service
{
    public enum ApiRunMode
    {
        Normal,
        XUserSession
    }

    /// <summary>
    /// How the desktop API is reached (named pipe, or HTTP for cross-user and normal-session-over-HTTP modes) under
    /// the name the connection client's parts use; the settings are the licensing service's (its DesktopApiRunMode
    /// reads the same registry values), so this hands each call on to it.
    /// </summary>
    public static class DesktopApiRunMode
    {
        public static ApiRunMode GetApiRunMode() => (ApiRunMode)(int)LicensingRunMode.GetApiRunMode();
        public static bool IsXUserSessionModeEnabled() => LicensingRunMode.IsXUserSessionModeEnabled();
        public static bool IsXUserSessionIdentityValid(string val) => LicensingRunMode.IsXUserSessionIdentityValid(val);
        public static Guid GetXUserSessionIdentity() => LicensingRunMode.GetXUserSessionIdentity();
        public static int GetXUserSessionPort() => LicensingRunMode.GetXUserSessionPort();
        public static bool IsNormalSessionOverHttpEnabled() => LicensingRunMode.IsNormalSessionOverHttpEnabled();
        public static bool IsNormalSessionOverHttpIdentityValid(string val) => LicensingRunMode.IsNormalSessionOverHttpIdentityValid(val);
        public static Guid GetNormalSessionOverHttpIdentity() => LicensingRunMode.GetNormalSessionOverHttpIdentity();
        public static int GetNormalSessionOverHttpLcPort() => LicensingRunMode.GetNormalSessionOverHttpLcPort();
        public static int GetNormalSessionOverHttpCcPort() => LicensingRunMode.GetNormalSessionOverHttpCcPort();
    }
}
