using System;
using System.Threading;
using Common.Logging;

namespace Bentley.Licensing.Client.API.Utils
{
    /// <summary>
    /// The service client's probe of the licensing service's start-up event.
    /// </summary>
    public class ApiHelper
    {
        private readonly ILog m_logger;

        public ApiHelper(ILog logger)
        {
            m_logger = logger;
        }

        /// <summary>
        /// True while the licensing service's start-up event (made by the service once it has
        /// started) exists in this session; any failure counts as not up.
        /// </summary>
        public bool IsStartupWaitHandleUp()
        {
            try
            {
                EventWaitHandle waitHandle;
                if (!EventWaitHandle.TryOpenExisting("licenseservice#startup", out waitHandle))
                    return false;
                waitHandle.Close();
                return true;
            }
            catch (Exception e)
            {
                m_logger?.Debug("IsStartupWaitHandleUp: " + e.Message);
                return false;
            }
        }
    }
}
