using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BM = Bentley.MicroStation;
using Bentley.MicroStation.InteropServices;
using Bentley.MicroStation.WinForms;
using Bentley.Windowing;
using Bentley.UI;
using Bentley.Logging;

namespace Bentley.ClashDetection
{
    //=======================================================================================
    //! Process dialog box with Cancel button.
    //! @remarks Calls DetectionEngine.Process when shown and handles its progress events
    //! @remarks to update progress and detect abort requests
    // @bsiclass
    //=======================================================================================
    internal class ProgressDialog : Bentley.MicroStation.WinForms.Adapter
    {
        private bool              m_abort;
        private DetectionEngine   m_engine;
        private System.Windows.Forms.Label        m_time;
        private System.Windows.Forms.Label        m_status;
        private System.Windows.Forms.ProgressBar  m_progressBar;
        private System.Windows.Forms.Button       m_cancelButton;
        private InterferenceReport m_report;

        ///<summary>Handles the CancelButton's Click event.</summary>
        private void CancelClick (object sender, EventArgs ev)
            {
            m_abort = true;
            m_time.Text = Utility.GetLocalizedString ("Text_Aborting");
            // Disabling the button prevents repeated clicks; the flag itself is only read by
            // UpdateProgress.
            m_cancelButton.Enabled = false;
            }

        ///<summary>Convert TimeSpan <paramref name="ts"/> to a localized string: hours, minutes and seconds units as necessary.</summary>
        private static string FormatTimeSpan (System.TimeSpan ts)
            {
            int hours = (int) Math.Floor (ts.TotalHours);
            // Below one hour, minutes are the total, so 75 minutes cannot occur here but 59
            // minutes stays 59 rather than wrapping.
            int minutes = (ts.TotalHours >= 1) ? ts.Minutes : (int) Math.Floor (ts.TotalMinutes);
            // Seconds are the total only when no minutes are shown, e.g. 45 s stays 45; otherwise
            // it is the remainder within the minute.
            int seconds = ((hours < 10) && (minutes >= 1)) ? ts.Seconds : (int) Math.Floor (ts.TotalSeconds);

            // Units drop as the span grows: 1 h 5 m 30 s shows "1 hour 5 minutes", 12 h 20 m shows
            // only "12 hours", 15 m 10 s shows only "15 minutes".
            bool showHours = (ts.TotalHours >= 1);
            bool showMinutes = ((hours < 10) && (minutes >= 1));
            bool showSeconds = (!showHours && (minutes < 10) && (seconds >= 1));

            StringBuilder sb = new StringBuilder();
            if (showHours)
                {
                // Placeholders {0}, {1}, {2} are filled by the String.Format at the end, so the
                // localized unit texts must not contain braces.
                sb.Append ("{0:N0} ");
                sb.Append (Utility.GetLocalizedString ((1 == hours) ? "Text_Hour" : "Text_Hours"));
                }
            if (showMinutes)
                {
                if (0 < sb.Length)
                    sb.Append (" ");

                sb.Append ("{1} ");
                sb.Append (Utility.GetLocalizedString ((1 == minutes) ? "Text_Minute" : "Text_Minutes"));
                }
            if (showSeconds)
                {
                if (0 < sb.Length)
                    sb.Append (" ");

                sb.Append ("{2} ");
                sb.Append (Utility.GetLocalizedString ((1 == seconds) ? "Text_Second" : "Text_Seconds"));
                }
            // Spans under one second, including zero and negatives, produce no parts and fall back
            // to this text.
            if (0 == sb.Length)
                return Utility.GetLocalizedString ("Text_LessThanOneSecond");

            return String.Format (sb.ToString(), hours, minutes, seconds);
            }

        ///<summary>Handles the progress event triggered by InterferenceReport. Must pump messages so the Cancel button will get clicked.</summary>
        private void UpdateProgress (object sender, CancelEventArgs e)
            {
            // Without pumping here, Cancel clicks, Escape and Ctrl+C would not be processed until
            // Process returned, and m_abort could never become true mid-run.
            Module1.mdlSystem_pumpMessages();

            if (m_abort)
                {
                // Setting Cancel is how the engine is told to stop; the flag stays set, so every
                // later event also cancels.
                e.Cancel = true;
                return;
                }

            float percent = m_engine.PercentComplete;
            // Only fractions from 0 to 1 are used; values outside that range leave the whole
            // display unchanged, including the clash count.
            if ((0 > percent) || (1 < percent))
                // Don't update the progress status if we don't know what it is yet.
                return;

            // One clash uses the singular text; zero leaves the initial "none found" text in
            // place.
            if (1 < m_engine.Interferences)
                m_status.Text = String.Format (Utility.GetLocalizedString ("Text_ClashesFound"), m_engine.Interferences);
            else if (0 < m_engine.Interferences)
                m_status.Text = Utility.GetLocalizedString ("Text_ClashFound");

            if (0 < percent)
                {
                // Switch from Marquee to Continuous mode, animated & smooth.
                m_progressBar.Style = ProgressBarStyle.Continuous;
                // Percent is at most 1, so the value stays within the bar's Maximum of 100, e.g.
                // 0.374 gives 37.
                m_progressBar.Value = (int) (percent * 100);
                }

            // Waiting past 1% avoids wild estimates from a tiny elapsed sample and keeps the
            // division below away from zero.
            if(0.01 < percent)
                {
                // Show Estimated Time Remaining - an approximation.
                double msecElapsed = m_engine.ProcessTime.TotalMilliseconds;
                // Assumes a constant rate: 25% done after 60,000 ms gives 0.75 × 60,000 / 0.25 =
                // 180,000 ms, i.e. 3 minutes left.
                double msecRemain = (((1 - percent) * msecElapsed) / percent);
                System.TimeSpan ts = System.TimeSpan.FromMilliseconds (msecRemain);

                m_time.Text = String.Format (Utility.GetLocalizedString ("Text_TimeRemaining"), FormatTimeSpan (ts));
                }
            }

