using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Utility to find an open port
    /// </summary>
    public static class PortFinder
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PortFinder));

        /// <summary>
        /// Get any open port
        /// </summary>
        /// <returns></returns>
        public static int GetOpenTcpPort()
        {
            try
            {
                // Port 0 lets the operating system pick any free port on the loopback interface.
                var tcpListener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);//pass 0 to the constructor to get any open port
                tcpListener.Start();

                int port = ((IPEndPoint)tcpListener.LocalEndpoint).Port;

                // Stopping frees the port without reserving it, so another process may take it
                // before the caller binds.
                tcpListener.Stop();
                return port;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("GetOpenTcpPort() encountered an error {0}", ex.Message);
            }

            // 0 means no port could be obtained. It is never a usable port.
            return 0;
        }

        /// <summary>
        /// Check to see if a specified port is available
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool IsPortAvailable(int port)
        {
            bool isAvailable = true;

            var properties = IPGlobalProperties.GetIPGlobalProperties();
            // Only TCP listeners are checked. Established connections and UDP ports don't count as
            // in use.
            var endPoints = properties.GetActiveTcpListeners();

            foreach (IPEndPoint ep in endPoints)
            {
                if (ep.Port == port)
                {
                    isAvailable = false;
                    break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Get an open port in the specified range
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public static int GetOpenTcpPortInRange(int startIndex, int endIndex)
        {
            int port = 0;

            try
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] endPoints = properties.GetActiveTcpListeners();
                // A single snapshot. Ports opened after this call are not seen.
                List<int> activeUsedPorts = endPoints.Select(p => p.Port).ToList();

                // endIndex is exclusive: (8000, 8003) tries 8000, 8001 and 8002. Returns 0 if the
                // range is empty or fully used.
                for (int i = startIndex; i < endIndex; i++)
                {
                    if (!activeUsedPorts.Contains(i))
                    {
                        port = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("GetOpenTcpPortInRange() encountered an error {0}", ex.Message);
                return 0;
            }

            return port;
        }
    }
}
