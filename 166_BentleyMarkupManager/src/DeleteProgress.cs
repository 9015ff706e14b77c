using System;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;

using MSWinForms = Bentley.MicroStation.WinForms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Same scheme as the harvest progress, for deletes. All state is static, so only one delete
    /// can be tracked at a time.
    /// </summary>
    public sealed class DeleteProgressAndCancel
    {
        public DeleteProgressAndCancel()
        {
        }

        /// <summary>
        /// Resets the state and starts the window thread. Each call replaces the previous thread
        /// and event.
        /// </summary>
        public static void BeginDeleteProgress()
        {
            s_percentComplete = 0.0;
            s_isDeleteInProgress = true;

            s_formThreadExitEvent = new ManualResetEvent(false);

            s_formThread = new Thread(new ThreadStart(FormThread));
            // The window thread uses the caller's cultures so its localized text matches the host.
            s_formThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            s_formThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            s_formThread.Start();
        }

        /// <summary>
        /// Safe to call when Begin was never called; the null event then leads to the abort branch,
        /// which skips a null thread.
        /// </summary>
        public static void EndDeleteProgress()
        {
            s_isDeleteInProgress = false;

            // close the form
            if (null != s_formContract)
                s_formContract.CloseForm();

            if ((null == s_formThreadExitEvent) ||
                (!s_formThreadExitEvent.WaitOne(2000, true)))
            {
                // Form didn't close in 2 seconds - assume it will never close - abort the form thread.
                // The only way that this can happen is if an unhandled exception occurs in the form thread.
                // Unhandled exceptions in the main thread are exceedingly uncommon since the main thread is where 
                // the massive amount of tested code is running. Newly-written GUI code is in the form thread. 
                // If an unhandled exception occurs in the main thread we will crash anyway so there is no point in aborting the form thread a little sooner.
                if (null != s_formThread)
                {
                    try
                    {
                        // The pause gives the aborted thread time to unwind. Any exception from
                        // the abort is swallowed.
                        s_formThread.Abort();
                        Thread.Sleep(500);
                    }
                    catch
                    {
                    }
                }
            }

            // Cleared so a later Begin starts fresh.
            s_formThread = null;
            s_formThreadExitEvent = null;
        }

        /// <summary>
        /// Stored even before the window exists; FormThread seeds the new window from this value.
        /// </summary>
        public static void SetPercentComplete(double percentComplete)
        {
            s_percentComplete = percentComplete;

            if (null != s_formContract)
                s_formContract.SetPercentComplete(s_percentComplete);
        }

        private static void FormThread()
        {
            try
            {
                Thread.Sleep(1000);

                // A quick Delete might end BEFORE the form thread is running.
                // So we sleep for 1 second to give the main application (host) a chance to complete the Delete 
                // if it wants to. Then we check whether the Delete is still in progress - if not we just exit the thread.
                if (!s_isDeleteInProgress)
                    return;

                Form form = new DeleteProgressAndCancelForm();
                s_formContract = (IDeleteProgressAndCancelFormContract)form;
                s_formContract.OnDeleteCancelled += new DeleteCancelledDelegate(DeleteCancelledHandler);

                // Carries over progress reported during the one-second wait.
                s_formContract.SetPercentComplete(s_percentComplete);

                Application.Run(form);
            }
            catch (Exception)
            {
            }

            // Runs after an exception too, so End's wait succeeds instead of timing out.
            s_formContract = null;
            s_formThreadExitEvent.Set();
        }

        private static void DeleteCancelledHandler()
        {
            // Invoked on the window thread, not on the thread that called Begin.
            if (null != OnDeleteCancelled)
                OnDeleteCancelled();
        }

        private static bool s_isDeleteInProgress;
        private static double s_percentComplete;
        private static Thread s_formThread;
        private static ManualResetEvent s_formThreadExitEvent;
        private static IDeleteProgressAndCancelFormContract s_formContract;
        public static DeleteCancelledDelegate OnDeleteCancelled;
    }

    /// <summary>
    /// Window behind the delete progress contract. Its public methods may be called from the thread
    /// doing the delete.
    /// </summary>
    internal sealed class DeleteProgressAndCancelForm : Form, IDeleteProgressAndCancelFormContract
    {
        // Needed to marshal calls used to update this form from MicroStation's thread to this form's thread.
        private delegate void CloseFormDelegate();
        private delegate void SetDoubleValueDelegate(double value);
        private delegate void SetStringValueDelegate(string value);

        public bool IsLoaded;
        private DeleteCancelledDelegate onDeleteCancelled;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Button ButtonCancelDelete;
        private System.ComponentModel.Container components;

        public event DeleteCancelledDelegate OnDeleteCancelled
        {
            // The accessors lock on the form instance because subscribers may be added from
            // another thread.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onDeleteCancelled += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onDeleteCancelled -= value;
            }
        }

        public DeleteProgressAndCancelForm()
        {
            InitializeComponent();
            ProgressBar.Value = 0;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            IsLoaded = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public void SetPercentComplete(double percentComplete)
        {
            // When called from another thread, the update is queued to the form's thread and this
            // call returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new SetDoubleValueDelegate(SetPercentComplete), new object[] {percentComplete});
                return;
            }

            // Example: 0.996 gives 100, and 1.2 gives 120, which is clamped to 100. Value throws
            // outside the bar's range.
            int percent = (int)(percentComplete * 100.0 + 0.5);
            if (percent < 0)
                percent = 0;

            if (percent > 100)
                percent = 100;

            ProgressBar.Value = percent;
        }

        public void CloseForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CloseFormDelegate(CloseForm));
                return;
            }

            // Close is held back until OnLoad has set IsLoaded.
            while (!IsLoaded)
            {
                Thread.Sleep(100);
            }

            Close();
        }

        private void ButtonCancelDelete_Click(object sender, EventArgs e)
        {
            // Disabled at once so a second click cannot signal cancel again.
            ButtonCancelDelete.Enabled = false;
            if (null != onDeleteCancelled)
                onDeleteCancelled();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeleteProgressAndCancelForm));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.ButtonCancelDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Step = 1;
            // 
            // ButtonCancelDelete
            // 
            this.ButtonCancelDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.ButtonCancelDelete.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.ButtonCancelDelete, "ButtonCancelDelete");
            this.ButtonCancelDelete.Name = "ButtonCancelDelete";
            this.ButtonCancelDelete.Click += new System.EventHandler(this.ButtonCancelDelete_Click);
            // 
            // DeleteProgressAndCancelForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.ButtonCancelDelete;
            this.ControlBox = false;
            this.Controls.Add(this.ButtonCancelDelete);
            this.Controls.Add(this.ProgressBar);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteProgressAndCancelForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
