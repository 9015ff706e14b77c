/*
 * Keeps one shared repeating timer that periodically asks the RSS reader UI to refresh, as long as
 * auto-refresh is switched on and that UI is open. Initialize builds a new timer but does not
 * start it, so StartTimer must be called afterwards, and StopTimer pauses it. When the timer fires
 * and the reader UI is gone, the timer disposes itself.
 */
using System;
using System.Timers;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// Manages auto-refresh by actually invoking the RefreshCA function all over again. Timers are administered here
    /// </summary>
    class AutoRefreshMgr
    {
        /// <summary>
        /// Shared by every method here; null before Initialize and after DisposeTimer, and each
        /// method checks for null before using it.
        /// </summary>
        private static System.Timers.Timer m_Timer;

        /// <summary> Called at app start, or after dialog is activated, but only after client UI is complete
        internal static void Initialize()
        {
            try
            {
                DisposeTimer();
                // The rate is in minutes and the timer takes milliseconds, so a rate of 5 gives 5
                // * 60 * 1000 = 300000. A rate of zero or less makes the Timer constructor throw,
                // which the catch below logs, leaving no timer.
                m_Timer = new System.Timers.Timer(SmartAdvisorInformation.SessionComData.AutoRefreshRate * 60 * 1000);
                m_Timer.AutoReset = true;
                m_Timer.Elapsed += TimerElapsedEvent;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("AutoRefresh timer initialize", ex);
            }
        }

        /// <summary>
        /// With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, not the UI
        /// thread.
        /// </summary>
        static void TimerElapsedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (SmartAdvisorInformation.SessionComData.AutoRefresh
                    && UIController.RSSReaderUI != null
                    && UIController.RSSReaderUI.rssReader != null)
                {
                    // The settings are read again on every tick, so turning AutoRefresh off skips
                    // refreshes without stopping the timer.
                    UIController.RSSReaderUI.rssReader.RefreshCA(false);
                }

                //if RSSReaderUI is closed, dispose
                if (UIController.RSSReaderUI == null)
                    DisposeTimer();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("TimerElapsedEvent", ex);
            }
            
        }

        public static void DisposeTimer()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                // The handler is removed before disposing so a tick that is already queued cannot
                // reach the old timer; with a null field this method does nothing.
                m_Timer.Elapsed -= TimerElapsedEvent;
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        public static void StopTimer()
        {
            try
            { 
                if (m_Timer != null)
                    m_Timer.Stop();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Stop timer", ex);
            }
            
        }

        public static void StartTimer()
        {
            try
            {
                if (m_Timer != null)
                {
                    // Stopping before starting restarts the full interval countdown instead of
                    // keeping the time already elapsed.
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Reset and start timer", ex);
            }
        }
    }
}
