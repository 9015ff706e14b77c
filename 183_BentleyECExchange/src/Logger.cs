/*
 * Lazily creates one ILogger named "Bentley.ECExchange" on the first read of Instance and returns
 * that cached logger afterwards.
 */
using Bentley.Logging;

namespace Bentley.ECExchange
    {
    internal class Logger
        {
        static ILogger m_instance = null;
        public static ILogger Instance
            {
            get
                {
                if (null == m_instance)
                    m_instance = LoggerFactory.createLogger("Bentley.ECExchange");
                return m_instance;
                }
            }
        }
    }
