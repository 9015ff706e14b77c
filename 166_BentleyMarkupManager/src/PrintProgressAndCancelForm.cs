using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Bentley.MicroStation.Print;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.MarkupManager
    {
    /// <summary>
    /// Used by PrintProgressAndCancel to display operationg progress and allow cancellation of the operation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class PrintProgressAndCancelForm : Form
        {
        #region public

        /// <summary>
        /// If not null, callback to call when the operation is cancelled.
        /// </summary>
        public event OperationCancelledDelegate OnCancelled;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrintProgressAndCancelForm()
            {
            InitializeComponent();
            LabelCurrentOperationText.Text = string.Empty;
            LabelCurrentStatusText.Text = string.Empty;

            // A manual-reset event stays signalled after Load, so every later wait returns at
            // once.
            FormLoadedEvent = new ManualResetEvent(false);
            }

        /// <summary>
        /// Hide the cancel button.
        /// </summary>
        public void HideCancelButton()
            {
            ButtonCancel.Visible = false;
            // The form shrinks by the button's height so no blank strip is left.
            Height -= ButtonCancel.Height;
            }

        /// <summary>
        /// Thread-safe method to set the value of the current operation.
        /// </summary>
        public void SetCurrentOperationText(string value)
            {
            // Once visible, this waits up to 5 s for Load before marshalling. After the timeout it
            // continues regardless.
            if (Visible)
                FormLoadedEvent.WaitOne(5000, false);

            if (InvokeRequired)
                { 
                // The call re-enters on the UI thread asynchronously, and the caller does not wait
                // for the label to change.
                BeginInvoke(new SetStringValueDelegate(SetCurrentOperationText), new object[] { value });
                }
            else
                {
                // The dialog is raised above other windows on every update.
                this.TopMost = true;
                LabelCurrentOperationText.Text = value;
                }
            }

        /// <summary>
        /// Thread-safe method to set the value of the current status.
        /// </summary>
        public void SetCurrentStatusText(string value)
            {
            if (Visible)
                FormLoadedEvent.WaitOne(5000, false);

            if (InvokeRequired)
                {
                BeginInvoke(new SetStringValueDelegate(SetCurrentStatusText), new object[] { value });
                }
            else
                {
                this.TopMost = true;
                LabelCurrentStatusText.Text = value;
                }
            }

        /// <summary>
        /// Thread-safe method to close this form.
        /// </summary>
        public void CloseForm()
            {
            // This waits even when the form is not visible. If Load never happens, closing goes
            // ahead after 5 s.
            FormLoadedEvent.WaitOne(5000, false);

            if (InvokeRequired)
                {
                // The close runs later on the UI thread. The caller returns before the form is
                // gone.
                BeginInvoke(new CloseFormDelegate(CloseForm));
                }
            else {
                Close();
                }
            }

        #endregion

        #region private

        private Label LabelCurrentOperationText;
        private Label LabelCurrentStatusText;
        private Button ButtonCancel;
        private ManualResetEvent FormLoadedEvent;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Called when form is first loaded. Signals FormLoadedEvent.
        /// </summary>
        private void PrintProgressAndCancelForm_Load(object sender, EventArgs e)
            {
            // This releases any thread waiting for the form to load.
            FormLoadedEvent.Set();
            }

        /// <summary>
        /// Called when the cancel button is clicked by the user. Calls OnCancelled.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
            {
            // The button is disabled so a second click cannot raise OnCancelled again.
            ButtonCancel.Enabled = false;

            if (OnCancelled != null)
                OnCancelled();
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
            }

        /// <summary>
        /// Designer-generated code to initialize the form.
        /// DO NOT MAKE CHANGES to this method without also updating the Designer-generated code.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintProgressAndCancelForm));
            this.LabelCurrentOperationText = new System.Windows.Forms.Label();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.LabelCurrentStatusText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LabelCurrentOperationText
            // 
            resources.ApplyResources(this.LabelCurrentOperationText, "LabelCurrentOperationText");
            this.LabelCurrentOperationText.Name = "LabelCurrentOperationText";
            this.LabelCurrentOperationText.UseMnemonic = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // LabelCurrentStatusText
            // 
            resources.ApplyResources(this.LabelCurrentStatusText, "LabelCurrentStatusText");
            this.LabelCurrentStatusText.Name = "LabelCurrentStatusText";
            this.LabelCurrentStatusText.UseMnemonic = false;
            // 
            // PrintProgressAndCancelForm
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.LabelCurrentStatusText);
            this.Controls.Add(this.LabelCurrentOperationText);
            this.Controls.Add(this.ButtonCancel);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintProgressAndCancelForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PrintProgressAndCancelForm_Load);
            this.ResumeLayout(false);

            }

        #region internal

        /// <summary>
        /// Delegate for SetCurrentOperationText or SetCurrentStatusText.
        /// </summary>
        private delegate void SetStringValueDelegate(string value);

        /// <summary>
        /// Delegate for CloseForm.
        /// </summary>
        private delegate void CloseFormDelegate();

        #endregion
        #endregion
        }
    }
