/*
 * Raises a periodic auto-refresh notification from one shared static timer, whose interval comes
 * from the session's refresh rate in minutes. Initialize must run first to create the timer;
 * StartTimer then starts or restarts it, StopTimer pauses it, and DisposeTimer releases it. After
 * DisposeTimer, start and stop do nothing until Initialize runs again. On each tick, subscribers
 * to AutoRefreshTimeElasped are called only while the session's AutoRefresh flag is set.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using System;
using System.Timers;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Class AutoRefreshManager
    /// </summary>
    public class AutoRefreshManager
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(AutoRefreshManager));

        /// <summary>
        /// The m_ timer
        /// </summary>
        private static System.Timers.Timer m_Timer = null;

        /// <summary>
        /// The auto refresh time elasped
        /// </summary>
        public static EventHandler AutoRefreshTimeElasped;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // A rate of 0 is treated as unset, so it is replaced by the default and written
                // back into the session data for other readers.
                if (Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate == 0)
                    Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate = ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;

                // The rate is in minutes, so a rate of 15 gives 15 * 60 * 1000 = 900000 ms. The
                // timer is created stopped and needs StartTimer before it ticks.
                m_Timer = new System.Timers.Timer(Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate * 60 * 1000);
                m_Timer.AutoReset = true;
                m_Timer.Elapsed += TimerElapsedEvent;
            }
            catch (Exception ex)
            { Logger.Error("AutoRefresh timer initialize", ex); }
        }

        /// <summary>
        /// Timers the elapsed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        private static void TimerElapsedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The flag is read on every tick, so turning auto refresh off takes effect without
                // stopping the timer. Handlers get a null sender and null args, and they run on a
                // timer thread rather than the UI thread.
                if (AutoRefreshTimeElasped != null && Entity.Globals.CASessionInformation.SessionComData.AutoRefresh)
                    AutoRefreshTimeElasped(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("TimerElapsedEvent", ex);
            }
        }

        /// <summary>
        /// Disposes the timer.
        /// </summary>
        public static void DisposeTimer()
        {
            // The null check lets this run more than once, or before Initialize, without throwing;
            // unhooking the handler before disposing stops any further callbacks.
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Elapsed -= TimerElapsedEvent;
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public static void StopTimer()
        {
            try
            {
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                }
            }
            catch (Exception ex)
            { Logger.Error("Stop timer", ex); }
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        public static void StartTimer()
        {
            try
            {
                if (m_Timer != null)
                {
                    // Stopping before starting restarts the countdown, so the next tick comes a
                    // full interval after this call.
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
            catch (Exception ex)
            { Logger.Error("Reset and start timer", ex); }
        }
    }
}
