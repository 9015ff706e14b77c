/*
 * Routes messages from the IFC conversion code to a log4net-backed provider, filtered by a
 * severity threshold read once from that provider's configuration. Every static logging method
 * first calls GetLoggerObj, which builds one shared IfcLogger on demand. The parameterless
 * constructor fills the static provider, context and threshold fields that all the methods read.
 * The Error methods also print to the MicroStation output, even when no provider exists.
 * DestroyIfcLoggerClass releases the logger context at the end.
 */
using System;
using System.Reflection; // For gettig the assembly name
using Bentley.Logging.Provider;
using Bentley.Logging;
using System.Runtime.InteropServices;
namespace Bentley
{
    public class IfcLogger
    {
        /// <summary>
        /// A message passes when its value here is at least m_severityLevel; Trace is 2 and Debug
        /// is 1, so a Trace threshold lets Trace calls through but not Debug calls.
        /// </summary>
        enum SeverityLevel
        {
            Debug = 1,
            Trace = 2,
            Info = 3,
            Warning = 4,
            Error = 5,
            Fatal = 6
        }

        /// <summary>
        /// Shared by every instance. It stays null when graphics are not initialized or only the
        /// quiet constructor ran, and each logging method then skips the provider call.
        /// </summary>
        static Log4netProvider m_LogProvider = null;
        static ILogProviderContext m_Context = null;

        /// <summary>
        /// Threshold compared with each message's SeverityLevel value; 0 lets every message past
        /// the check, which is the state when setup never ran.
        /// </summary>
        static int m_severityLevel = 0;


        /// <summary>
        /// Does no setup at all and leaves the static provider, context and threshold unchanged.
        /// </summary>
        public IfcLogger( [MarshalAs (UnmanagedType.U1)]bool quiet )
        {         
        }


