/*
 * Shows a modal progress window while a DetectionEngine runs, then returns the report the engine
 * produces. Process stores the earlier report and calls ShowDialog. OnShown hooks UpdateProgress
 * to the engine's Progress event, runs the engine on the UI thread, unhooks it and hides the form,
 * which ends the modal loop. While the engine runs, UpdateProgress pumps messages so the window
 * repaints and receives keys and close requests. Those requests set m_abort through CancelClick,
 * and the next progress callback cancels the engine.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;
using Bentley.UI;
using Bentley.Windowing;

namespace Bentley.ClashDetection
{
    internal class ProgressDialog : Adapter
    {
        private bool                    m_abort;
        private DetectionEngine         m_engine;
        private Label                   m_time;
        private Label                   m_status;
        private ProgressBar             m_progressBar;
        private Button                  m_cancelButton;
        private InterferenceReport      m_report;

        /// <summary>
        /// Shared by the Cancel button, the Escape and Ctrl+C keys and every close attempt. It only
        /// sets the flag and disables the button, so the engine stops at its next progress callback
        /// rather than at once.
        /// </summary>
        private void CancelClick (object e, EventArgs t)
        {
            m_abort = true;
            m_time.Text = Utility.GetLocalizedString ("Text_Aborting");
            m_cancelButton.Enabled = false;        
        }

        /// <summary>
        /// Builds a composite format string with {0} hours, {1} minutes and {2} seconds, then
        /// formats it once. At most two units appear, for example 0:03:20 gives minutes=3 and
        /// seconds=20, so both are shown. For 1:05:30, hours=1 and minutes=5, and seconds are
        /// dropped because hours are shown.
        /// </summary>
        private static string FormatTimeSpan (TimeSpan e)
        {
            System.Text.StringBuilder   t = new System.Text.StringBuilder();

            int             hours   = (int)Math.Floor (e.TotalHours);
            bool            extHours = e.TotalHours >= 1;
            int             minutes = extHours ? e.Minutes : (int)Math.Floor (e.TotalMinutes);
            // Minutes are shown only below ten hours, so 12:30:00 prints hours alone.
            bool            extMinutes = hours < 10 && minutes >= 1;
            int             seconds = extMinutes ? e.Seconds : (int)Math.Floor (e.TotalSeconds);
            // Seconds are shown only below ten minutes and when no hours are shown.
            bool            extSeconds = !extHours && minutes < 10 && seconds >= 1;

            if (extHours)
            {
                t.Append ("{0:N0} ");
                t.Append (Utility.GetLocalizedString (1 == hours ? "Text_Hour" : "Text_Hours"));
            }
            if (extMinutes)
            {
                if (t.Length > 0)
                    t.Append (" ");
                t.Append ("{1} ");
                t.Append (Utility.GetLocalizedString (1 == minutes ? "Text_Minute" : "Text_Minutes"));
            }
            if (extSeconds)
            {
                if (t.Length > 0)
                    t.Append (" ");
                t.Append ("{2} ");
                t.Append (Utility.GetLocalizedString (1 == seconds ? "Text_Second" : "Text_Seconds"));
            }

            // An empty builder means the span was under one second. Placeholders left out of the
            // string are simply not used by String.Format.
            return (0 == t.Length) ? Utility.GetLocalizedString ("Text_LessThanOneSecond") : String.Format (t.ToString(), hours, minutes, seconds);
        }
        
        /// <summary>
        /// Engine callback, called on the UI thread during m_engine.Process. Setting Cancel is how
        /// a user abort reaches the engine.
        /// </summary>
        private void UpdateProgress (object e, CancelEventArgs t)
        {
            Module1.mdlSystem_pumpMessages();        // so the dialog will update and also respond to keyboard events
            if (m_abort)
            {
                t.Cancel = true;        // abort the operation
                return;
            }

            float       progress = m_engine.PercentComplete;
            // Values outside 0..1 are ignored and leave the display unchanged.
            if (0 > progress || 1 < progress)
                return;

            // The status text changes only once at least one clash exists, so the initial "no
            // interferences" text stays until then.
            if (m_engine.Interferences > 1)
            {
                m_status.Text = String.Format (Utility.GetLocalizedString ("Text_ClashesFound"), m_engine.Interferences);
            }
            else if (m_engine.Interferences > 0)
            {
                m_status.Text = Utility.GetLocalizedString ("Text_ClashFound");
            }
            if (0 < progress)
            {
                // The bar stays in marquee mode until the first nonzero progress, then shows whole
                // percent.
                m_progressBar.Style = ProgressBarStyle.Continuous;
                m_progressBar.Value = (int)(progress * 100);
            }
            // Estimate only after 1% so early noise does not produce wild times. Total time is
            // elapsed / progress, so at 0.25 after 30000 ms it is 120000 ms, leaving 90000 ms,
            // shown as 1 minute 30 seconds.
            if (.01 < progress)
            {
                double      elapsed = m_engine.ProcessTime.TotalMilliseconds;
                m_time.Text = String.Format (Utility.GetLocalizedString ("Text_TimeRemaining"), FormatTimeSpan (TimeSpan.FromMilliseconds ((1 / progress * elapsed) - elapsed)));
            }
        }

        protected override void OnKeyUp (KeyEventArgs e)
        {
            base.OnKeyUp (e);
            // KeyPreview, set in the constructor, lets the form see these keys even while the
            // button has focus.
            if (e.KeyCode == Keys.Escape || (e.KeyCode == Keys.C && e.Control))
            {
                CancelClick (this, e);
            }
        }

        protected override void OnFormClosing (FormClosingEventArgs e)
        {
            base.OnFormClosing (e);
            CancelClick (this, e);
            // Closing is always refused and turned into a cancel request. The window goes away
            // only when OnShown hides it after the engine returns.
            e.Cancel = true;
        }

        protected override void OnShown (EventArgs e)
        {
            // Running the engine here, rather than in Process, lets the dialog paint before the
            // blocking work starts.
            CancelEventHandler      handler = new CancelEventHandler (UpdateProgress);
            m_engine.Progress += handler;
            m_report = m_engine.Process (m_report);
            // Unhooking keeps later engine runs from calling back into this dialog.
            m_engine.Progress -= handler;
            // Hiding the modal form makes ShowDialog in Process return.
            Visible = false;
        }

        /// <summary>
        /// Controls docked to the top stack with the last added uppermost, so the visual order is
        /// title, status, time, progress bar.
        /// </summary>
        public ProgressDialog (DetectionEngine e)
        {
            SuspendLayout();

            ClientSize = Utility.GetLocalizedSize ("ProgressDialog_Size");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            KeyPreview = true;
            Text = Utility.GetLocalizedString ("ProgressDialog_Title");

            Panel   panel = new Panel();
            panel.SuspendLayout();
            panel.BackColor = System.Drawing.SystemColors.Window;
            panel.Dock = DockStyle.Top;
            panel.Padding = new Padding (16, 8, 16, 10);
            panel.AutoSize = true;

            m_progressBar = new ProgressBar();
                m_progressBar.Maximum = 100;
                m_progressBar.Dock = DockStyle.Top;
                m_progressBar.Style = ProgressBarStyle.Marquee;
                panel.Controls.Add (m_progressBar);

            m_time = new Label();
                m_time.Text = Utility.GetLocalizedString ("Text_EstimatingTimeRemaining");
                m_time.Dock = DockStyle.Top;
                m_time.AutoSize = true;
                panel.Controls.Add (m_time);

            m_status = new Label();
                m_status.Text = Utility.GetLocalizedString ("Text_NoInterferencesFound");
                m_status.Dock = DockStyle.Top;
                m_status.AutoSize = true;
                panel.Controls.Add (m_status);

            Label       titleLabel = new Label();
                titleLabel.Dock = DockStyle.Top;
                titleLabel.Font = new Font (titleLabel.Font.Name, titleLabel.Font.SizeInPoints * 1.25f, titleLabel.Font.Style | FontStyle.Bold);
                titleLabel.Text = Utility.GetLocalizedString ("Label_DetectingInterferences");
                titleLabel.AutoSize = true;
                panel.Controls.Add (titleLabel);

            panel.ResumeLayout();
            Controls.Add (panel);

            FlowLayoutPanel flowLayoutPanel  = new FlowLayoutPanel();
            flowLayoutPanel.SuspendLayout();
            flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel.Dock = DockStyle.Bottom;
            flowLayoutPanel.AutoSize = true;
            flowLayoutPanel.WrapContents = false;

            m_cancelButton = new Button();
                m_cancelButton.Margin = new Padding(16, 8, 16, 8);
                m_cancelButton.Text = Utility.GetLocalizedString ("Button_Cancel");
                m_cancelButton.Click += new EventHandler(CancelClick);
                m_cancelButton.Size = Utility.GetLocalizedSize("ProgressDialog_Buttons_Size");
                flowLayoutPanel.Controls.Add (m_cancelButton);

            flowLayoutPanel.ResumeLayout();
            Controls.Add (flowLayoutPanel);

            LocateAtCenterOfParentWindow();
            ResumeLayout();

            // init members
            m_abort = false;
            m_engine = e;
            m_report = null;
            AttachAsTopLevelForm (InterferenceManagerAddIn.GetInstance(), true);

            Size    iconSize = new Size (16, 16);
            using (Bentley.MicroStation.WinForms.Icon icon = new Bentley.MicroStation.WinForms.Icon ("ClashDetector", IconType.BuiltinIcon2, IconStyle.Colored, ColorIndex.Azure, ref iconSize))
            {
                Icon = icon.GetIcon();
                IconName = "ClashDetector";
            }
        }

        /// <summary>
        /// Blocks until the engine run ends. The report passed in reaches the engine through
        /// m_report in OnShown, and the engine's result is returned.
        /// </summary>
        public InterferenceReport Process (InterferenceReport oldReport)
        {
            m_report = oldReport;
            ShowDialog();

            return m_report;
        }
    }
}
