using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Bentley.MicroStation.Print;
using Bentley.Print;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.MarkupManager
    {
    /// <summary>
    /// The MessageHandler class is responsible for displaying customer-relevant messages from the print
    /// engine (through <c>IPrintEngineMessageHandler</c>).
    /// <para/>
    /// Alert messages are shown in a windows message box. Other messages go to the application status window
    /// and/or the MicroStation message center. It can also queue output on the main (UI) thread, and then
    /// display them after an operation is complete.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class MessageHandler
        {
        #region private

        #region data

        /// <summary>
        /// current handler
        /// </summary>
        private static MessageHandler s_this = null;

        /// <summary>
        /// target flag
        /// </summary>
        private int m_target;

        /// <summary>
        /// flag that determines whether messages are queued (true) or displayed immediately (false).
        /// </summary>
        private bool m_enableMessageQueue = false;

        /// <summary>
        /// flag that determines whether messages are queued (false) or being flushed to their destination (true).
        /// </summary>
        private bool m_flushingQueue = false;

        /// <summary>
        /// message queue
        /// </summary>
        private Queue<IUserMessage> m_messageQueue;

        #endregion

        #region methods

        /// <summary>
        /// private constructor.
        /// </summary>
        /// <param name="target">target flag</param>
        private MessageHandler(int target)
            {
            // The target is a bit mask of MessageHandlerTarget flags, tested with & in
            // DisplayMessage, so several destinations can be combined.
            m_target = target;
            }

        #endregion

        #endregion

        #region public

        #region methods

        /// <summary>
        /// Get the Instance of this class
        /// </summary>
        public static MessageHandler GetInstance()
            {
            // Created lazily on first use with the message center as the only target. There is no
            // locking, so two threads calling this at the same moment can each create an instance.
            if (s_this == null)
                s_this = new MessageHandler((int)MessageHandlerTarget.MstnMessageCenter);

            return s_this;
            }

        /// <summary>
        /// Closes this MarkupManager MessageHandler
        /// </summary>
        public void Close()
            {
            // Only the static reference is cleared. Messages still held in this instance's queue
            // are not flushed, and the next GetInstance starts a new, unqueued handler.
            s_this = null;
            }

        private void DisplayAlertMessage(IUserMessage message)
            {
            String msg;
            // Details go on a second line after "- ". For example, Text "Print failed" with
            // Details "No printer" shows as "Print failed\n- No printer".
            if (String.IsNullOrEmpty(message.Details))
                msg = message.Text;
            else
                msg = String.Format("{0}\n- {1}", message.Text, message.Details);

            MessageBoxIcon icon;

            // Severities other than Error, Info and Warning show no icon.
            if (message.Severity == UserMessageSeverity.Error)
                icon = MessageBoxIcon.Error;
            else if (message.Severity == UserMessageSeverity.Information)
                icon = MessageBoxIcon.Information;
            else if (message.Severity == UserMessageSeverity.Warning)
                icon = MessageBoxIcon.Warning;
            else
                icon = MessageBoxIcon.None;

            // This blocks the calling thread until the user presses OK.
            MessageBox.Show(msg, MarkupManagerAddIn.GetLocalizedString("LABEL_MarkupPrintToPDF"), MessageBoxButtons.OK, icon);
            }

        /// <summary>
        /// Handler call when an message occurs
        /// </summary>
        /// <param name="message">message to process.</param>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "The PrintMessage doesn't have a destructor or finalizer")]
        public void DisplayMessage(IUserMessage message)
            {
            // A null message is ignored rather than queued or shown.
            if (message == null)
                return;

            // While queueing is on, messages are held. m_flushingQueue lets FlushQueue pass each
            // message back through here without adding it again to the queue it is enumerating,
            // which would throw.
            if (m_enableMessageQueue && !m_flushingQueue)
                {
                m_messageQueue.Enqueue(message);
                return;
                }

            // Alerts go only to the message box and skip every other target.
            if (message.IsAlert)
                {
                DisplayAlertMessage(message);
                return;
                }

            if ((m_target & (int)MessageHandlerTarget.AppStatusWindow) == (int)MessageHandlerTarget.AppStatusWindow)
                {
                AppStatusWindow appStatusWindow = AppStatusWindow.GetInstance();

                // The status window is null until an AppStatusWindow has been constructed.
                if (appStatusWindow != null)
                    {
                    appStatusWindow.DisplayMessage(message.Text);

                    // Details are added as a separate list entry.
                    if (!String.IsNullOrEmpty(message.Details))
                        appStatusWindow.DisplayMessage(String.Format("- {0}", message.Details));
                    }
                }

            if ((m_target & (int)MessageHandlerTarget.MstnMessageCenter) == (int)MessageHandlerTarget.MstnMessageCenter)
                {
                // When not queueing, the message center is only called from the main thread, and
                // messages from other threads are dropped here. While queueing is on this check is
                // skipped, so the thread that runs FlushQueue makes the calls.
                if (!m_enableMessageQueue && Thread.CurrentThread.ManagedThreadId != MarkupManagerAddIn.MainManagedThreadId)
                    return;

                // Warnings are shown as info messages. Any other severity never reaches the
                // message center.
                switch (message.Severity)
                    {
                    case UserMessageSeverity.Error:
                        Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage(message.Text, message.Details, false);
                        break;

                    case UserMessageSeverity.Warning:
                    case UserMessageSeverity.Information:
                        Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage(message.Text, message.Details, false);
                        break;
                    }
                }
            }

        /// <summary>
        /// Start queueing the messages for display.
        /// <para/>
        /// if m_enableMessageQueue is false (default) then messages are displayed immediately.
        /// </summary>
        public void BeginQueue()
            {
            // Any messages still queued from an earlier BeginQueue are discarded.
            m_messageQueue = new Queue<IUserMessage>();
            m_enableMessageQueue = true;
            }

        /// <summary>
        /// Display queued messages and resume normal message displaying.
        /// </summary>
        public void FlushQueue()
            {
            // Without a prior BeginQueue there is nothing to flush, and the queueing flags stay as
            // they are.
            if (m_messageQueue == null)
                return;

            // Messages are replayed in arrival order through DisplayMessage, so alerts, targets
            // and the thread check apply as they would have without queueing.
            m_flushingQueue = true;
            foreach (IUserMessage message in m_messageQueue)
                DisplayMessage(message);

            m_flushingQueue = false;
            // Queueing is turned off only after the replay. Messages that arrive afterwards are
            // shown immediately.
            m_enableMessageQueue = false;
            m_messageQueue = null;
            }

        #endregion

        #endregion
        }
    }
