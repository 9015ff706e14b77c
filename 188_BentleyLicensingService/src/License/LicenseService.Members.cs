using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Bentley.Cloud.ThickClient.Util.YACLAP;
using Bentley.Licensing.Common;
using Bentley.Licensing.ServiceInterface.V1;
using Common.Logging;

namespace Bentley.Licensing.Service.License
{
    /// <summary>
    /// The service's shared state that its other pieces use: loggers, the event listeners and the
    /// products started per session, its command line, and its endpoint defaults (the same
    /// addresses and limits the client API uses).
    /// </summary>
    public partial class LicenseService
    {
        private static ILog s_logger = LogManager.GetLogger<LicenseService>();
        private static Serilog.ILogger quick_logger = QuickLogger.QuickLog;
        private static bool s_registeredForEvents;

        private static readonly ConcurrentDictionary<IAPILicenseCallback, CallbackInfo> m_callbackList = new ConcurrentDictionary<IAPILicenseCallback, CallbackInfo>();
        private static readonly ConcurrentDictionary<string, List<int>> m_productSessionList = new ConcurrentDictionary<string, List<int>>();
        private static readonly ConcurrentDictionary<string, DateTime> LastLogged = new ConcurrentDictionary<string, DateTime>();

        private static readonly ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(), new char[] { '-', '/' }, ':');

        private const int DEFAULT_MAXIMUM_CONNECTIONS = 200;
        private const int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;
        private const int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 1440;
        private const string NET_NAMEDPIPE_ADDR = "net.pipe://localhost/licenseservice/client/apiservice";
        private const string NET_NAMEDPIPE_ADDR_SYSTEM = "net.pipe://localhost/licenseservice/client/SYSTEMapiservice";

        /// <summary>
        /// A subscribed listener: false once a call to it found its channel aborted, and the
        /// session it belongs to.
        /// </summary>
        private class CallbackInfo
        {
            public bool active;
            public string sessionId;
        }

        /// <summary>
        /// Results of calls that answer with a plain code.
        /// </summary>
        public enum ErrorCode
        {
            Failure = -1,
            Success = 0,
        }
    }
}
