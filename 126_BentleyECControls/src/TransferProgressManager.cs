using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Handles EC FileSystem transfer events optionally presenting progress using a form
    /// </summary>
    public class TransferProgressManager:Bentley.ECSystem.Extensibility.IEventHookHandler
    {
        /// <summary>
        /// Published event handling, uses OpenDelay, CloseDelay
        /// Call only once per process
        /// </summary>
        /// <remarks>One call only, use with procedure that handles other EventHooks</remarks>
        public static void Initialize()
        {
        }

        /// <summary>
		/// Controls the millisecond delay before the Progress Dialog is displayed.  Defaults to 1000.
		/// </summary>
		/// <remarks>Assign this value once when your final installation is known, as such it is Assembly wide and not thread safe.</remarks>
        public static int OpenDelay
        {
            get {return TransferProgressControl.OpenDelay;}
            set {TransferProgressControl.OpenDelay = value;}
        }

        /// <summary>
		/// Controls the millisecond delay after the Progress Dialog is open  before it closes.  Defaults to 2000.
		/// </summary>
		/// <remarks>Assign this value once when your final installation is known, as such it is Assembly wide and not thread safe.</remarks>
        public static int CloseDelay
        {
            get {return TransferProgressControl.CloseDelay;}
            set {TransferProgressControl.CloseDelay = value;}
        }

        internal static TransferProgressManager s_instance = null;       // one TransferProgressManager per process

        #region Interfaces

        #region IImplicitConnect
        static string[] s_applTypes = new string[]{ Bentley.EC.Persistence.FileSystemResource.FileTransferEvent.APPLICATION };
        /// <summary>
        /// Return Array of Application Type Strings needed for Implicit matching
        /// </summary>
        public string[] ApplicationTypes
        {
            get
            {
                return s_applTypes;
            }
        }
        #endregion

        #region IEventHookHandler
        /// <summary>
        /// Handle file transfer events: started, in progress update and ended
        /// </summary>
        /// <param name="application"></param>
        /// <param name="hookCode"></param>
        /// <param name="args"></param>
        /// <param name="returnCode"></param>
        /// <returns>True if using the event</returns>
        public bool EventCallback(  String application, Int32 hookCode, Object args, ref Int32 returnCode )
        {
            // Events from other applications are declined by returning false.
            if ( application != FileTransferEvent.APPLICATION )
                return false;
            if (hookCode == 0)
            {
                TransferStartedEvent qargs = args as TransferStartedEvent;
                int threadId = qargs.ThreadID;
                // Pumps this thread's message queue before possibly blocking on the lock and the
                // wait below.
                Application.DoEvents();
                // Creating a control and starting a transfer happen under one lock, so a
                // concurrent close timer cannot remove the control in between.
                lock (this)
                {
                    // There is one window per transferring thread, keyed by the ThreadID from the
                    // event. A later start on the same thread reuses the window until its close
                    // timer removes it.
                    TransferProgressControl control = m_controls[threadId] as TransferProgressControl;
                    if (control == null)
                    {
                        // Create ui thread then wait for control to be created
                        ProgressHolder holder = new ProgressHolder();
                        holder.threadId = threadId;
                        Thread thread = new Thread(holder.ProgressRunner);
                        // Windows Forms needs a single-threaded apartment thread, and each window
                        // gets its own message loop here.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        // holder.control is assigned as soon as the constructor returns, before
                        // Application.Run, so this wait ends without waiting for the form to show.
                        while (holder.control == null)
                        {
                            Thread.Sleep(10);
                        }
                        control = holder.control;
                        m_controls[threadId] = control;
                    }
                    // The control's return of 0 for cancel or 1 to continue is passed back to the
                    // event raiser.
                    returnCode = control.TransferStart( qargs.FileName, qargs.FileSize, qargs.TransferType);
                }   // lock
               return true;
            }
            else if (hookCode == 1)
            {
                TransferInProgressUpdateEvent qargs = args as TransferInProgressUpdateEvent;
                if (qargs != null)
                {
                    Application.DoEvents();
                    // An update for a thread with no registered window is ignored and reported as
                    // not handled.
                    TransferProgressControl control = m_controls[qargs.ThreadID] as TransferProgressControl;
                    if (control != null)
                    {
                        returnCode = control.TransferUpdate( qargs.FileSize, qargs.BytesTransfered, qargs.StatusMessage);
                        return true;
                    }
                }
            }
            else if (hookCode == 2)
            {
                TransferEndedEvent qargs = args as TransferEndedEvent;
                int threadId = qargs.ThreadID;
                TransferProgressControl control = m_controls[threadId] as TransferProgressControl;
                if (control != null)
                {
                    // ResultCode is passed through. TransferEnd still treats every result the
                    // same, as a finished transfer.
                    control.TransferEnd(qargs.ResultCode);
                    return true;
                }
            }
            return false;
        }
        // This class allows the runner to put the control into a copy of the holder class that we own on the other thread
        internal class ProgressHolder
        {
            public int threadId;
            public TransferProgressControl control;
            /// <summary>
            /// Runs on the new STA thread and blocks there until the form closes itself.
            /// </summary>
            public void ProgressRunner()
            {
                control = new TransferProgressControl(threadId);
                Application.Run(control);
            }
        }

        private Hashtable m_controls = new Hashtable();
        #endregion
        #endregion

        private TransferProgressManager()
        {
        }
        /// <summary>
        /// Builds and registers the single handler the first time the type is touched. Calling the
        /// empty Initialize is enough to trigger this.
        /// </summary>
        static TransferProgressManager()
        {
            // Attach to registry
            s_instance = new TransferProgressManager();
            EventHookManager.RegisterEventHook(s_instance);
        }

        internal static void RemoveControl( int threadID)
        {
            // The same lock as EventCallback, so removal cannot interleave with a start for the
            // same thread.
            lock (s_instance)
            {
                TransferProgressControl control = s_instance.m_controls[threadID] as TransferProgressControl;
                if (control != null)
                {
                    s_instance.m_controls.Remove(threadID);
                }
            }   // lock
        }
    }
}
