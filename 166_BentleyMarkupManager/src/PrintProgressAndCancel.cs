using System;
using System.Threading;
using System.Windows.Forms;
using Bentley.MicroStation.Print;


namespace Bentley.MarkupManager
    {
    /// <summary>
    /// Object for tracking progress and cancellation of a long running operation. Call the RunModal method
    /// to run the operation.
    /// </summary>
    internal sealed class PrintProgressAndCancel
        {
        #region public

        /// <summary>
        /// Returns true if the operation is successfully.
        /// </summary>
        public bool WasOperationSuccessful;

        /// <summary>
        /// Returns true if the operation was cancelled (as opposed to failing).
        /// </summary>
        public bool WasOperationCancelled;

        /// <summary>
        /// Sets the operation text - use null to not create the progress dialog. (Leaving the empty string shows a progress bar.)
        /// </summary>
        public string OperationText;

        /// <summary>
        /// Event that is signaled when the operation is complete.
        /// </summary>
        public AutoResetEvent OperationCompleteEvent;
        
        /// <summary>
        /// Thread start. The thread executing this method should call one of the End methods before completing.
        /// </summary>
        public ThreadStart ThreadStart;

        /// <summary>
        /// Delegate to be called when operation is cancelled with RunModal (usually with result of CreateOperationCancelledEventHandler()).
        /// If this is null, the "Cancel" button on the WaitForOperationCompleteDialog will not be displayed.
        /// </summary>
        public OperationCancelledDelegate OnCancelled;

        /// <summary>
        /// Input parameters for operation thread.
        /// </summary>
        public object[] OperationThreadParams;

        /// <summary>
        /// An IPrintSet to be printed - determines which print mechanism to use.
        /// </summary>
        public IPrintSet OperationPrintSet;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrintProgressAndCancel()
            {
            // An auto-reset event releases one waiter per Set and then resets, so each End wakes
            // one WaitOne.
            OperationCompleteEvent = new AutoResetEvent(false);
            OnCancelled = null;
            OperationThreadParams = null;
            }

        /// <summary>
        /// Display the progress dialog at the current settings and run the operation thread (ThreadStart) from this
        /// thread. The thread started will call End when the operation is complete. This method will return when
        /// the operation thread has completed.
        /// </summary>
        public bool RunModal()
            {
            //  CreateDialog OperationText is set
            if (OperationText != null)
                CreateForm();

            // This is true only when no dialog was created, that is when OperationText is null.
            bool firstInstance = null == m_printProgressAndCancelForm;

            // With a dialog, ShowDialog's modal loop does the waiting. Without one, this thread
            // blocks on OperationCompleteEvent with no timeout until End is called.
            StartOperationThread(firstInstance);  // if we did not create the form, StartOperationThread will wait for operation to complete

            // Show modally (may hang here)
            PrintProgressAndCancelForm form = m_printProgressAndCancelForm;
            if (form != null)
            {                
                // If End ran before the dialog appeared, the dialog is closed once it is shown.
                form.Shown += delegate { if (m_printProgressAndCancelForm != form) form.Close(); };
                // If the operation thread has already exited, the dialog is not shown. Otherwise
                // ShowDialog returns when End closes the form.
                if (m_operationThread.IsAlive)
                    form.ShowDialog();
                
                // The reference is dropped so a later RunModal creates a fresh dialog.
                m_printProgressAndCancelForm = null;
            }
            // return status (was it successful?)
            return WasOperationSuccessful;
            }

        /// <summary>
        /// Creates the progress dialog.
        /// </summary>
        public void CreateForm()
            {
            m_printProgressAndCancelForm = new PrintProgressAndCancelForm();
            m_printProgressAndCancelForm.SetCurrentOperationText(OperationText);
            // With no cancel delegate, the button is removed and the dialog shrinks to fit.
            if (null == OnCancelled)
                m_printProgressAndCancelForm.HideCancelButton();
            else
                m_printProgressAndCancelForm.OnCancelled += OperationCancelledHandler;
            }

        /// <summary>
        /// Closes the progress dialog.
        /// </summary>
        public void CloseForm()
            {
            // Repeated calls do nothing once the dialog has been closed.
            if (m_printProgressAndCancelForm == null)
                return;

            m_printProgressAndCancelForm.CloseForm();
            m_printProgressAndCancelForm = null;
            }

        /// <summary>
        /// Starts the operation thread, and optionally waits for it to be complete.
        /// </summary>
        public void StartOperationThread(bool waitForCompletion)
            {
            // The result flags are reset for every run, so values from a previous run never leak
            // into this one.
            WasOperationSuccessful = false;
            WasOperationCancelled = false;
            // ThreadStart must end by calling End. Otherwise RunModal never returns, either from
            // the event wait or from the dialog.
            m_operationThread = new Thread(ThreadStart);
            m_operationThread.Name = "OperationThread";
            // The worker gets the caller's cultures so the text it formats matches the UI
            // language.
            m_operationThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            m_operationThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            m_operationThread.Start();
            if (waitForCompletion)
                OperationCompleteEvent.WaitOne(); // wait for completion
            }

        /// <summary>
        /// Call to end the operation thread - close the progress dialog and signal that the operation is complete.
        /// </summary>
        public void End(bool wasSuccessful)
            {
            // The result is stored and the dialog closed before signalling, so a waiter released
            // by Set reads the final WasOperationSuccessful.
            WasOperationSuccessful = wasSuccessful;
            CloseForm();
            OperationCompleteEvent.Set();
            }

        /// <summary>
        /// Update the status in the progress dialog.
        /// </summary>
        public void UpdateStatus(OperationStatus status)
            {
            // PublishIndex is zero-based and shown one-based. Index 0 of 3 is passed as 1 and 3.
            string currentOperation = null;
            PublishingStatus publishingStatus = status as PublishingStatus;
            if (publishingStatus != null && publishingStatus.PrintDefinitionName != null)
                currentOperation = Utilities.FormatString("MSG_PrintingOperation2", publishingStatus.PrintDefinitionName, publishingStatus.PublishIndex + 1, publishingStatus.PublishCount);

            // For non-publishing status, or when no definition name is given, the previous
            // operation text stays.
            if (currentOperation != null)
                m_printProgressAndCancelForm.SetCurrentOperationText(currentOperation);

            // This expects the dialog to exist, that is OperationText was not null when RunModal
            // ran.
            m_printProgressAndCancelForm.SetCurrentStatusText(status.StatusText);
            }

        #endregion

        #region unpublished

        /// <summary>
        /// handler called by OnCancelled event
        /// </summary>
        private void OperationCancelledHandler()
            {
            if (OnCancelled != null)
                {
                // The flag is set before the delegate runs, so the cancellation is recorded even
                // if the delegate throws.
                WasOperationCancelled = true;
                OnCancelled();
                }
            }

        /// <summary>
        /// internal member variables
        /// </summary>
        private Thread m_operationThread;
        private PrintProgressAndCancelForm m_printProgressAndCancelForm;

        #endregion
        }
    }
