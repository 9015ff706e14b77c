using System.Runtime.Serialization;

namespace Bentley.Licensing.ServiceInterface.V1
    {
    /// <summary>
    /// The status of the license is used to indicated what the license authorizition state was.
    /// </summary>
    public enum LicenseStatus
        {
        /// <summary>
        /// Unknown
        /// </summary>
        Error = -1,
        /// <summary>
        /// Has authorization is checked out for offline use.
        /// </summary>
        CheckedOut = 90,
        /// <summary>
        /// The license has the authorization to use the product for limited time on the cloud and CHECKIN to save license.
        /// </summary>
        Evaluation = 91,
        /// <summary>
        /// The license has authorization.
        /// </summary>
        Ok = 101,
        /// <summary>
        /// The license authorization was obtained while running offline. Go Online to send usage to the server.
        /// </summary>
        Offline = 102,
        /// <summary>
        /// The license authorization is not yet active.
        /// </summary>
        PreActivation = 104,
        /// <summary>
        /// The license authorization is past its termination date.
        /// </summary>
        Expired = 105,
        /// <summary>
        /// Access Denied.
        /// </summary>
        AccessDenied = 106,
        /// <summary>
        /// Usage logging is disabled.
        /// </summary>
        DisabledByLogSend = 107,
        /// <summary>
        /// The license authorization has been disabled by policy.
        /// </summary>
        DisabledByPolicy = 108,
        /// <summary>
        /// The license authorization is NOT active yet.
        /// </summary>
        Trial = 109,
        /// <summary>
        /// The license authorization for the user not entitled.
        /// </summary>
        NotEntitled = 110,
        /// <summary>
        /// The license authorization is granted (the same as Ok).
        /// </summary>
        Entitled = Ok,
        /// <summary>
        /// The product is free of charge for the user.
        /// </summary>
        FreeOfCharge = 114,
        }

    /// <summary>
    /// The type of license is used to indicated what kind of license this is.  
    /// </summary>
    public enum LicenseType
        {
        /// <summary>
        /// Unknown
        /// </summary>
        Error = -1,
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// A regular commercial license.
        /// </summary>
        Commercial = 1,
        /// <summary>
        /// A academic license.
        /// </summary>
        Academic = 2,
        /// <summary>
        ///  A home user license.
        /// </summary>
        HomeUse = 3,
        /// <summary>
        /// A non commercial license.
        /// </summary>
        NonCommercial = 4,
        /// <summary>
        /// A timed trial license, terminating at end date.
        /// </summary>
        Trial = 5,
        /// <summary>
        /// A timed trial hands off to commercial.
        /// </summary>
        Evaluation = 6,
        /// <summary>
        /// Eval-And-Comm license.
        /// </summary>
        EvalAndComm = 7,
        /// <summary>
        /// A practitioner license.
        /// </summary>
        Practitioner = 8,
        /// <summary>
        /// A student license.
        /// </summary>
        Student = 9,
        /// <summary>
        /// A non-production License
        /// </summary>
        NonProduction = 10,
        /// <summary>
        /// A CFS Policy based License
        /// </summary>
        CFSPolicy = 11, 
        /// <summary>
        /// A CFS other than Policy based License
        /// </summary>
        CFSNoPolicy = 12, 
        };

    /// <summary>
    /// Production is 0, so a ProductMode field that is never assigned reads as Production. Keep the
    /// numbers fixed; inserting a member ahead of it would change what an unset value means.
    /// </summary>
    public enum ProductMode
    {
        /// <summary>
        /// The product is running in production mode.
        /// </summary>
        Production=0,
        /// <summary>
        /// The product is running in non production mode.
        /// </summary>
        NonProduction = 1,
    }

    /// <summary>
    /// Desktop is 0, so a ProductType field that is never assigned reads as Desktop. Client and
    /// Server are the two kinds that use a server based license.
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// The product is desktop product that can be run in online or offline mode.
        /// </summary>
        Desktop = 0,
        /// <summary>
        /// The product is a client software using a server based license.
        /// </summary>
        Client = 1,
        /// <summary>
        /// The product is an offline server software using a server based license.
        /// </summary>
        Server = 2,
        // Names the client API and the service use for the same kinds.
        License = Desktop,
        LocalConnect = Desktop,
        ConnectExtension = Client,
    }

    /// <summary>
    /// Log level definitions used by the service.
    /// </summary>
    public enum ServiceLogLevel
        {
        /// <summary>
        /// Values rise with severity, so a threshold test can compare numbers. For example, level
        /// &gt;= Warn (3) keeps Warn, Error and Fatal and drops Trace, Debug and Info. Trace is 0,
        /// so an unset level reads as Trace, the most verbose.
        /// </summary>
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warn = 3,
        Error = 4,
        /// <summary>
        /// Fatal has the highest value. A more severe level must take a higher number, and a new
        /// level must fit the rising order, or threshold comparisons will let the wrong levels
        /// through.
        /// </summary>
        Fatal = 5,
        };

    /// <summary>
    /// Event enum that can be passed to the OnEvent event.
    /// </summary>
    public static class LicensingEvent
    {
        /// <summary>
        /// The product has to call Register.
        /// </summary>
        public const int ReRegisterEvent = -1;
        /// <summary>
        /// an event happens when usage is sent successfully and live types are detected to be sent.
        /// </summary> 
        public const int LiveUsagePostingOccured = 0;
        /// <summary>
        /// an event happens when usage is sent successfully and deferred usage is detected to be sent.
        /// </summary> 
        public const int DeferredUsagePostingOccured = 1;
        /// <summary>
        /// an event happens when usage is unable to be sent. 
        /// </summary> 
        public const int UsagePostingErrorOccured = 2;
        /// <summary>
        /// The service requires the product to later force shutdown. This is used for instance when csmanager -fso is called.
        /// </summary>
        public const int ShutdownProduct = 3;

        /// <summary>
        /// an event happens when an instance of product running under CONNECT Client starts up.
        /// </summary> 
        public const int CCStartup = 4;
        /// <summary>
        /// an event happens when an instance of product running under CONNECT Client shuts down.
        /// </summary> 
        public const int CCShutdown = 5;
        /// <summary>
        /// an event happens when a user sign into an instance product running under CONNECT Client.
        /// </summary> 
        public const int CCLogin = 6;
        /// <summary>
        /// an event happens when a user signs out of an instance product running under CONNECT Client.
        /// </summary> 
        public const int CCLogout = 7;
        /// <summary>
        /// an event happens when an instance of product running under CONNECT Client reports feature track information.
        /// </summary>
        public const int CCFeatureTrack = 8;
    }

    /// <summary>
    /// Status code for the each single usage item.
    /// </summary>
    [DataContract]
    public enum UseAlertingStatus
    {
        /// <summary>
        /// Status code for the each single usage item that needs to be disabled.
        /// </summary>
        Disabled = 0,
        /// <summary>
        /// Status code for the each single usage item that needs to be alert.
        /// </summary>
        Alert = 1,

        /// <summary>
        /// Status code for the each single usage item that needs to be blocked.
        /// </summary>
        Block = 2,
        /// <summary>
        /// Status code for the each single usage item that the status is not known.
        /// </summary>
        Unknown = 3,
    }
    }
