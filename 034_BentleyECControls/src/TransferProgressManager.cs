/*
 * Routes file-transfer hook events to one progress dialog per transferring thread, keyed by thread
 * id in a Hashtable. The static constructor creates the single instance and registers it as an
 * event hook. Initialize is empty, so calling it only forces that constructor to run. A start
 * event creates the dialog for that thread on a new STA thread if none exists and forwards the
 * start. Update and end events look the dialog up and forward to it.
 * WorkingDirectorySelectionDialog, a separate helper, asks for a folder and creates a default one
 * if it is missing, deleting it again when it goes unused.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.UI;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
{
    public class TransferProgressManager : IEventHookHandler
        {
        public static int OpenDelay { get { return TransferProgressControl.OpenDelay; } set { TransferProgressControl.OpenDelay = value; } }
        public static int CloseDelay { get { return TransferProgressControl.CloseDelay; } set { TransferProgressControl.CloseDelay = value; } }

        /// <summary>
        /// Also the monitor that the dialog's close timer locks first, before the dialog's own
        /// lock. The start event takes the same two locks in the same order.
        /// </summary>
        internal static TransferProgressManager             s_instance                                  = null;
        private static string []                            s_applTypes                                 = { FileTransferEvent.APPLICATION };

        /// <summary>
        /// Maps an int thread id to its TransferProgressControl; an entry is removed only by
        /// RemoveControl.
        /// </summary>
        private Hashtable                                   m_controls                                  = new Hashtable();

        private TransferProgressManager ()
            {
            }

        public static void Initialize()
            {
            }

        /// <summary>
        /// Called from the close timer tick while it already holds this monitor; the lock is
        /// reentrant on the same thread.
        /// </summary>
        internal static void RemoveControl (int threadID)
            {
            lock (s_instance)
                {
                TransferProgressControl control = s_instance.m_controls[threadID] as TransferProgressControl;
                if (null != control)
                    s_instance.m_controls.Remove (threadID);
                }
            }

        static TransferProgressManager ()
            {
            s_instance = new TransferProgressManager ();
            EventHookManager.RegisterEventHook (s_instance);
            }

        public string [] ApplicationTypes { get { return s_applTypes; } }
        /// <summary>
        /// Returns false for other applications and for unhandled codes or unknown threads, leaving
        /// returnCode untouched in those cases.
        /// </summary>
        public bool EventCallback (string application, int hookCode, Object args, ref int returnCode)
            {
            if (application != FileTransferEvent.APPLICATION)
                return false;

            if (hookCode == 0) // TransferStarted
                {
                TransferStartedEvent evnt = args as TransferStartedEvent;
                int threadID = evnt.ThreadID;
                Application.DoEvents();
                lock (this)
                    {
                    // The lookup and TransferStart both happen under the manager lock, so a close
                    // tick cannot remove this dialog between them.
                    TransferProgressControl dialog = m_controls[threadID] as TransferProgressControl;
                    if (null == dialog)
                        {
                        ProgressHolder holder = new ProgressHolder ();
                        holder.threadId = threadID;
                        Thread progThread   = new Thread (new ThreadStart (holder.ProgressRunner));
                        progThread.SetApartmentState (ApartmentState.STA);
                        progThread.Start();
                        // Polls until ProgressRunner has constructed the dialog on its own thread,
                        // because TransferStart needs the instance.
                        while (null == holder.control)
                            Thread.Sleep (10);
                        dialog  = holder.control;
                        m_controls[threadID] = dialog; // Our clearout thread cannot already be running here
                        }
                    returnCode = dialog.TransferStart (evnt.FileName, evnt.FileSize, evnt.TransferType);
                    }
                return true;
                }
            else if (hookCode == 1) // TransferInProgressUpdate
                {
                TransferInProgressUpdateEvent evnt = args as TransferInProgressUpdateEvent;
                if (null != evnt)
                    {
                    Application.DoEvents();
                    TransferProgressControl dialog = m_controls[evnt.ThreadID] as TransferProgressControl;
                    if (null != dialog)
                        {
                        returnCode = dialog.TransferUpdate (evnt.FileSize, evnt.BytesTransfered, evnt.StatusMessage);
                        return true;
                        }
                    }
                }
            else if (hookCode == 2) // TransferEnded
                {
                TransferEndedEvent evnt = args as TransferEndedEvent;
                int threadID = evnt.ThreadID;
                TransferProgressControl dialog = m_controls[threadID] as TransferProgressControl;
                if (null != dialog)
                    {
                    dialog.TransferEnd (evnt.ResultCode);
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Carries the thread id into the new UI thread and the constructed dialog back out to the
        /// waiting caller.
        /// </summary>
        internal class ProgressHolder
            {
            public int                          threadId;
            public TransferProgressControl      control;

            /// <summary>
            /// Application.Run blocks until UpdateProgress closes the form after the exit flag is
            /// set, and the thread then ends.
            /// </summary>
            public void ProgressRunner ()
                {
                control = new TransferProgressControl (threadId);
                Application.Run (control);
                }
            }
        }
    /// <summary>
    /// Class to prompt for a new working directory.
    /// </summary>
    public class WorkingDirectorySelectionDialog
    {
        private string m_description;
        private string m_suggestedPath;

        /// <summary>
        /// Get or Set the description
        /// </summary>
        public string Description
            {
            get
                {
                // Falls back to the localized prompt whenever no description has been set,
                // including after it is set back to null.
                if (null == m_description)
                    m_description = LocalizedStrings.SelectWorkDir;
                return m_description;
                }

            set { m_description = value; }
            }

        /// <summary>
        /// Get or Set the SuggestedPath
        /// </summary>
        public string SuggestedPath
            {
            get
                {
                return m_suggestedPath;
                }

            set { m_suggestedPath = value; }
            }

        /// <summary>
        /// Prompts the user for a directory where the new project should go.
        /// </summary>
        /// <returns>The location where the project should go. Will be null, if the user canceled.</returns>
        public string PromptForLocation ()
            {
            // Records whether this call created the folder, so that cleanup deletes only a folder
            // it made itself.
            bool    createdFolder = false;
            FolderBrowserDialog dialog                  = new FolderBrowserDialog();
            dialog.Description                          = Description;
            dialog.RootFolder                           = Environment.SpecialFolder.Desktop;

            string suggestedFolder = SuggestedPath;
            // With no suggested path, defaults to a localized subfolder of the user's Documents
            // folder.
            if (null == suggestedFolder)
                suggestedFolder = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal),
                                        LocalizedStrings.MyWorkFiles);
            if (!System.IO.Directory.Exists (suggestedFolder))
                {
                // If creating the default folder fails, Documents itself is used instead. A
                // failure on a caller-supplied path is rethrown to the caller.
                try
                    {
                    System.IO.Directory.CreateDirectory (suggestedFolder);
                    createdFolder   = true;
                    }
                catch
                    {
                    // if there is an issue creating the folder then default to Documents
                    if (null == SuggestedPath)
                        suggestedFolder = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
                    else
                        throw;
                    }
                }

            dialog.SelectedPath                         = suggestedFolder;
            // On cancel, any folder this call created is removed and null is returned.
            if ( dialog.ShowDialog() == DialogResult.Cancel )
                {
                if (createdFolder)
                    System.IO.Directory.Delete (suggestedFolder);
                return null;
                }
            // A choice outside the suggested folder leaves the new folder unused, so it is
            // deleted. A choice that is the folder or any path whose text begins with it keeps the
            // folder.
            if (!dialog.SelectedPath.StartsWith (suggestedFolder))
                {
                if (createdFolder)
                    System.IO.Directory.Delete (suggestedFolder);
                }

            return dialog.SelectedPath;
            }
    }
}
