/*
 * Per-session admin service that reports the server version, machine name, catalog versions and
 * cultures, and streams server log messages back to a registered client. RegisterClient captures
 * the caller's callback channel and subscribes to the static log event; UnRegisterClient undoes
 * both.
 */
using System;
using System.ServiceModel;
using System.Reflection;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// One instance per client session, with calls allowed to run concurrently on it.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
    InstanceContextMode = InstanceContextMode.PerSession)]
    public class SpcAdminContract : ISpcAdminContract
    {
        private ISpcAdminCallback callback = null;

        public string GetServerVersion()
        {
            string strVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return strVersion;
        }

        public string GetServerName()
        {
            string strName = System.Environment.MachineName;
            return strName;
        }

        public string[] GetAllAvailableCatalogVersions()
        {
            // Returns null instead of a list when the database manager is not configured.
            if (SCDBManagerSingleton.Instance.IsProperlyConfigured() == false)
            {
                return null;
            }
            return SCDBManagerSingleton.Instance.GetAllAvailableCatalogVersions();
        }

        public void RegisterClient()
        {
            callback = OperationContext.Current.GetCallbackChannel<ISpcAdminCallback>();
            // Each call adds another handler, so registering twice forwards every message twice.
            SCDBManagerSingleton.LogMessage += new DBManagerLogMessage(OnLogMessage);

        }
        public void UnRegisterClient()
        {
            callback = null;
            // Removing a new delegate works because delegates over the same instance and method
            // compare equal.
            SCDBManagerSingleton.LogMessage -= new DBManagerLogMessage(OnLogMessage);
        }

        public void OnLogMessage(string msg)
        {
            if (callback != null)
            {
                callback.ServerLogMessages(msg);
            }
        }

        public string[] GetAllAvailableCultures(string strCatalogVersion)
        {
            return SCDBManagerSingleton.Instance.GetAllAvailableCultures(strCatalogVersion);
        }
    }
}
