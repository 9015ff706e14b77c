/*
 * Exposes lazily loaded integer settings for web-service calls, each cached in a static field.
 * Zero in the cache means "not loaded yet", so a getter re-reads its source on every access while
 * it still holds zero. Values come from the app configuration through CAConfigurationManager. The
 * timeout can also fall back to organization settings in CASessionInformation.
 */
using Bentley.Connect.Advisor.Entity.Globals;
using Common.Logging;
using System;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.Globals
{
    public class ConnectAdvisorSettings
    {
        public static int DEFAULT_AUTOREFRESH_TIMEOUT_RATE = 60;

        const int c_TimeoutForWebServicesInSecondsDefault = 60;
        static int s_TimeoutForWebServicesInSeconds = 0;
        /// <summary>
        /// Lookup order: the config key, then the organization setting of the same name, then 60.
        /// For example, with no config key and no org settings loaded, the result is 60.
        /// </summary>
        public static int TimeoutForWebServicesInSeconds
        {
            get
            {
                if (s_TimeoutForWebServicesInSeconds == 0)
                {
                    s_TimeoutForWebServicesInSeconds = CAConfigurationManager.GetInt("TimeOutForWebServicesInSeconds");
                    // If value not defined in config use the value from org settings and if its not present then put default value
                    if (s_TimeoutForWebServicesInSeconds == 0)
                    {
                        if (CASessionInformation.CA_OrgSettings != null && CASessionInformation.CA_OrgSettings.Count > 0)
                        {
                            if (CASessionInformation.CA_OrgSettings.ContainsKey("TimeOutForWebServicesInSeconds"))
                                s_TimeoutForWebServicesInSeconds = Int32.Parse(CASessionInformation.CA_OrgSettings["TimeOutForWebServicesInSeconds"]);
                            else
                                s_TimeoutForWebServicesInSeconds = c_TimeoutForWebServicesInSecondsDefault;
                        }
                        else
                            s_TimeoutForWebServicesInSeconds = c_TimeoutForWebServicesInSecondsDefault;
                    }
                }

                return s_TimeoutForWebServicesInSeconds;
            }
        }


        const int c_maxRetriesDefault = 3;
        static int s_maxRetries = 0;
        public static int MaxRetries
        {
            get
            {
                // A missing key gives the default of 3. A key explicitly set to "0" is returned as
                // 0 and is read again on every access, because 0 is the not-loaded marker.
                if (s_maxRetries == 0)
                {
                    s_maxRetries = CAConfigurationManager.GetInt("MaxRetriesForWebServices", c_maxRetriesDefault);
                }

                return s_maxRetries;
            }
        }


        const int c_maxRetriesDefault1 = 1;
        static int s_maxRetries1 = 0;
        public static int MaxRetries1
        {
            get
            {
                if (s_maxRetries1 == 0)
                {
                    s_maxRetries1 = CAConfigurationManager.GetInt("MaxRetriesForWebServices1", c_maxRetriesDefault1);
                }
                return s_maxRetries1;
            }
        }
    }
}
