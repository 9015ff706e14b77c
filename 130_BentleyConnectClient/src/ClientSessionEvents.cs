// Written from its callers (App, MainWindow, ApplicationIndicators) after the licensing service's SessionEvents
// (188): the client's named session events — its start-up signal and lock, and the restore, refresh and shutdown
// requests another instance or program sends it. Their names are the client API's (054, Events); the start-up
// lock's name is given by no file: chosen here beside them.
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Common.Logging;

namespace Bentley.Connect.Client.ConnectionClient.Model
{
    public static class SessionEventNames
    {
        public static string Startup { get { return API.Events.Startup; } }
        public static string StartupLock { get { return "selectconnect#startupLock"; } }
        public static string Restore { get { return API.Events.Restore; } }
        public static string Refresh { get { return API.Events.Refresh; } }
        public static string Shutdown { get { return API.Events.Shutdown; } }
    }
}

namespace Bentley.Connect.Client
{
    using ConnectionClient.Model;

    public static class ClientSessionEvents
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(ClientSessionEvents));
        // The handles live as long as the process, so the names stay taken while this instance runs.
        static readonly Dictionary<string, EventWaitHandle> s_events = new Dictionary<string, EventWaitHandle>();

        public static bool CreateStartupEvent() { return CreateEvent(SessionEventNames.Startup, EventResetMode.ManualReset); }

        public static bool CreateStartupLockEvent() { return CreateEvent(SessionEventNames.StartupLock, EventResetMode.ManualReset); }

        public static bool CreateRestoreEvent() { return CreateEvent(SessionEventNames.Restore, EventResetMode.AutoReset); }

        public static bool CreateRefreshEvent() { return CreateEvent(SessionEventNames.Refresh, EventResetMode.AutoReset); }

        public static bool CreateShutdownEvent() { return CreateEvent(SessionEventNames.Shutdown, EventResetMode.AutoReset); }

        /// <summary>Creates the named event; false when another holder already has it.</summary>
        static bool CreateEvent(string eventName, EventResetMode mode)
        {
            lock (s_events)
            {
                if (EventExists(eventName))
                {
                    s_logger.DebugFormat("{0} (\"{1}\") - event already exists. no-op", MethodBase.GetCurrentMethod().Name, eventName);
                    return false;
                }
                bool createdNew;
                s_events[eventName] = new EventWaitHandle(false, mode, eventName, out createdNew);
                return createdNew;
            }
        }

        public static bool EventExists(string eventName)
        {
            try
            {
                EventWaitHandle handle;
                return EventWaitHandle.TryOpenExisting(eventName, out handle) && handle != null;
            }
            catch (System.Exception ex)
            {
                s_logger.ErrorFormat("{0}({1}) exception - {2}", MethodBase.GetCurrentMethod().Name, eventName, ex);
            }
            return false;
        }

        /// <summary>Signals the named event when some process holds it.</summary>
        public static void CallEvent(string eventName)
        {
            s_logger.DebugFormat("{0} (\"{1}\")...", MethodBase.GetCurrentMethod().Name, eventName);
            try
            {
                EventWaitHandle.OpenExisting(eventName).Set();
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
        }
    }
}
