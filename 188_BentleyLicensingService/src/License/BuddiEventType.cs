using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Service.License
{
    /// <summary>
    /// Event ids: those the service raises to its listeners and those the connection client's auth
    /// events carry. The ids a listener receives follow the client API's LicensingEvent numbers
    /// where the meaning is the same; the code gives no numbers for the others, which are numbered
    /// after them.
    /// </summary>
    internal enum BuddiEventType
    {
        CHECKOUT = LicensingEvent.LiveUsagePostingOccured,
        CHECKIN = LicensingEvent.DeferredUsagePostingOccured,
        ERROR = LicensingEvent.UsagePostingErrorOccured,
        SHUTTING_DOWN = LicensingEvent.ShutdownProduct,
        GLOBAL_STATUS_LOGGED_IN = LicensingEvent.CCLogin,
        GLOBAL_STATUS_LOGGED_OUT = LicensingEvent.CCLogout,
        GLOBAL_AUTH_TOKEN_NEEDED = 9,
        GLOBAL_GE_NO_RESOURCE_AUTH = 10,
        GLOBAL_STATUS_SIGNIN_ERROR = 11,
        DM_LOGIN = 12,
        DM_LOGOUT = 13,
        CC_LOGIN_SUCCESS = 14,
        DM_NEED_LOGIN = 15,
        GE_UNAUTHORIZED_CRITICAL = 16,
    }
}
