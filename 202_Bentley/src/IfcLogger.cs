/*
 * Static logging entry points over a Log4net-based provider, backed by one shared logger object
 * that is created lazily on the first logging call. The parameterless constructor loads
 * configuration from the executing assembly's path with ".log.xml" appended, registers the
 * provider, and creates the "Bentley.IfcIO" logger context. It then turns the most verbose enabled
 * severity into a numeric threshold. Each logging method compares its fixed level (trace 1, debug
 * 2, info 3, warning 4, error 5, fatal 6) with that threshold, appends step ids or detail text,
 * and forwards the message. DestroyIfcLoggerClass releases the context.
 */
namespace Bentley
{
    public class IfcLogger
    {
        /// <summary>
        /// Provider, context and threshold are static and shared by every IfcLogger object; only
        /// the parameterless constructor assigns them.
        /// </summary>
        private static Bentley.Logging.Provider.Log4netProvider m_LogProvider = null;
        private static Bentley.Logging.Provider.ILogProviderContext m_Context = null;
        private static int m_severityLevel = 0;
        private static IfcLogger m_loggerObj;

        /// <summary>
        /// Leaves the provider null. If GetLoggerObj(true) runs before any logging call, the shared
        /// object already exists, so no provider is ever built and each message is dropped after
        /// passing the level test.
        /// </summary>
        public IfcLogger(bool quiet)
        {
        }

