using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// System Architecture being reported.
    /// </summary>
    [ComVisible(true)]
    public enum Architecture
    {
        ARCH_X86 = 0,
        /// <summary>
        /// This is implicitly 1. The numbers cross COM, so existing values must not shift.
        /// </summary>
        ARCH_X64,
    }

    /// <summary>
    /// Client attribute names understood by licensing.
    /// </summary>
    static class KnownClientAttributeNames
    {
        /// <summary>
        /// These short keys are sent verbatim as attribute names, so renaming a value changes what
        /// the service receives.
        /// </summary>
        public const string OSVersion          = "osver";
        public const string Architecture       = "arch";
        public const string Locale             = "locale";
        public const string Platform           = "plat";
        public const string LicenseAPIVersion  = "licver";
    }

    /// <summary>
    /// Return status codes for license requests.
    /// </summary>
    [ComVisible(true)]
    public enum LicenseStatusCode
    {
                   /// <summary>
                   /// The values are fixed numbers shared with COM callers and the service. There
                   /// is no 103, so don't renumber or fill gaps.
                   /// </summary>
                   Checkout   = 90,   // License is a product checkout from a Bentley Server.
                   Evaluation = 91,
                   /// <summary>
                   /// Error is -1, outside the 90–110 success and state range.
                   /// </summary>
                   Error =      -1,
                   Ok = 101, // License file OK, server OK
                   Offline = 102, // License file OK, server unavailable
                   PreActivation = 104,	// Service has not yet received data to activate. 
                   Expired = 105,
                   AccessDenied = 106,	// User is blocked by a Bentley license manager. 
                   DisabledByLogSend = 107,
                   DisabledByPolicy = 108,
                   Trial = 109,
                   NotEntitled = 110,
    }

    /// <summary>
    /// License types
    /// </summary>
    [ComVisible(true)]
    public enum LicenseType
    {
        /// <summary>
        /// Unknown is 0, so an unset field reads as Unknown rather than Error.
        /// </summary>
        Error           = -1,
        Unknown         = 0,
        Commercial      = 1,
        Academic        = 2,
        HomeUse         = 3,
        NonCommercial   = 4,
        Trial           = 5,
        Evaluation      = 6,
        EvalAndComm     = 7,
        Practitioner    = 8,
        Student         = 9,
        NonProduction   = 10,
        CFSPolicy       = 11,
        CFSNoPolicy     = 12 
    }

    /// <summary>
    /// Holds the native win32 api declarations.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// RtlGetVersion reports the real OS version regardless of the application manifest. The
        /// caller must set the struct's size field first.
        /// </summary>
        [DllImport("ntdll.dll", SetLastError = false)]
        public static extern long RtlGetVersion(ref OSVERSIONINFOEX version);
    }

    /// <summary>
    /// Tri-state booleans to be used by licensing DAL functions.
    /// </summary>
    [ComVisible(true)]
    public enum OptionalBool
    {
        /// <summary>
        /// Unspecified is 0 so a default value means "don't care". False is 2, so a bool or 0/1
        /// integer cannot be cast in directly.
        /// </summary>
        Unspecified     = 0, // Do not care or does not apply.
        True            = 1, // Yes/1/True
        False           = 2,
    }

    /// <summary>
    /// Platform types that are reportable by licensing.
    /// </summary>
    [ComVisible(true)]
    public enum PlatformType
    {
        /// <summary>
        /// Unknown is 0, so an unset platform reads as Unknown.
        /// </summary>
        PLATFORM_TYPE_Unknown = 0,
        PLATFORM_TYPE_MicroStation = 1,
        PLATFORM_TYPE_AutoCAD = 2,
        PLATFORM_TYPE_ArcGIS = 3,
        PLATFORM_TYPE_Standalone = 4,
        PLATFORM_TYPE_Navigator = 5,
        PLATFORM_TYPE_MX = 6,
        PLATFORM_TYPE_GEOPAK = 7,
        PLATFORM_TYPE_InRoads = 8,
        PLATFORM_TYPE_OpenPlantModeler = 9,
        PLATFORM_TYPE_OutlookConnector = 10,
        PLATFORM_TYPE_SharePointConnector = 11,
        PLATFORM_TYPE_ProjectWise = 12,
    }

    /// <summary>
    /// Log levels supported by the service backend.
    /// </summary>
    [ComVisible(true)]
    public enum ServiceLogLevel
    {
        /// <summary>
        /// Values rise with severity, so a numeric comparison selects "this level and above".
        /// </summary>
        Trace = 0,
        Debug = 1,
        Info  = 2,
        Warn  = 3,
        Error = 4,
        Fatal = 5
    }


    /// <summary>
    /// Status of use-based alerting capabilities in licensing.
    /// </summary>
    [ComVisible(true)]
    public enum UseAlertingStatus
    {
        /// <summary>
        /// No license or no alerting entitlement.
        /// </summary>
        Disabled = 0, 
        /// <summary>
        /// Can collect use alerts.
        /// </summary>
        Alert = 1,
        /// <summary>
        /// Registration is expected for the licensed product.
        /// </summary>
        Block = 2,
        /// <summary>
        /// User info not yet determined.
        /// </summary>
        Unknown = 3 
    }
    
}
