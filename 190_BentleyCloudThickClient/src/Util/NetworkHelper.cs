/*
 * Builds HttpClient instances configured from the application's appSettings. The parameterless
 * GetClient reads EnableHttpRequestLogging to decide whether requests go through
 * HttpClientLoggingHandler, and both overloads set the timeout from GetSendTimeoutValue. Every
 * call returns a new client that the caller owns.
 */
using Common.Logging;
using System;
using System.Configuration;
using System.Net.Http;

namespace Bentley.Cloud.ThickClient.Util
{
    public static class NetworkHelper
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(NetworkHelper));
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;

        public static HttpClient GetClient()
        {
            string enableHttpRequestLogging = ConfigurationManager.AppSettings["EnableHttpRequestLogging"];
            // The match ignores case, so "True" or "TRUE" turn logging on, while a missing setting
            // or any other value gives a plain client.
            if (!string.IsNullOrEmpty(enableHttpRequestLogging) && string.Compare(enableHttpRequestLogging, "true", true) == 0)
                return NetworkHelper.GetClient(true);
            return NetworkHelper.GetClient(false);
        }

        public static HttpClient GetClient(bool logBaseHttpRequests)
        {
            HttpClient httpClient;
            if (logBaseHttpRequests)
            {
                HttpClientHandler innerHandler = new HttpClientHandler();
                // HttpClientLoggingHandler is built around a fresh HttpClientHandler, which it
                // receives as its inner handler.
                httpClient = new HttpClient((HttpMessageHandler)new HttpClientLoggingHandler(innerHandler));
            }
            else
                httpClient = new HttpClient();
            httpClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            s_logger.TraceFormat("GetClient() Request Timeout Value = {0}", (object)httpClient.Timeout.TotalMinutes);
            return httpClient;
        }

        public static TimeSpan GetSendTimeoutValue()
        {
            int result = DEFAULT_SENDTIMEOUT_IN_MINUTES;
            // ConnectClient_SendTimeout is read as whole minutes, so "90" gives 90 minutes, while
            // a missing, empty or non-integer value such as "1.5" falls back to 60.
            string s = ConfigurationManager.AppSettings["ConnectClient_SendTimeout"];
            if (string.IsNullOrEmpty(s) || !int.TryParse(s, out result))
                return new TimeSpan(0, NetworkHelper.DEFAULT_SENDTIMEOUT_IN_MINUTES, 0);
            else
                return new TimeSpan(0, result, 0);
        }
    }
}
