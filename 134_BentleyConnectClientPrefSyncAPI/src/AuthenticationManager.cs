using System;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// The signed-in user of the connection client (Manager) as the sync API sees it: the user id, the sync data
    /// service's address (BUDDI, or the "SyncDataService" setting) and a token for that service.
    /// </summary>
    public class AuthenticationManager : IAuthentication
    {
        public string GetSecurityToken()
        {
            string url = GetBuddiUrl();
            return url == null ? null : Manager.GetManager().UserManager.CreateTokenRequestDelegate(url)();
        }

        /// <summary>Null when no user is signed in.</summary>
        public string GetUserID()
        {
            return LogonCredentialsAvailable() ? Manager.GetManager().UserManager.UserId : null;
        }

        /// <summary>The sync data service's address without trailing slashes; null when signed out or on error.</summary>
        public string GetBuddiUrl()
        {
            try
            {
                if (!LogonCredentialsAvailable()) return null;
                return URLManager.GetSyncDataServiceURL().TrimEnd('/');
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("AuthenticationManager.GetBuddiUrl() threw an error: {0}", e.Message);
                return null;
            }
        }

        public bool LogonCredentialsAvailable()
        {
            try
            {
                return Manager.GetManager().UserLoginSucceeded;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("AuthenticationManager.LogonCredentialsAvailable() threw an error: {0}", e.Message);
                return false;
            }
        }
    }
}
