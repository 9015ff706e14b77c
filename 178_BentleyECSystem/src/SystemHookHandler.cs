/*
 * Handles two hook events. When a session closes, every pageable container registered under the
 * session's "allContainers" entry is disposed. When the extension directory changes, all sessions
 * are closed. ApplicationTypes lists both application names for the event system. Containers still
 * open at close are reported, with their construction stack trace where one is available.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.ECSystem;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Handles session and extension directory events for the system.
    /// </summary>
    [ECExtension]
    internal class SystemHookHandler : IEventHookHandler
        {
        private string[] s_appTypes = new string[] { Session.SessionEvent.APPLICATION, Extensibility.ExtensionDirectoryEvent.APPLICATION };

        #region IEventHookHandler Members

        /// <summary>
        /// Returns true only for the two handled application and code pairs. The returnCode
        /// argument is never changed.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // The ECSystem EventCallback will see all events that involve ECSession instances, no matter the app they are in so filter on ECSystem
            if (application == Session.SessionEvent.APPLICATION)
                {
                switch (hookCode)
                    {
                case 2: // session closing
                        {
                        Session.SessionClosingEvent sessionClosingEvent = args as Session.SessionClosingEvent;
                        // The `as` cast gives null if args is some other type.
                        ClosePageableContainers (sessionClosingEvent.Session);
                        return true;
                        }
                    }
                }
            else if (application == ExtensionDirectoryEvent.APPLICATION)
                {
                switch (hookCode)
                    {
                    case 1: // extension directory changed
                        {
                        Session.SessionManager.CloseAllSessions();
                        return true;
                        }
                    }
                }
            // Every other application name or hook code falls through to here and is reported as
            // not handled.
            return false;
            }

        public string[] ApplicationTypes
            {
            get
                {
                return s_appTypes;
                }
            }


        #endregion

        internal static void ClosePageableContainers(Bentley.ECSystem.Session.ECSession session)
            {
            // The `as` cast gives null when the key is missing or holds another type, and that
            // skips straight to the removal at the end.
            ConcurrentDictionary<string, IPageableContainer> allContainersInSession = session["Bentley.ECSystem.PageableContainer:allContainers"] as ConcurrentDictionary<string, IPageableContainer>;
            if (null != allContainersInSession && allContainersInSession.Count > 0)
                {
                string msg = string.Format(CultureInfo.InvariantCulture, "Session {0} is closing but still has {1} pageable containers.  Closing all containers.  ", session.ID, allContainersInSession.Count);
                // Diagnostics are skipped for expired sessions, but their containers are still
                // disposed below.
                if (!session.Expired)
                    {
                    foreach (IPageableContainer aContainer in allContainersInSession.Values)
                        {
                        Type containerType = aContainer.GetType();
                        // Only a non-public StackTraceAtInstantiation property is found; a public
                        // one would not match these flags.
                        PropertyInfo nullableInfo = containerType.GetProperty("StackTraceAtInstantiation", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                        // Not all pageable containers have m_stackTraceAtInstantiation
                        if (null != nullableInfo)
                            {
                            object stackTraceStr = nullableInfo.GetValue(aContainer, null);
                            if (null != stackTraceStr)
                                {
                                string msgForContainer = "A session is closing that contains a pageable container that was never disposed.  The stack trace for the container's construction is:\n" + stackTraceStr.ToString();
                                // The error is logged only when the exception policy is not set to
                                // ignore exceptions.
                                if (!ExceptionPolicyConfiguration.IgnoringExceptions)
                                    Logger.Instance.error(msgForContainer);
                                }
                            }
                        }
                    }

                // The message was built before disposal, so it reports the container count at the
                // time the session closed.
                Logger.Instance.debug(msg);

                // Disposal runs over a copied list, so it is not affected if the dictionary
                // changes while containers are disposed.
                List<IPageableContainer> lstChildrenToDispose = allContainersInSession.Values.ToList();
                foreach (IPageableContainer containerToClose in lstChildrenToDispose)
                    {
                    containerToClose.Dispose();
                    }
                allContainersInSession.Clear();
                }
            // The session entry is removed whether or not it existed or held any containers.
            session.Remove("Bentley.ECSystem.PageableContainer:allContainers");
            }
        }
    }
