/*
 * Runs a callback once after an interval, using a Windows Forms timer. Each tick stops the timer
 * before invoking the callback, so the callback fires once per Start. Calling Restart on a running
 * timer only sets a flag, which makes the next tick be skipped and pushes the callback out by one
 * more interval. Start and Stop clear that flag, and Dispose detaches the tick handler before
 * disposing the timer.
 */
using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls.WPF
    {
    internal class UpdateTimer : IDisposable
        {
        private Timer m_timer;
        private EventHandler m_tickHandler;
        /// <summary>
        /// Set by Restart while the timer is running, and cleared by the next tick.
        /// </summary>
        private bool m_resetRequested;

        public UpdateTimer(int interval, EventHandler tickHandler)
            {
            m_timer = new Timer();
            m_timer.Interval = interval;
            // We will intercept the tick and give user a chance to cancel/defer based on the reset request
            m_timer.Tick += TickHandler;
            m_tickHandler = tickHandler;
            m_resetRequested = false;
            }

        public int Interval
            {
            get
                {
                return m_timer.Interval;
                }
            set
                {
                m_timer.Interval = value;
                }
            }

        public void Start()
            {
            m_timer.Start();
            // Clears any deferral left from an earlier run so the first tick is delivered.
            m_resetRequested = false;
            }

        public void Stop()
            {
            m_timer.Stop();
            m_resetRequested = false;
            }

        /// <summary>
        /// Example with Interval 500: Restart at 400 ms sets the flag, the tick at 500 is skipped
        /// and the callback runs at 1000. Several calls before one tick still skip only that one
        /// tick, because the flag is a bool.
        /// </summary>
        public void Restart()
            {
            if (m_timer.Enabled)
                {
                m_resetRequested = true;
                return;
                }

            Start();
            }

        public void TickHandler(object sender, EventArgs e)
            {
            if (m_resetRequested)
                {
                m_resetRequested = false;
                return;
                }

            // Stopping first makes the timer one-shot, and the callback may start it again.
            m_timer.Stop();
            m_tickHandler(sender, e);
            }



        #region IDisposable Members

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        protected virtual void Dispose(bool disposing)
            {
            // Detaches before disposing, so the timer keeps no reference back to this object.
            m_timer.Tick -= TickHandler;
            m_timer.Dispose();
            }

        #endregion
        }
    }
