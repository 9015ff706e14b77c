using System.Runtime.Serialization;

namespace Bentley.Connect.Client.Service
{
    /// <summary>
    /// The fault the API service returns; its code is one of ConnectClientFaultCodes, which the client API passes on
    /// as its own error codes.
    /// </summary>
    [DataContract]
    public class ConnectClientFault
    {
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public string Message { get; set; }

        public ConnectClientFault(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    /// <summary>The fault codes: the client API's error codes (ConnectClientAPIErrorCode) and the two run-mode checks.</summary>
    public static class ConnectClientFaultCodes
    {
        public const int USER_ALREADY_LOGGED_IN = 10001;
        public const int USER_NOT_LOGGED_IN = 10002;
        public const int API_OBSOLETE = 10008;
        public const int UNHANDLED_EXCEPTION = 10009;
        public const int SERVICE_UNAVAILABLE = 10010;
        public const int USER_NOT_AFFILIATED = 10011;
        public const int NORMALSESSIONOVERHTTP_INVALID_CLIENT = 10012;
        public const int XUSERSESSION_INVALID_CLIENT = 10013;
        public const int PREFSYNC_PLUGIN_NOT_FOUND = 11001;
        public const int PREFSYNC_APP_NOT_REGISTERED = 11002;
    }

    /// <summary>
    /// Event codes of the V2 callback's EventRaised, as the client API's listeners get them (its GenericEventIds:
    /// 1 login, 2 logout, 5 new managed settings).
    /// </summary>
    public static class GlobalEvents
    {
        public const int UserHasLoggedIn = 1;
        public const int UserHasLoggedOut = 2;
        public const int SettingsUpdatedForProduct = 5;
        public const int PublishFileComplete = 6;
    }
}
