using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.Collections;


namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Keeps track of IAUIDragDropExecutor dragNDrop extensions and allows a consumer to execute commands through the first successful extension
    /// </summary>
    public class AUIDragNDropExecutor
        {
        /// <summary>
        /// The lazy singleton has no locking, so GetInstance is meant to be called from one thread,
        /// for example the UI thread.
        /// </summary>
        private static AUIDragNDropExecutor m_instance = null;
        /// <summary>
        /// The list holds extensions in the order they were registered, and that order decides
        /// which one wins in ExecuteCommand.
        /// </summary>
        private ArrayList m_extensions;

        private AUIDragNDropExecutor ()
            {
            // Shared extensions are found and registered only once, when the singleton is first
            // built; ones added later have to be registered explicitly.
            m_extensions = new ArrayList ();

            //Ask for all shared IAUIDragNDropExecutor objects
            IAUIDragNDropExecutor[] extensions = (IAUIDragNDropExecutor[])ExtensionDirectory.GetSharedImplementationsOf (typeof (IAUIDragNDropExecutor));

            //Pull out  and register any that we find
            if ((extensions != null) && (extensions.Length > 0))
                foreach (IAUIDragNDropExecutor extension in extensions)
                    RegisterExtension (extension);
            }

        /// <summary>
        /// Singleton pattern
        /// </summary>
        /// <returns>The AUIDragNDropExecutor Instance</returns>
        public static AUIDragNDropExecutor GetInstance ()
            {
            // Not thread safe: two threads arriving at the same time could each build an instance
            // and scan extensions twice.
            if (m_instance == null)
                m_instance = new AUIDragNDropExecutor ();

            return m_instance;
            }

        /// <summary>
        /// Registers an dragNDrop extension explicitly from the extension manager.
        /// </summary>
        /// <param name="extension">The drag and drop executor instance to register</param>
        public bool RegisterExtension (IAUIDragNDropExecutor extension)
            {
            // Contains uses Equals, so the same instance, or an equal one, cannot be registered
            // twice.
            if (!m_extensions.Contains (extension))
                {
                m_extensions.Add (extension);
                // True only when the extension was newly added; false means it was already
                // present.
                return true;
                }

            return false;
            }

        /// <summary>
        /// Unregisters a registered drag and drop extension
        /// </summary>
        /// <param name="extension">The drag and drop executor instance to unregister</param>
        public bool UnregisterExtension (IAUIDragNDropExecutor extension)
            {
            // Removing an extension that was never registered does nothing and returns false.
            if (m_extensions.Contains (extension))
                {
                m_extensions.Remove (extension);
                return true;
                }

            return false;
            }

        /// <summary>
        /// Executes the command on the first registered extension that implements the given command
        /// </summary>
        /// <param name="args">The arguments hashtable</param>
        /// <param name="context">The context hashtable</param>
        /// <returns>If a drag should be generated - return the datapackage to be dragged, otherwise returns null</returns>
        public IDataObject ExecuteCommand (ECSession session, Hashtable args, Hashtable context)
            {
            // Checked before any extension runs, so a null session never reaches an extension.
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            // Changing the list through Register or Unregister from inside an extension callback
            // makes ArrayList enumeration throw.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                IDataObject dataPackage = extension.ExecuteCommand (session, args, context);

                // The first non-null data package wins and later extensions are not asked; the
                // result is null when no extension answers or none are registered.
                if (dataPackage != null)
                    return dataPackage;
                }

            return null;
            }

        /// <summary>
        /// Executes the DragDrop() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The DragEventArgs from the drag and drop event</param>
        public void DragDrop (ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            // Unlike ExecuteCommand, every extension gets the event; an exception from one stops
            // the ones after it.
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragDrop (session, context, eventArgs);
                }
            }

        /// <summary>
        /// Executes the DragEnter() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The DragEventArgs from the drag and drop event</param>
        public void DragEnter (ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragEnter (session, context, eventArgs);
                }
            }

        /// <summary>
        /// Executes the DragLeave() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The EventArgs from the drag and drop event</param>
        public void DragLeave (ECSession session, Hashtable context, EventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragLeave (session, context, eventArgs);
                }
            }

        /// <summary>
        /// Executes the DragOver() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The DragEventArgs from the drag and drop event</param>
        public void DragOver (ECSession session, Hashtable context, DragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.DragOver (session, context, eventArgs);
                }
            }

        /// <summary>
        /// Executes the GiveFeedback() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The GiveFeedbackEventArgs from the drag and drop event</param>
        public void GiveFeedback (ECSession session, Hashtable context, GiveFeedbackEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.GiveFeedback (session, context, eventArgs);
                }
            }

        /// <summary>
        /// Executes the QueryContinueDrag() method on all registered extensions
        /// </summary>
        /// <param name="context">The context hashtable</param>
        /// <param name="eventArgs">The QueryContinueDragEventArgs from the drag and drop event</param>
        public void QueryContinueDrag (ECSession session, Hashtable context, QueryContinueDragEventArgs eventArgs)
            {
            if (session == null)
                {
                throw new ArgumentNullException ("session");
                }
            foreach (IAUIDragNDropExecutor extension in m_extensions)
                {
                extension.QueryContinueDrag (session, context, eventArgs);
                }
            }
        }
    }
