using Common.Logging;
using System;
using System.Timers;

namespace Bentley.Connect.Advisor.Business
{ 
    /// <summary>
    /// Defines manager for the events notification timer
    /// </summary>
    public class EventsNotificationManager
    {
        /// <summary>
        /// Default Logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(EventsNotificationManager));

        /// <summary>
        /// EventsNotification timer
        /// </summary>
        private static Timer m_Timer = null;

        /// <summary>
        /// Time interval in minutes, after which the events notification is raised
        /// </summary>
        private static double EventsNotificationCheckRate = 1;
        /// <summary>
        /// Events time interval in minutes.
        /// </summary>
        private static double DEFAULT_EVENTSNOTIFICATIONCHECK_TIMEOUT_RATE = 5;

        /// <summary>
        /// Handler for EventsNotification.
        /// </summary>
        public static EventHandler EventsNotificationTimeElasped;

        #region Public Methods

        /// <summary>
        /// To initialize Timer
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // Zero would give a zero interval, which Timer rejects. In that case the 5 minute
                // default is used.
                if (EventsNotificationCheckRate == 0)
                    EventsNotificationCheckRate = DEFAULT_EVENTSNOTIFICATIONCHECK_TIMEOUT_RATE;

                // Minutes are converted to milliseconds. For example, 1 minute becomes 1 * 60 *
                // 1000 = 60000 ms.
                m_Timer = new Timer(EventsNotificationCheckRate * 60 * 1000);
                // AutoReset keeps the notification repeating until the timer is stopped or
                // disposed.
                m_Timer.AutoReset = true;
                // Calling Initialize again replaces m_Timer without disposing the previous one.
                // Both timers would then keep raising the event.
                m_Timer.Elapsed += new ElapsedEventHandler(TimerElapsedEvent);
                m_Timer.Start();
            }
            catch (Exception ex)
            {
                Logger.Error("AutoRefresh timer initialize", ex);
            }
        }

        /// <summary>
        /// Occurs when events timer is elapsed.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private static void TimerElapsedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Elapsed runs on a thread-pool thread. Handlers must marshal any UI work
                // themselves.
                if (null != EventsNotificationTimeElasped)
                    EventsNotificationTimeElasped(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("TimerElapsedEvent", ex);
            }
        }

        /// <summary>
        /// To dispose timer
        /// </summary>
        public static void DisposeTimer()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                // The handler is detached before Dispose, so a late Elapsed call cannot reach it.
                // Setting the field to null makes StopTimer and StartTimer do nothing.
                m_Timer.Elapsed -= TimerElapsedEvent;
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>
        /// Stop Timer 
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
            {
                Logger.Error("Stop timer", ex);
            }

        }

        /// <summary>
        /// Start Timer.
        /// </summary>
        public static void StartTimer()
        {
            try
            {
                if (m_Timer != null)
                {
                    // Stopping before starting restarts the interval from zero instead of
                    // continuing the current countdown.
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Reset and start timer", ex);
            }
        }
        #endregion
    }
}
