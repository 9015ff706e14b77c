/*
 * Keeps a single shared registry of drag-and-drop handlers and forwards each drag event and
 * command request to every registered handler, in the order they were registered. The first call
 * to GetInstance creates the registry, which then loads the IAUIDragNDropExecutor implementations
 * that ExtensionDirectory reports. RegisterExtension and UnregisterExtension change the same list
 * that all the forwarding methods walk. ExecuteCommand stops at the first handler that returns
 * data. The event methods call every handler and pass each one the same event arguments object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;



namespace Bentley.EC.AbstractUI
    {
    public class AUIDragNDropExecutor
        {
        /// <summary>
        /// Created on the first call to GetInstance and kept for the life of the process.
        /// </summary>
        private static AUIDragNDropExecutor m_instance;
        /// <summary>
        /// Holds the handlers in registration order, with no duplicates, because RegisterExtension
        /// checks Contains before adding.
        /// </summary>
        private ArrayList m_extensions;

        private AUIDragNDropExecutor()
            {
            m_extensions = new ArrayList();

            // The lookup runs only once, when the single instance is built. Going through
            // RegisterExtension means a handler that appears twice in the returned array is stored
            // only once.
            IAUIDragNDropExecutor[] extensions = (IAUIDragNDropExecutor[])
                ExtensionDirectory.GetSharedImplementationsOf(typeof(IAUIDragNDropExecutor));
            if (extensions != null && extensions.Length > 0)
                {
                foreach (IAUIDragNDropExecutor extension in extensions)
                    {
                    RegisterExtension(extension);
                    }
                }
            }

        /// <summary>
        /// There can only be one instance of the AUIDragNDropExecutor object.
        /// </summary>
        public static AUIDragNDropExecutor GetInstance()
            {
            // Creation is lazy, so the extension lookup happens on the first request rather than
            // at type load.
            if (m_instance == null)
                {
                m_instance = new AUIDragNDropExecutor();
                }
            return m_instance;
            }

        /// <summary>
        /// Returns false and changes nothing if an equal handler is already listed. The position a
        /// handler takes decides when it is asked in ExecuteCommand.
        /// </summary>
        public bool RegisterExtension(IAUIDragNDropExecutor extension)
            {
            if (!m_extensions.Contains(extension))
                {
                m_extensions.Add(extension);
                return true;
                }
            return false;
            }

        /// <summary>
        /// Returns false when the handler is not listed. Because there are no duplicates, Remove
        /// takes out the only match.
        /// </summary>
        public bool UnregisterExtension(IAUIDragNDropExecutor extension)
            {
            if (m_extensions.Contains(extension))
                {
                m_extensions.Remove(extension);
                return true;
                }
            return false;
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public IDataObject ExecuteCommand(ECSession session, Hashtable args, Hashtable context)
            {
            // The check runs before the loop, so with a null session no handler is called.
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            // Handlers are asked in list order and later ones are skipped once one answers. For
            // example, with handlers A, B and C, if A returns null and B returns data, B's data is
            // returned and C is never called.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                IDataObject result = extension.ExecuteCommand(session, args, context);
                if (result != null)
                    {
                    return result;
                    }
                }

            // Reached when no extension is registered or every extension returns null.
            return null;
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public void DragDrop(ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            // Every handler gets the same eventArgs instance, so a value such as Effect set by one
            // handler is seen by the next, and the last one to write it wins. A handler that
            // registers or unregisters during this loop makes the ArrayList enumerator throw.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragDrop(session, context, eventArgs);
                }
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>

        public void DragEnter(ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            // Like DragDrop, the shared eventArgs lets the last handler to set Effect decide the
            // result.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragEnter(session, context, eventArgs);
                }
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public void DragLeave(ECSession session, Hashtable context, EventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragLeave(session, context, eventArgs);
                }
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public void DragOver(ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragOver(session, context, eventArgs);
                }
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public void GiveFeedback(ECSession session, Hashtable context, GiveFeedbackEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.GiveFeedback(session, context, eventArgs);
                }
            }

        /// <exception cref="System.ArgumentNullException">session cannot be null</exception>
        public void QueryContinueDrag(ECSession session, Hashtable context, QueryContinueDragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException("session");
                }

            // A handler later in the list can overwrite the Action that an earlier one set on the
            // shared eventArgs.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.QueryContinueDrag(session, context, eventArgs);
                }
            }
        }
    }