        public IfcLogger()
        {
            m_LogProvider = new Bentley.Logging.Provider.Log4netProvider(System.Reflection.Assembly.GetExecutingAssembly().Location + ".log.xml");
            Bentley.Logging.LoggerConfig.registerLogInterface(m_LogProvider);
            m_LogProvider.createLogger("Bentley.IfcIO", out m_Context);

            m_severityLevel = 0;
            // The checks run from fatal down to trace, so the last enabled severity wins: with
            // info and above enabled the threshold ends at 3, which makes Debug (2) and Trace (1)
            // skip their messages. If nothing is enabled it stays 0, and every level passes.
            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_FATAL))
            {
                m_severityLevel = 6;
            }

            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_ERROR))
            {
                m_severityLevel = 5;
            }

            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_WARNING))
            {
                m_severityLevel = 4;
            }

            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_INFO))
            {
                m_severityLevel = 3;
            }

            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_DEBUG))
            {
                m_severityLevel = 2;
            }

            if (m_LogProvider.isSeverityEnabled(m_Context, Bentley.Logging.SEVERITY.LOG_TRACE))
            {
                m_severityLevel = 1;
            }
        }


        /// <summary>
        /// Each logging method calls GetLoggerObj first, so the first log call of the process is
        /// the one that builds the provider and threshold.
        /// </summary>
        public static void Fatal(string Msg)
        {
            GetLoggerObj();
            if (6 >= m_severityLevel)
            {
                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_FATAL, Msg);
                }
            }
        }


        /// <summary>
        /// The step ids are appended directly to Msg, so a message "Overlap " with ids 12 and 34
        /// becomes "Overlap #12 &amp; #34"; callers supply any separating space.
        /// </summary>
        public static unsafe void Warning(string Msg, Sdai_Id* sdaiInstance1, Sdai_Id* sdaiInstance2)
        {
            GetLoggerObj();
            if (4 >= m_severityLevel)
            {

                int stepId1 = NativeMethods.SdaiInstance_getStepId(sdaiInstance1), stepId2 = NativeMethods.SdaiInstance_getStepId(sdaiInstance2);
                Msg += "#" + stepId1 + " & #" + stepId2;

                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_WARNING, Msg);
                }
            }
        }

        /// <summary>
        /// Forwards the instance's native handle to the single-instance overload, which checks the
        /// threshold again and appends "#" plus the step id.
        /// </summary>
        public static unsafe void Warning(string Msg, IfcInstance detail)
        {
            GetLoggerObj();
            if (4 >= m_severityLevel)
            {
                Warning(Msg, detail.GetSdaiInstance());
            }
        }

        public static unsafe void Warning(string Msg, Sdai_Id* sdaiInstance)
        {
            GetLoggerObj();
            if (4 >= m_severityLevel)
            {
                int stepId = NativeMethods.SdaiInstance_getStepId(sdaiInstance);
                Msg += "#" + stepId;

                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_WARNING, Msg);
                }
            }
        }

        /// <summary>
        /// The detail string is appended verbatim, with no separator.
        /// </summary>
        public static void Warning(string Msg, string detail)
        {
            GetLoggerObj();
            if (4 >= m_severityLevel)
            {
                    Msg += detail;
                    if (m_LogProvider != null)
                    {
                        m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_WARNING, Msg);
                    }
            }
        }

        public static unsafe void Info(string Msg, Sdai_Id* sdaiInstance)
        {
            GetLoggerObj();
            if (3 >= m_severityLevel)
            {
                int stepId = NativeMethods.SdaiInstance_getStepId(sdaiInstance);
                Msg += "#" + stepId;

                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_INFO, Msg);
                }
            }
        }
        /// <summary>
        /// Unlike the handle overload, this one inserts "in #" before the step id, e.g. "Bad value
        /// " with step 42 gives "Bad value in #42".
        /// </summary>
        public static void Info(string Msg, IfcInstance detail)
        {
            GetLoggerObj();
            if (3 >= m_severityLevel)
            {
                int stepId = detail.GetStepId();
                Msg += "in #" + stepId;

                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_INFO, Msg);
                }
            }
        }
        public static void Info(string Msg, string detail)
        {
                GetLoggerObj();
                if (3 >= m_severityLevel)
                {

                    Msg += detail;
                    if (m_LogProvider != null)
                    {
                        m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_INFO, Msg);
                    }
                }
        }
        public static void Debug(string Msg)
        {
                GetLoggerObj();

                if (2 >= m_severityLevel)
                {
                    if (m_LogProvider != null)
                    {
                        m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_DEBUG, Msg);
                    }
                }
        }
        public static void Error(string Msg, IfcInstance detail)
        {
                GetLoggerObj();
                if (5 >= m_severityLevel)
                {
                    int stepId = detail.GetStepId();
                    Msg += "in #" + stepId;

                    if (m_LogProvider != null)
                    {
                        m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_ERROR, Msg);
                    }
                }
        }
        public static void Error(string Msg, string detail)
        {
            GetLoggerObj();
            if (5 >= m_severityLevel)
            {
                Msg += detail;

                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_ERROR, Msg);
                }
            }
        }
        public static void Trace(string Msg)
        {
            GetLoggerObj();

            if (1 >= m_severityLevel)
            {
                if (m_LogProvider != null)
                {
                    m_LogProvider.logMessage(m_Context, Bentley.Logging.SEVERITY.LOG_TRACE, Msg);
                }
            }
        }


        /// <summary>
        /// Creates the shared object through the quiet constructor only when none exists yet; an
        /// existing object is returned unchanged.
        /// </summary>
        public static IfcLogger GetLoggerObj(bool quiet)
        {
            if (null == m_loggerObj)
            {
                m_loggerObj = new IfcLogger(true);
            }
            return m_loggerObj;
        }


        public static IfcLogger GetLoggerObj()
        {
            if (null == m_loggerObj)
            {
                m_loggerObj = new IfcLogger();
            }
            return m_loggerObj;
        }
        /// <summary>
        /// Does nothing unless a provider and context were created, so a quiet logger has nothing
        /// to release.
        /// </summary>
        public void DestroyObj()
        {

            if (m_LogProvider != null && m_Context != null)
            {
                GetLoggerObj();
                m_LogProvider.destroyLogger(m_Context);
            }
        }
        /// <summary>
        /// Acts only once a shared logger object exists.
        /// </summary>
        public static void DestroyIfcLoggerClass()
        {
            if (null != m_loggerObj)
            {
                GetLoggerObj();
                m_loggerObj.DestroyObj();
            }
        }
    }

}
