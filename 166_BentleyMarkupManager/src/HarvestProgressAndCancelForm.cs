/*
 * Shows a small progress-bar window with a cancel button, built to be driven from a thread other
 * than the one that owns it. SetPercentComplete and CloseForm re-post themselves with BeginInvoke
 * when called off the form's thread, so their work always runs where the form was created. OnLoad
 * sets IsLoaded, which CloseForm waits for before closing. A cancel click disables the button and
 * raises OnHarvestCancelled, and subscriptions to that event are synchronized.
 */
using System;

using System.Threading;
using Microsoft;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.CompilerServices;

using MSWinForms = Bentley.MicroStation.WinForms;


namespace Bentley.MarkupManager
{
    /// <summary>
    /// Implements the HarvestProgressAndCancelForm UI
    /// </summary>
  internal sealed class HarvestProgressAndCancelForm : System.Windows.Forms.Form, IHarvestProgressAndCancelFormContract
        {
        // Needed to marshal calls used to update this form from MicroStation's thread to this form's thread.
        private delegate void CloseFormDelegate();
        /// <summary>
        /// BeginInvoke needs delegate types matching the re-posted methods.
        /// </summary>
        private delegate void SetDoubleValueDelegate(double value);
        private delegate void SetStringValueDelegate(string value);

        /// <summary>
        /// Set in OnLoad, and polled by CloseForm so that Close runs only after the form has
        /// loaded.
        /// </summary>
        public bool IsLoaded;
        private HarvestCancelledDelegate onHarvestCancelled;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Button ButtonCancelHarvest;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Synchronized accessors let the other thread subscribe while this form's thread may raise
        /// the event.
        /// </summary>
        public event HarvestCancelledDelegate OnHarvestCancelled
            {
            [MethodImpl(MethodImplOptions.Synchronized)]
                add
                    {
                    onHarvestCancelled += value;
                    }
            [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                    {
                    onHarvestCancelled -= value;
                    }
            }
        public HarvestProgressAndCancelForm ()
            {
            InitializeComponent();
            // Starts the bar empty until the first SetPercentComplete arrives.
            ProgressBar.Value = 0;
            }

        protected override void OnLoad(System.EventArgs e)
            {
            base.OnLoad (e);
            IsLoaded = true;
            }
        protected override void Dispose( bool disposing )
            {
            if( disposing )
                {
                    if (null != components)
                    {
                        components.Dispose();
                    }
                }

            base.Dispose( disposing );
            }

        public void SetPercentComplete(double percentComplete)
        {
            // Called from the harvesting thread, the update is queued onto the form's thread and
            // this call returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new SetDoubleValueDelegate(SetPercentComplete), new object[] {percentComplete});
                return;
            }

            // Maps a fraction to a rounded percentage: 0.456 gives 46.1, truncated to 46.
            // Out-of-range input is clamped, so 1.2 becomes 100 and -0.1 becomes 0, because
            // ProgressBar.Value throws outside its Minimum to Maximum range.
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

            // Sleeps on the form's own thread in 100 ms steps until OnLoad has run.
            while (!IsLoaded)
            {
                Thread.Sleep(100);
            }

            Close();
        }

        private void ButtonCancelHarvest_Click(object sender, EventArgs e)
            {
            // Disabling the button first means repeated clicks can't raise the cancel event twice.
            ButtonCancelHarvest.Enabled = false;
            if (null != onHarvestCancelled)
                onHarvestCancelled ();
            }
        #region Windows Form Designer generated code
    /// <summary>
    /// Designer setup: the cancel button is also the form's CancelButton, so Esc triggers the same
    /// handler.
    /// </summary>
    private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HarvestProgressAndCancelForm));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.ButtonCancelHarvest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Step = 1;
            // 
            // ButtonCancelHarvest
            // 
            this.ButtonCancelHarvest.Cursor = System.Windows.Forms.Cursors.Default;
            this.ButtonCancelHarvest.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.ButtonCancelHarvest, "ButtonCancelHarvest");
            this.ButtonCancelHarvest.Name = "ButtonCancelHarvest";
            this.ButtonCancelHarvest.Click += new System.EventHandler(this.ButtonCancelHarvest_Click);
            // 
            // HarvestProgressAndCancelForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.ButtonCancelHarvest;
            this.ControlBox = false;
            this.Controls.Add(this.ButtonCancelHarvest);
            this.Controls.Add(this.ProgressBar);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HarvestProgressAndCancelForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }
        #endregion

        }
    }
