/*
 * Handles two kinds of system hook events. When a session's root is closing, it disposes every
 * pageable container still registered on that session. Before extensions unload, it closes all
 * sessions. Pageable containers add themselves to an ArrayList stored in the session under a
 * shared key and remove themselves on Dispose, so ClosePageableContainers works from a copy of
 * that list, then clears it and removes the key.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;

using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;

namespace Bentley.ECSystem
    {
    [ECExtension]
    internal class SystemHookHandler : IEventHookHandler
        {
        /// <summary>
        /// These are the two event applications that EventCallback checks, returned as is by
        /// ApplicationTypes.
        /// </summary>
        private string[] s_appTypes = new string[] { SessionEvent.APPLICATION, ExtensionDirectoryEvent.APPLICATION };
        public SystemHookHandler() { }

        #region IEventHookHandler Members

        /// <summary>
        /// Returns true only for the two handled hook codes; any other application or code returns
        /// false, and returnCode is never changed.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
                {
            if (application == SessionEvent.APPLICATION)
            {
                switch (hookCode)
                {
                    case (int)SessionHookCode.SESSION_ROOT_CLOSING:
                        // We will use this opportunity to check if there are pageable containers bound to the session being closed
                        SessionClosingEvent sessionClosingEvent = args as SessionClosingEvent;

                        // See if there are pageable containers that need to be cleaned
                        ClosePageableContainers(sessionClosingEvent.Session);
                        return true;
                }
            }
            else if (application == ExtensionDirectoryEvent.APPLICATION)
                    {
                switch (hookCode)
                    {
                    case (int)ExtensionDirectoryHookCode.BEFORE_UNLOAD_EXTENSIONS:
                        // Ensure that all remaining resources are unloaded.
                        SessionManager.CloseAllSessions();
                        return true;
                    }
                }
            return false;
        }

        public string[] ApplicationTypes
        {
            get { return s_appTypes; }
        }
        #endregion

        internal static void ClosePageableContainers(ECSession session)
            {
            // The key is a constant, so reading it through PageableContainer<object> finds the
            // list that containers of any element type registered.
            ArrayList containers = session[PageableContainer<object>.SESSION_ALLCONTAINERS] as ArrayList;

            // NOTE: We copy the element because each one unregisters itself when closed (leading to a different collectioon)
            if (containers != null && containers.Count > 0)
            {
                string infoMessage = string.Format(CultureInfo.InvariantCulture, "Session {0} is closing but still has {1} pageable containers.  Closing all containers.  ", session.ID, containers.Count);
                // For a session that has not expired, each undisposed container with a recorded
                // stack trace is logged as an error; for an expired session only the debug message
                // is written.
                if (!session.Expired)
                {
                    // Dump an additional error to the log with the PageableContainer.StackTraceAtInstantiation property, if available
                    foreach (var pageableContainer in containers)
                {
                        Type pageableContainerType = pageableContainer.GetType();
                        // Found by reflection, so a container type without this non-public
                        // property is skipped.
                        PropertyInfo stackTraceAtInstantiationProperty = pageableContainerType.GetProperty("StackTraceAtInstantiation", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                        if (null != stackTraceAtInstantiationProperty)
                {
                            object stackTraceAtInstantiation = stackTraceAtInstantiationProperty.GetValue(pageableContainer, null);
                            if (null != stackTraceAtInstantiation)
                    {
                                string msg = "A session is closing that contains a pageable container that was never disposed.  The stack trace for the container's construction is:\n" + stackTraceAtInstantiation.ToString() ;
                                if (!Bentley.Exceptions.ExceptionPolicyConfiguration.IgnoringExceptions)
                                {
                                    Logger.Instance.error(msg);
                                }
                    }
                }
                    }
                }
                Logger.Instance.debug(infoMessage);
                // Each container's Dispose removes it from the original list, so looping over that
                // list would change it mid-loop and throw; the clone keeps the loop stable.
                var restOfContainers = (ArrayList)containers.Clone();
                foreach (IDisposable disposableContainer in restOfContainers)
                {
                    disposableContainer.Dispose();
                }
                // Clears entries that Dispose left behind, such as when the session was no longer
                // valid and the removal was skipped.
                containers.Clear();
            }
            // Runs even when no list existed, so a later container on this session starts a new
            // list.
            session.Remove(PageableContainer<object>.SESSION_ALLCONTAINERS);
        }
    }
}
