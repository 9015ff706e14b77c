namespace Bentley.Connect.Client.PrefSyncAPI.Interface
{
    /// <summary>
    /// Interface for communication with BUDDI
    /// </summary>
    public interface IAuthentication
    {
        ///Gets the Security Token
        string GetSecurityToken();

        /// Gets the LogonUserID in use
        string GetUserID();

        /// Gets the BuddiUrl
        string GetBuddiUrl();

        /// Returns if the current session can get basic logon credentials - required for logging on to the file service when running as host app
        /// For example - in CONNECT Studio...this will be true
        bool LogonCredentialsAvailable();
    }
}
