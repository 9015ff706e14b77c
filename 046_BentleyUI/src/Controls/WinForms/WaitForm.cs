namespace Bentley.UI.Controls.WinForms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    using Bentley.Logging;
    using Bentley.UI.Attributes;

    /// <summary>
    /// This form is designed to display "please wait" messages to the user.  It starts up, and then immediately goes onto it's
    /// own thread (so it can display nicely with a Marque) which then gives you quite a few - it has a timeout, after which it
    /// will close the window.  The system supports attmepts to call it when it is already visible, and attempts to call Dispose
    /// on the form directly don't actually dispose it, the request is gracefully handled in the WaitForm thread, and typically
    /// only happens just before an application exits.
    /// </summary>
    [DialogInformation(EnglishTitle = "WaitForm", Status = DialogInformationStatus.SystemDialog, SourceFile = "$Source: ui/Bentley.UI/Controls/WinForms/WaitDialog/WaitForm.cs $")]
    public class WaitForm : Form
    {
        #region Ctor
        /// <summary>
        /// Create the component
        /// </summary>
        public WaitForm()
        {
            // The form only builds its controls here; ShowForm and ShowMyForm create it on the
            // background thread.
            this.InitializeComponent();
        }
        #endregion

        #region Logging
        /// <summary>
        /// Create and return a logger.
        /// </summary>
        internal static ILogger Logger
        {
            get
            {
                // The logger is created on first use and then reused for every message.
                if (null == s_logger)
                {
                    s_logger = LoggerRegistry.CreateLogger("WaitForm");
                }

                return s_logger;
            }
        }

        /// <summary>Write out an info message - adorn its content with additional content.</summary>
        private static void TraceMsg(string message)
        {
            Logger.debug(AdornMessage(message));
        }

        /// <summary>Write an error - adorn its content with additional content</summary>
        private static void ErrorMsg(string message)
        {
            Logger.error(AdornMessage(message));
        }

        /// <summary>Adorn the provided message</summary>
        private static string AdornMessage(string message)
        {
            DateTime now = DateTime.Now;
            string format = @"{0}:{1}:{2}.{3} : {4}";
            // Fields are not zero padded, so 09:05:03.007 is written as "9:5:3.7 : text".
            string message2 = String.Format(
                            CultureInfo.InvariantCulture,
                            format,
                            now.Hour.ToString(CultureInfo.InvariantCulture),
                            now.Minute.ToString(CultureInfo.InvariantCulture),
                            now.Second.ToString(CultureInfo.InvariantCulture),
                            now.Millisecond.ToString(CultureInfo.InvariantCulture),
                            message);

            return message2;

        }
        #endregion

        #region Label
        /// <summary>
        /// Get or set the label that we display
        /// </summary>
        public string Label
        {
            get
            {
                return m_label.Text;
            }
            set
            {
                m_label.Text = value;
            }
        }
        #endregion

        #region OnLoad
        /// <summary>
        /// Called when the form is going to load
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // This lifts the form above other windows. It does not take focus (see
            // ShowWithoutActivation).
            this.BringToFront();
            base.OnLoad(e);
        }
        #endregion

        #region ShowWithoutActivation
        /// <summary>
        /// Get a value indicating whether the window would like to be shown
        /// without being activated.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                // Showing the wait window does not take keyboard focus away from the window the
                // user is working in.
                return true;
            }
        }
        #endregion

        #region ShowForm
        /// <summary>
        /// Show the window
        /// </summary>
        /// <param name="title">Window title to show</param>
        /// <param name="label">Text to put into the body of this window</param>
        public static void ShowForm(string title, string label)
        {
            // Need to make sure that this block of code can't be entered by two different threads
            // and that they don't overtake each other.
            lock (s_WaitFormSemaphore)
            {
                try
                {
                    TraceMsg("ShowForm: Entered");

                    // Keep these for CloseForm
                    s_textTitle = title;
                    // These are stored before the check below, so they are updated even when a
                    // form is already up.
                    s_textLabel = label;

                    // If we already have a form instance, we're done.
                    if (s_form != null)
                    {
                        // While a form is up, the visible title and label stay unchanged. The
                        // stored text is only read when ShowMyForm creates a new form.
                        return;
                    }

                    // Clear out previous state.  NOTE:  This should really only ever be called after a CloseForm() is called, or
                    // when first starting up, so we should definitely *not* have events set here.
                    TraceMsg("ShowForm: Resetting signal events");
                    // These are AutoResetEvents. A signal left over from a previous form would let
                    // the waits below return at once.
                    s_formCreatedEvent.Reset();
                    s_formClosedEvent.Reset();

                    // Open the form on its own thread so it can be displayed and keep animating
                    // while the calling thread carries on with its work.
                    TraceMsg("ShowForm: Invoking ShowMyForm in its own thread");
                    s_thread = new Thread(ShowMyForm);
                    // As a background thread it does not keep the process alive at exit.
                    s_thread.IsBackground = true;
                    // The apartment state must be set before Start.
                    s_thread.SetApartmentState(ApartmentState.MTA);
                    // The lock is held while waiting up to 10000 ms (10 s) for OnShown. On
                    // timeout ShowForm returns anyway, and the form may still appear later.
                    s_thread.Start();

                    // Wait for the form to be created in the background
                    if (s_formCreatedEvent.WaitOne(10000, false))
                    {
                        TraceMsg("ShowForm: Rcvd signal that form has been created.");
                    }
                    else
                    {
                        // Timed out
                        TraceMsg("ShowForm: Timedout waiting for form-creation signal");
                    }
                }
                catch (Exception e)
                {
                    TraceMsg("ShowForm: Error while starting BG thread -> " + e.Message);

                    // If we had problems there, be sure to kill the thread so we don't "leak" it.
                    if (s_thread != null && s_thread.IsAlive)
                    {
                        s_thread.Abort();
                    }

                    // Cleared so CloseForm does not try to abort this thread again.
                    s_thread = null;
                }
                finally
                {
                    TraceMsg("ShowForm: Exited");
                }
            }
        }

        /// <summary>
        /// Called when the form is first shown when calling ShowForm()
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            TraceMsg("OnShown: Signal form created event");
            // The handle now exists and is known to be this thread's, so other threads Invoke onto the form.
            // (Mono raises OnHandleCreated and OnLoad before InvokeRequired knows the form's thread, so a CloseForm
            // right after ShowForm closed and disposed the form on the caller's thread, and a later one aborted this one.)
            s_formCreatedEvent.Set();
            base.OnShown(e);
        }

        /// <summary>
        /// Called when the form is closed (by itself, due to a timeout) so that we can signal to the main thread of
        /// the app that the form has been closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            TraceMsg("OnFormClosed: WM_CLOSE rcvd, signaling form close event");
            // This is set however the form closes. CloseFormInCurrentThread waits on it before
            // disposing.
            s_formClosedEvent.Set();
            base.OnFormClosed(e);
        }
        #endregion

        #region CloseForm

        /// <summary>
        /// Close the form if it's up, and then dispose of the form and it's thread.
        /// </summary>
        public static void CloseForm()
        {
            // This is called from any thread. It is also run on the form's own thread through
            // Invoke from CloseFormOnBackgroundThread, where InvokeRequired is false and the form
            // is closed directly.
            TraceMsg("CloseForm: Entered");

            if (s_form != null)
            {
                // If the form is on the B/G thread, we need to close it there, and wait until that's complete.
                try
                {
                    // True when the caller is not the thread that created the form's handle.
                    if (s_form.InvokeRequired)
                    {
                        CloseFormOnBackgroundThread();
                    }
                    else
                    {
                        CloseFormInCurrentThread();
                    }
                }
                catch (ObjectDisposedException)
                {
                    // These failures are logged and not passed on to the caller.
                    ErrorMsg("CloseForm: Form was already disposed!");
                }
                catch (InvalidOperationException)
                {
                    ErrorMsg("CloseForm: Form was not created yet!");
                }
                catch (ThreadAbortException)
                {
                    ErrorMsg("CloseForm: Form bg thread was being aborted!");
                }
            }
            else if (
                (s_thread != null)
                && (s_thread.IsAlive)
                && (object.ReferenceEquals(s_thread, Thread.CurrentThread) == false))
            {
                // Abort isn't the best way to handle this, but we don't have a window handle anymore to close it with.  It
                // is an outside chance it'll even be created, and this way, at least we'll make sure it gets cleaned up
                try
                {
                    // Reached when ShowMyForm has not yet assigned s_form, or has set it back to
                    // null after a failure. The current-thread check keeps the background thread
                    // from aborting itself.
                    TraceMsg("CloseForm: Aborting background thread - (we have no WaitForm handle to close)");
                    s_thread.Abort();
                }
                finally
                {
                    // Cleared even if Abort throws.
                    s_thread = null;
                }
            }

            TraceMsg("CloseForm: Exited");
        }

        /// <summary>
        /// Close the form in the current thread
        /// </summary>
        private static void CloseFormInCurrentThread()
        {
            try
            {
                // A form closed by an earlier call is skipped.
                if (false == s_form.IsDisposed)
                {
                    // Grab the name of this acutal thread so we can correlate debug spew
                    string threadName = Thread.CurrentThread.Name;
                    if (string.IsNullOrEmpty(threadName))
                    {
                        threadName = "noThreadName";
                    }
                    string info = "CloseFormInCurrentThread(" + threadName + "):";

                    TraceMsg(info + " Closing form");
                    // Closing the form passed to Application.Run ends that message loop, so
                    // ShowMyForm returns and the background thread finishes.
                    s_form.Close();

                    // We need to do two things:
                    //  A) Wait until the form has closed before trying to dispose of it here, or it causes
                    //     a deadlock and freezes up the app.
                    //  B) Need to only wait for a limited amount of time so that if the form got closed due
                    //     to its own timeout, we dont sit around forever just waiting, we can there are still
                    //     some issues with this timing out, but this at least covers one aspect of it.
                    if (s_formClosedEvent.WaitOne(500, false))
                    {
                        TraceMsg(info + " Rcvd signal that form closed");
                    }
                    else
                    {
                        // Timed out
                        TraceMsg(info + " Timedout waiting for form close signal");
                    }

                    TraceMsg(info + " Disposing of form");
                    // When reached through Invoke, this runs on the thread that created the form.
                    s_form.Dispose();
                }
            }
            catch (NullReferenceException)
            {
                // This can happen when we've already disposed of the form, but not reset s_form to null
                // yet, (and is harmless).
            }
        }

        /// <summary>
        /// Called on the background thread where the form was created to close it.
        /// </summary>
        private delegate void CloseFormDelegate();

        /// <summary>
        /// If we need to close the form now, but the form was created on a bg-thread, we need to
        /// make sure the call gets made to CloseForm() on the proper thread, then wait until it
        /// gets closed
        /// </summary>
        private static void CloseFormOnBackgroundThread()
        {
            // Need to make sure that this block of code can't be entered by two different threads
            // and that they don't overtake each other.
            lock (s_WaitFormSemaphore)
            {
                // Another caller already closed the form.
                if (s_form == null)
                {
                    return;
                }

                if (s_thread == null)
                {
                    // There is no thread to invoke onto, so only the reference is dropped.
                    s_form = null;
                    return;
                }

                // Grab the name of the background thread so we can correlate debug spew
                string threadName = s_thread.Name;
                if (string.IsNullOrEmpty(threadName))
                {
                    threadName = "noThreadName";
                }
                string info = "CloseFormOnBackgroundThread(" + threadName + "):";

                Exception e = null;
                try
                {
                    // Invoke the method to close the form while we are the thread that created s_form, since
                    // anytime we *do* get here, its because we are on a different thread.
                    TraceMsg(info + " Invoking CloseForm on bg thread");
                    // Invoke blocks until CloseForm has run on the form's thread, and this thread
                    // holds s_WaitFormSemaphore meanwhile. The path taken there
                    // (CloseFormInCurrentThread) must never take that lock.
                    s_form.Invoke(new CloseFormDelegate(CloseForm));
                    // Cleared only after the close has run, so the next ShowForm creates a new
                    // form.
                    s_form = null;
                }
                catch (NullReferenceException ex)
                {
                    e = ex;
                }
                catch (InvalidOperationException ex)
                {
                    // ObjectDisposedException derives from InvalidOperationException, so a form
                    // disposed before the Invoke also lands here.
                    e = ex;
                }
                catch (ThreadAbortException ex)
                {
                    e = ex;
                }

                // After a failed Invoke, both fields are cleared so the next ShowForm starts a
                // fresh thread and form.
                if (e != null)
                {
                    ErrorMsg(info + " Invoke of CloseForm on BG thread caused exception (" + e.Message + ").");
                    ErrorMsg(info + " Aborting BG thread.");

                    if (s_thread != null && s_thread.IsAlive)
                    {
                        s_thread.Abort();
                    }
                    s_thread = null;
                    s_form = null;
                }
            }
        }
        #endregion

        #region ShowMyForm
        /// <summary>
        /// Create a new instance of this form and start it's message pump.
        /// The purpose of having two is just to make sure that we didn't get the form created on the main client
        /// thread and so if we did, this way at least the form would come up somewhat, even if though its not nice
        /// and doesnt animate.
        /// </summary>
        private static void ShowMyForm()
        {
            TraceMsg("ShowMyForm: Entered");

            try
            {
                // If a form already exists, this thread ends without showing anything.
                if (s_form == null)
                {
                    TraceMsg("ShowMyForm: Creating instance of WaitForm");
                    s_form = new WaitForm();
                    // Copied from the values ShowForm stored before starting this thread.
                    s_form.Text = s_textTitle;
                    s_form.Label = s_textLabel;

                    TraceMsg("ShowMyForm: Starting WaitForm Message Pump");
                    // This blocks until the form closes. The form's handle belongs to this thread,
                    // which is why InvokeRequired is true elsewhere. On normal return s_form is
                    // left set; CloseFormOnBackgroundThread clears it after its Invoke.
                    Application.Run(s_form);
                }

            }
            catch (Exception e)
            {
                // It's not fatal if we got some issue opening the form in the background, we're not going to
                // start another thread and try again.  We just need to know that it didn't work.
                TraceMsg("ShowMyForm: Attempt to display new WaitForm in bg thread failed -> " + e.Message);
                // With s_form null, CloseForm takes its abort path and the next ShowForm creates a
                // new form.
                s_form = null;
            }
            finally
            {
                TraceMsg("ShowMyForm: Exited");
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_circle = new LoadingCircle();
            this.m_label = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // m_circle
            this.m_circle.Active = true;
            this.m_circle.Color = SystemColors.Highlight;
            this.m_circle.InnerCircleRadius = 8;
            this.m_circle.Location = new System.Drawing.Point(10, 11);
            this.m_circle.Name = "loadingCircle1";
            this.m_circle.NumberSpoke = 10;
            this.m_circle.OuterCircleRadius = 10;
            this.m_circle.RotationSpeed = 100;
            this.m_circle.Size = new System.Drawing.Size(32, 32);
            this.m_circle.SpokeThickness = 4;
            this.m_circle.TabIndex = 0;
            this.m_circle.Text = "loadingCircle1";

            // m_label
            this.m_label.Location = new System.Drawing.Point(50, 17);
            this.m_label.Name = "label1";
            this.m_label.Size = new System.Drawing.Size(257, 38);
            this.m_label.TabIndex = 1;
            this.m_label.Text = "please wait...";

            // WaitForm
            this.Cursor = Cursors.WaitCursor;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(319, 61);
            this.ControlBox = false;
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_circle);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Opening Repository";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Designer variables
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Spinning indicator shown while waiting
        /// </summary>
        private LoadingCircle m_circle;

        /// <summary>
        /// Label holding the message shown to the user
        /// </summary>
        private System.Windows.Forms.Label m_label;
        #endregion

        #region Class instance variables
        // Semaphore in order to prevent two different threads from overtaking the code in ShowForm/CloseForm
        static object s_WaitFormSemaphore = new object();

        /// <summary>
        /// Thread used to display the content of this form
        /// </summary>
        static Thread s_thread = null;

        /// <summary>
        /// Instance of this form that we create and display
        /// </summary>
        static WaitForm s_form = null;

        /// <summary>
        /// Signal for when we know the form is created in the bg thread
        /// </summary>
        static AutoResetEvent s_formCreatedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Signal for when we know the form is closed in the bg thread
        /// </summary>
        static AutoResetEvent s_formClosedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Remember the last title we were given.
        /// </summary>
        static string s_textTitle = string.Empty;

        /// <summary>
        /// Remember the last "label" we were given.
        /// </summary>
        static string s_textLabel = string.Empty;
        #endregion

        #region Logger
        /// <summary>
        /// Our logger
        /// </summary>
        static ILogger s_logger = null;
        #endregion
    }
}
