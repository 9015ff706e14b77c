using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// A small marquee window shown on its own thread while a catalog editor opens. It closes itself
    /// once canclosenow is set.
    /// </summary>
    public class ProgressBar : Form
    {
        public volatile bool canclosenow = false;
        private readonly Timer _timer = new Timer();

        public ProgressBar()
        {
            Text = "Loading...";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 30);
            ShowInTaskbar = false;
            System.Windows.Forms.ProgressBar bar = new System.Windows.Forms.ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            _timer.Interval = 100;
            _timer.Tick += (s, e) => { if (canclosenow) Close(); };
            _timer.Start();
        }

        /// <summary>
        /// Shows the bar until it closes. When its thread is aborted the window goes with it, as the
        /// finally block still runs.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            try
            {
                return base.ShowDialog();
            }
            finally
            {
                Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
