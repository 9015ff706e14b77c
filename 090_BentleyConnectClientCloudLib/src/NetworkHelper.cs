using System;
using System.Configuration;
using Bentley.Select.Shareable;
using System.Net.Http;
using System.Threading;

namespace Bentley.Connect.Client.CloudLib
{
    /// <summary>
    /// Network helper
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// Get client
        /// </summary>
        /// <returns></returns>
        public static HttpClient GetClient()
        {
            // Check whether body of http request has to be logged. If true, then proceed.
            string enableLoggingCheck = System.Configuration.ConfigurationManager.AppSettings["EnableHttpRequestLogging"];
            if(!String.IsNullOrEmpty(enableLoggingCheck))
            {
                // Any casing of "true" switches tracing on; every other non-empty value leaves it
                // off.
                if (String.Compare(enableLoggingCheck, "true", true) == 0)
                    return GetClient(true);
            }
            // Missing, empty or non-"true" settings all give a client with no logging handler.
            return GetClient(false);
        }

        /// <summary>
        /// Get client
        /// </summary>
        /// <returns></returns>
        public static HttpClient GetClient(bool logBaseHttpRequests)
        {
            HttpClient client;
            if (logBaseHttpRequests)
            {
                // The logging handler wraps a plain handler, so every request through this client
                // is traced before it goes to the network.
                client = new HttpClient(new HttpClientLoggingHandler(new HttpClientHandler()));
            }
            else
            {
                // Default Http Client handling
                client = new HttpClient();
            }

            // The job might contain large files - therefore, set the timeout to a potentially higher value (default: 60min)
            client.Timeout = GetSendTimeoutValue();
            LoggerManager.GetLogger().Trace("GetClient() Request Timeout Value = {0}", client.Timeout.TotalMinutes);
            return client;
        }

        /// <summary>
        /// Used both as the starting value and as the fallback when the setting cannot be parsed.
        /// </summary>
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;

        /// <summary>
        /// Gets the send timeout value
        /// </summary>
        /// <returns></returns>
        public static TimeSpan GetSendTimeoutValue()
        {
            int timeOutValue = DEFAULT_SENDTIMEOUT_IN_MINUTES;

            string strSendTimeOutValue = ConfigurationManager.AppSettings["ConnectClient_SendTimeout"];

            // A missing, empty or non-integer setting gives 60 minutes; "90" gives 1 hour 30
            // minutes. Zero or negative values parse and are passed on unchanged.
            return (string.IsNullOrEmpty(strSendTimeOutValue) || !int.TryParse(strSendTimeOutValue, out timeOutValue) ?
                new TimeSpan(0, DEFAULT_SENDTIMEOUT_IN_MINUTES, 0) : new TimeSpan(0, timeOutValue, 0));
        }
    }
}
