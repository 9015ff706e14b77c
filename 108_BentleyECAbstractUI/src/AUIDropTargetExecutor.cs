using System;
using System.Collections;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Keeps track of IDropTarget extensions and passes drag-and-drop operations to them until one
    /// of them handles the operation
    /// </summary>
    public class AUIDropTargetExecutor
        {
        /// <summary>
        /// The same unlocked lazy singleton as the drag-and-drop executor, with the same one-thread
        /// expectation.
        /// </summary>
        private static AUIDropTargetExecutor m_instance = null;
        private ArrayList m_extensions;

        private AUIDropTargetExecutor ()
            {
            // Registration order sets the priority: earlier extensions get the first chance to
            // handle a drop.
            m_extensions = new ArrayList ();

            //Ask for all shared IDropTarget objects
            IDropTarget[] extensions = (IDropTarget[])ExtensionDirectory.GetSharedImplementationsOf (typeof (IDropTarget));

            //Pull out  and register any that we find
            if ((extensions != null) && (extensions.Length > 0))
                foreach (IDropTarget extension in extensions)
                    RegisterExtension (extension);
            }

        /// <summary>
        /// Singleton pattern
        /// </summary>
        /// <returns>AUIDropTargetExecutor instance</returns>
        public static AUIDropTargetExecutor GetInstance ()
            {
            if (m_instance == null)
                m_instance = new AUIDropTargetExecutor ();

            return m_instance;
            }

        /// <summary>
        /// Registers an dragNDrop extension explicitly from the extension manager.
        /// </summary>
        /// <param name="extension">The drop target extension instance to register</param>
        public bool RegisterExtension (IDropTarget extension)
            {
            if (!m_extensions.Contains (extension))
                {
                m_extensions.Add (extension);
                return true;
                }

            return false;
            }

        /// <summary>
        /// Unregisters a registered dragNDrop extension
        /// </summary>
        /// <param name="extension">The drag and drop extension instance to unregister</param>
        public bool UnregisterExtension (IDropTarget extension)
            {
            if (m_extensions.Contains (extension))
                {
                m_extensions.Remove (extension);
                return true;
                }

            return false;
            }

        /// <summary>
        /// Drops item from drag-and-drop operation.
        /// </summary>
        /// <param name="args">Drag Dop event arguments</param>
        public void Drop (AUIDragEventArgs args)
            {
            foreach (IDropTarget extension in m_extensions)
                {
                // Extensions share one args object, so Data or Effect changed by one extension is
                // seen by the next.
                extension.Drop (args);

                // Handled is checked only after each call, so an args object that arrives already
                // handled still reaches the first extension.
                if (args.Handled)
                    {
                    return;
                    }
                }
            }

        /// <summary>
        /// Allows drop while drag-and-drop operation is executed.
        /// </summary>
        /// <param name="args">Drag Dop event arguments</param>
        public void DragOver (AUIDragEventArgs args)
            {
            foreach (IDropTarget extension in m_extensions)
                {
                extension.DragOver (args);

                if (args.Handled)
                    {
                    return;
                    }
                }
            }
        }
    }
