namespace Bentley.Structural.Ism.SynchronizerSupport
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The splash window that SynchronizerSplashScreen shows on its own thread: the product name and build number,
    /// faded in by a timer, kept up for the minimum display time, then faded out and closed.
    /// </summary>
    internal class SplashScreenForm : Form
    {
        private readonly Timer m_timer = new Timer();
        private readonly Stopwatch m_shownFor = new Stopwatch();
        private int m_minimumDisplayTime;
        private int m_opacityStep;

        public SplashScreenForm(string buildNumber)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ClientSize = new Size(420, 160);
            this.BackColor = Color.White;
            this.Controls.Add(new Label
            {
                Text = Resources.IsmProductName,
                Font = new Font(FontFamily.GenericSansSerif, 18f),
                AutoSize = true,
                Location = new Point(20, 40)
            });
            this.Controls.Add(new Label
            {
                Text = Resources.SplashScreen_ProductVersionLabel + " " + buildNumber,
                AutoSize = true,
                Location = new Point(22, 100)
            });
            this.m_timer.Tick += this.Timer_Tick;
        }

        /// <summary>Fades the form in on this thread and runs its message loop until it is closed.</summary>
        public void ShowForm(int minimumDisplayTime, int timerInterval, int opacityIncreasePerc)
        {
            this.m_minimumDisplayTime = minimumDisplayTime;
            this.Opacity = 0;
            this.Start(timerInterval, opacityIncreasePerc);
            this.m_shownFor.Start();
            Application.Run(this);
        }

        /// <summary>Fades the form out and closes it, once it has been up for the minimum display time; callable from any thread.</summary>
        public void StartHide(int timerInterval, int opacityDecreasePerc)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => this.StartHide(timerInterval, opacityDecreasePerc)));
                return;
            }

            this.Start(timerInterval, -opacityDecreasePerc);
        }

        private void Start(int timerInterval, int opacityStepPerc)
        {
            this.m_opacityStep = opacityStepPerc;
            this.m_timer.Interval = Math.Max(1, timerInterval);
            this.m_timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.m_opacityStep > 0)
            {
                this.Opacity = Math.Min(1.0, this.Opacity + this.m_opacityStep / 100.0);
                if (this.Opacity >= 1.0)
                    this.m_timer.Stop();
            }
            else if (this.m_shownFor.ElapsedMilliseconds >= this.m_minimumDisplayTime)
            {
                this.Opacity = Math.Max(0.0, this.Opacity + this.m_opacityStep / 100.0);
                if (this.Opacity <= 0.0)
                {
                    this.m_timer.Stop();
                    this.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.m_timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