        protected override void OnKeyUp(KeyEventArgs e)
            {
            base.OnKeyUp(e);

            // KeyPreview is set in the constructor, so these keys reach the form whichever control
            // has focus.
            if (Keys.Escape == e.KeyCode || (Keys.C == e.KeyCode && e.Control))
                {
                this.CancelClick (this, e);
                }
            }

        protected override void OnFormClosing(FormClosingEventArgs e)
            {
            base.OnFormClosing(e);
            this.CancelClick (this, e);
            // Closing never dismisses the window; it only sets the abort flag, which
            // UpdateProgress passes to the engine on its next event.
            e.Cancel = true;
            }

        ///<summary>Wait until the form is visible to do Process to avoid race condition in wait timers.</summary>
        protected override void OnShown (System.EventArgs e)
            {
            // The handler is attached only for the duration of this one Process call, so the
            // engine never reports to this dialog after it has been hidden.
            CancelEventHandler percent = new CancelEventHandler (UpdateProgress);

            m_engine.Progress += percent;
            // Runs synchronously on the UI thread; the window stays responsive only through the
            // message pumping in UpdateProgress.
            m_report = m_engine.Process (m_report);
            m_engine.Progress -= percent;

            // Don't wait for CheckAbort: dismiss the dialog so MSFT's "to do or not to do" dialog doesn't appear ...
            Visible = false;  
            }

        ///<summary>An upgraded progress box with information and a click-able Cancel.</summary>
        public ProgressDialog (DetectionEngine engine)
            {
            this.SuspendLayout();

            ClientSize = Utility.GetLocalizedSize ("ProgressDialog_Size");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Required for OnKeyUp to see Escape and Ctrl+C before child controls.
            KeyPreview = true;
            Text = Utility.GetLocalizedString ("ProgressDialog_Title");

            // Kind of lame, what we really want is a vertical splitter panel where the top half is white
            // Add two controls HACK
            Panel topPanel = new Panel();
            topPanel.SuspendLayout();
            topPanel.BackColor = System.Drawing.SystemColors.Window;
            topPanel.Dock = DockStyle.Top;
            topPanel.Padding = new System.Windows.Forms.Padding (16, 8, 16, 10);
            topPanel.AutoSize = true;

            // A "marquee" progress bar from MSDN examples - we must set Continuous later ...
            m_progressBar = new ProgressBar();
            m_progressBar.Maximum = 100;
            m_progressBar.Dock = DockStyle.Top;
            // Marquee is shown until the engine reports a positive fraction, when UpdateProgress
            // switches to Continuous.
            m_progressBar.Style = ProgressBarStyle.Marquee;
            topPanel.Controls.Add (m_progressBar);

            // Now, add the estimated time remaining label - this one is new ...
            m_time = new Label();
            m_time.Text = Utility.GetLocalizedString ("Text_EstimatingTimeRemaining");
            m_time.Dock = DockStyle.Top;
            m_time.AutoSize = true;
            topPanel.Controls.Add (m_time);

            // ... and label for "no interferences found yet" ...
            m_status = new Label();
            m_status.Text = Utility.GetLocalizedString ("Text_NoInterferencesFound");
            m_status.Dock = DockStyle.Top;
            m_status.AutoSize = true;
            topPanel.Controls.Add (m_status);

            // Now, add the "detecting clashes" label.
            Label detecting = new Label();
            // NB: Controlled size: scales correctly from 8-pt to 14-pt fonts.
            detecting.Dock = DockStyle.Top;
            detecting.Font = new System.Drawing.Font (detecting.Font.Name, detecting.Font.SizeInPoints * 1.25f, detecting.Font.Style | System.Drawing.FontStyle.Bold);
            detecting.Text = Utility.GetLocalizedString ("Label_DetectingInterferences");
            detecting.AutoSize = true;
            topPanel.Controls.Add (detecting);

            topPanel.ResumeLayout();
            // Controls docked Top stack in reverse order of adding, so the last added label
            // appears first.
            this.Controls.Add (topPanel);

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.SuspendLayout();
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.AutoSize = true;
            buttonPanel.WrapContents = false;

            m_cancelButton = new Button();
            m_cancelButton.Margin = new System.Windows.Forms.Padding (16, 8, 16, 8);
            m_cancelButton.Text = Utility.GetLocalizedString ("Button_Cancel");
            m_cancelButton.Click += new System.EventHandler (this.CancelClick);

            Size sz = Utility.GetLocalizedSize ("ProgressDialog_Buttons_Size");
            m_cancelButton.Size = sz;
            buttonPanel.Controls.Add (m_cancelButton);

            buttonPanel.ResumeLayout();
            this.Controls.Add (buttonPanel);

            this.LocateAtCenterOfParentWindow();
            this.ResumeLayout();

            m_abort = false;
            m_engine = engine;
            // Process receives null on the one run this dialog makes.
            m_report = null;
            this.AttachAsTopLevelForm(InterferenceManagerAddIn.GetInstance(), true);

            // Up-in-front of subsequently-displayed form in the same process (ReviewResultsDialog).
            System.Drawing.Size iconSize = new System.Drawing.Size(16, 16);
            using (var icon = new Bentley.MicroStation.WinForms.Icon("ClashDetector", (Bentley.MicroStation.WinForms.IconType)0x5749636E, (Bentley.MicroStation.WinForms.IconStyle)0, (Bentley.MicroStation.WinForms.ColorIndex)11, ref iconSize))
                {
                Icon = icon.GetIcon();
                this.IconName = "ClashDetector";
                }
            }
        }
    }