        public unsafe IfcLogger()
        {
            // Without initialized graphics the constructor returns before creating a provider, so
            // the static fields keep their defaults and only the output print in Error still has
            // an effect.
            if (Module1.mdlSystem_isGraphicsInitialized() == 0) {
                return;
            }
            // The configuration file sits beside the assembly; for Ifc.dll it is Ifc.dll.log.xml
            // in the same folder.
            String filename = Assembly.GetExecutingAssembly().Location + ".log.xml";
            m_LogProvider = new Log4netProvider(filename);
            LoggerConfig.registerLogInterface(m_LogProvider);
            m_LogProvider.createLogger("Bentley.IfcIO",out m_Context);

            // The checks run from most to least severe, and each enabled level overwrites the one
            // before, so the last enabled level wins. With only Fatal, Error and Warning enabled
            // the threshold ends at Warning (4), so Info (3) calls are dropped and Error (5) calls
            // pass.
            m_severityLevel = 0;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Fatal))
                m_severityLevel = (int)SeverityLevel.Fatal;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Error))
                m_severityLevel = (int)SeverityLevel.Error;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Warning))
                m_severityLevel = (int)SeverityLevel.Warning;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Info))
                m_severityLevel = (int)SeverityLevel.Info;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Debug))
                m_severityLevel = (int)SeverityLevel.Debug;
			if (m_LogProvider.isSeverityEnabled (m_Context, (SEVERITY) LogSeverity.Trace))
                m_severityLevel = (int)SeverityLevel.Trace;
        }

        public static void Fatal(string Msg)
        {
			// Makes sure the shared instance exists, so the first log call of any kind runs the
			// setup constructor.
			GetLoggerObj ();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Fatal)
            {
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Fatal, Msg);
            }
        }

        /// <summary>
        /// Appends both step ids, so "Duplicate " with ids 12 and 34 is logged as "Duplicate #12
        /// &amp; #34"; the ids are fetched only when the threshold admits warnings.
        /// </summary>
        public unsafe static void Warning(string Msg, Sdai_Id* sdaiInstance1, Sdai_Id* sdaiInstance2)
        {
			GetLoggerObj ();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Warning)
            {
                int stepId1 = Module1.SdaiInstance_getStepId(sdaiInstance1);
                int stepId2 = Module1.SdaiInstance_getStepId(sdaiInstance2);
                Msg = Msg + "#" + stepId1 + " & #" + stepId2;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Warning, Msg);
            }
        }

        public unsafe static void Warning(string Msg, IfcInstance detail)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Warning)
            {
                // Forwards to the single-instance overload, which checks the threshold again and
                // appends "#" and the step id.
                Warning(Msg, detail.GetSdaiInstance());
            }
        }

        public unsafe static void Warning(string Msg, Sdai_Id* sdaiInstance)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Warning)
            {
                int stepId = Module1.SdaiInstance_getStepId(sdaiInstance);
                Msg = Msg + "#" + stepId;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Warning, Msg);
            }
        }

        public unsafe static void Warning(string Msg, string detail)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Warning)
            {
                // The detail is joined with no separator, so any spacing has to be part of Msg or
                // detail.
                Msg = Msg + detail;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Warning, Msg);
            }
        }

        public unsafe static void Info(string Msg, Sdai_Id* sdaiInstance)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Info)
            {
                int stepId = Module1.SdaiInstance_getStepId(sdaiInstance);
                Msg = Msg + "#" + stepId;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Info, Msg);
            }
        }

        public unsafe static void Info(string Msg, IfcInstance detail)
        {
			GetLoggerObj ();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Info)
            {
                int stepId = detail.GetStepId();
                // Appends "in #" and the step id with no space before it, so "Bad value " and 57
                // give "Bad value in #57".
                Msg = Msg + "in #" + stepId;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Info, Msg);
            }
        }
        
        public unsafe static void Info(string Msg, string detail)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Info)
            {

                Msg = Msg + detail; 
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Info, Msg);
            }
        }

        

        public unsafe static void Debug(string Msg)
        {
			GetLoggerObj ();
            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Debug)
            {
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Debug, Msg);
            }

        }

        public unsafe static void Error(string Msg, IfcInstance detail)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Error)
            {
                int stepId = detail.GetStepId();
                Msg = Msg + "in #" + stepId;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Error, Msg);

                // mdlOutput_printf takes a printf-style format, so each % is doubled to print
                // literally. The ANSI copy lives in unmanaged memory and is freed right after the
                // call.
                IntPtr pCharMsg = Marshal.StringToHGlobalAnsi(Msg.Replace("%", "%%"));
                Module1.mdlOutput_printf(1, (sbyte*)pCharMsg);
                Marshal.FreeHGlobal(pCharMsg);
            }
        }

        public unsafe static void Error(string Msg, string detail)
        {
            GetLoggerObj();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Error)
            {
                Msg = Msg + detail;
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Error, Msg);
                // This print is not guarded by the provider null check, so errors still appear in
                // the output when logging was never set up.
                IntPtr pCharMsg = Marshal.StringToHGlobalAnsi(Msg.Replace("%", "%%"));
                Module1.mdlOutput_printf(1, (sbyte*)pCharMsg);
                Marshal.FreeHGlobal(pCharMsg);
            }
        }

        public unsafe static void Trace(string Msg)
        {
			GetLoggerObj ();

            if (IfcLogger.m_severityLevel <= (int)SeverityLevel.Trace)
            {
                if (m_LogProvider != null)
                    m_LogProvider.logMessage(m_Context, (SEVERITY)LogSeverity.Trace, Msg);
            }
        }

        /// <summary> 
        /// Returns the singleton Modelspace IfcLogger
        /// </summary>
        /// <returns> Modelspace IfcLogger </returns>
        static IfcLogger m_loggerObj; 
		/// <summary>
		/// The quiet argument is not read; a missing singleton is always built with the do-nothing
		/// constructor. Because GetLoggerObj() then finds it non-null, calling this overload first
		/// means the provider is never set up.
		/// </summary>
		public static IfcLogger GetLoggerObj ([MarshalAs (UnmanagedType.U1)]bool quiet)
        {
            if (null == m_loggerObj)
            {
                m_loggerObj = new IfcLogger (true);
            }
            return m_loggerObj;
        }


        /// <summary>
        /// Creates the shared instance with the setup constructor on first use; later calls return
        /// the same object.
        /// </summary>
        public static IfcLogger GetLoggerObj()
        {
            if (null == m_loggerObj)
            {
                m_loggerObj = new IfcLogger();
            }
            return m_loggerObj;
        }

        public void DestroyObj()
        {
            // Nothing is released when setup never ran, and the static fields are not cleared
            // afterwards.
            if (m_LogProvider != null && m_Context != null)
            {
                GetLoggerObj();
                m_LogProvider.destroyLogger(m_Context);
            }
        }

        public static void DestroyIfcLoggerClass()
        {
            // Acts only when a singleton was created; otherwise there is no context to destroy.
            if (m_loggerObj != null)
            {
                GetLoggerObj();
                m_loggerObj.DestroyObj();
            }
        }

    }

}
