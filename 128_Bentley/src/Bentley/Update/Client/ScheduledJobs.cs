/*
 * Runs a background loop that decides from the scheduler settings when to start an update session,
 * then drives that session through check, plan, download and close by reacting to model events.
 * Run stores the settings in static fields, scales every interval from a configurable length of
 * one second, and starts the loop task only if none exists. Stop sets the flag that ends the loop
 * and closes any open session. Each pass first tries to close a stale idle session, then, at most
 * once per execute-cycle interval, tests the daily or weekly schedule and calls ExecuteSession.
 * The event handlers act only on scheduler-started events; in automatic mode they chain Plan after
 * the check and Download after the plan.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Select.Shareable.Logging.V1;

namespace Bentley.Update.Client
{
    /// <summary>
    /// Handles Scheduled Jobs, might trigger after configured time
    /// </summary>
    public static class ScheduledJobs
    {
        /// <summary>
        /// Non-null while a loop task exists; Run creates a new loop only when this is null, and
        /// Stop clears it.
        /// </summary>
        static Task s_scheduledTask = null;
        /// <summary>
        /// Tested at the top of each loop pass; Stop sets it and Run resets it before creating a
        /// new task.
        /// </summary>
        static bool s_cancelled = false;
        /// <summary>
        /// Keeps RegisterCallBack from attaching the handlers a second time when a later Run starts
        /// another task, which would make each event run its handler twice.
        /// </summary>
        static bool s_isSchedulerCallBackRegistered = false;
        /// <summary>
        /// Time of the last stale-session check; MinValue lets the first check happen at once.
        /// </summary>
        static DateTime s_closeAttemptTime = DateTime.MinValue;

        /// <summary>
        /// The handlers and ExecuteSession reach the settings only through these fields, which each
        /// Run call with non-null arguments overwrites.
        /// </summary>
        private static ISchedulerSettings s_schedulerSettings;
        private static ISettings s_settings;

        /// <summary>
        /// Run In a Thread for session.
        /// </summary>
        public static void Run(ISchedulerSettings schedulerSettings, ISettings updateClientSettings)
        {
            // A null argument on either side leaves the scheduler untouched and starts nothing.
            if (schedulerSettings == null)
                return;
            
            if (updateClientSettings == null)
                return;

            s_schedulerSettings = schedulerSettings;
            s_settings = updateClientSettings;

            var LengthOfSecond = TimeSpan.FromSeconds(1); // default value

            try
            {
                // Milliseconds per scaled second. For example 100 makes a minute 6 seconds and the
                // 30-minute execute cycle 3 minutes; a missing or empty value keeps one real
                // second, and a non-numeric value is logged and also keeps it.
                string secondStr = ConfigurationManager.AppSettings["UpdateLengthOfSecond"];
                if (!string.IsNullOrEmpty(secondStr))
                    LengthOfSecond = TimeSpan.FromMilliseconds(Convert.ToInt32(secondStr));
            }
            catch (Exception exception)
            {
                LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): Length of minute is not defined is AppConfig. Using actual legth. {0}", exception.ToString());
            }

            // Every interval is built from LengthOfSecond ticks, so one setting stretches or
            // shrinks the whole schedule consistently.
            var LengthOfMinute = TimeSpan.FromTicks(LengthOfSecond.Ticks * 60);
            var LengthOfHour = TimeSpan.FromTicks(LengthOfMinute.Ticks * 60);
            TimeSpan LengthOfDay = TimeSpan.FromTicks(LengthOfHour.Ticks * 24);
            TimeSpan LengthOfWeek = TimeSpan.FromTicks(LengthOfDay.Ticks * 7);
            TimeSpan WAIT_TIME_FOR_CLOSE_SESSION = TimeSpan.FromTicks(60 * LengthOfMinute.Ticks);
            
            LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): WAIT_TIME_FOR_CLOSE_SESSION={0} sec", WAIT_TIME_FOR_CLOSE_SESSION.TotalSeconds.ToString());
            TimeSpan WAIT_TIME_FOR_CLOSE_ATTEMPT = TimeSpan.FromTicks(15 * LengthOfMinute.Ticks);
            LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): WAIT_TIME_FOR_CLOSE_ATTEMPT={0} sec", WAIT_TIME_FOR_CLOSE_ATTEMPT.TotalSeconds.ToString());
            TimeSpan WAIT_TIME_TO_ALLOW_DEAD_SESSION = TimeSpan.FromTicks(2 * LengthOfHour.Ticks);
            LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): WAIT_TIME_TO_ALLOW_DEAD_SESSOIN={0} sec", WAIT_TIME_TO_ALLOW_DEAD_SESSION.TotalSeconds.ToString());
            

            TimeSpan WAIT_TIME_FOR_EXECUTE_CYCLE = TimeSpan.FromTicks(30 * LengthOfMinute.Ticks);
            LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): WAIT_TIME_FOR_EXECUTE_CYCLE={0} sec", WAIT_TIME_FOR_EXECUTE_CYCLE.TotalSeconds.ToString());


            TimeSpan WAIT_TIME_FOR_CLOSE_LOOP = TimeSpan.FromTicks(LengthOfSecond.Ticks);
            LoggerManager.GetLogger().Debug("ScheduledJobs.Run (): WAIT_TIME_FOR_CLOSE_LOOP={0} sec", WAIT_TIME_FOR_CLOSE_LOOP.TotalSeconds.ToString());
            
            // A second Run while the task exists only refreshes the stored settings; no extra loop
            // is created.
            if (s_scheduledTask == null)
            {
                // Starting at MinValue makes the first pass test the schedule immediately; later
                // tests are at least WAIT_TIME_FOR_EXECUTE_CYCLE apart.
                DateTime lastLoopedInTime = DateTime.MinValue;
                s_cancelled = false;
                
                s_scheduledTask = new Task(() =>
                {
                    // Attached inside the task, before the first ExecuteSession on the same
                    // thread, so completion events of scheduler sessions reach the handlers.
                    RegisterCallBack();

                    while (!s_cancelled)
                    {
                        TryCloseStaleSession(schedulerSettings, WAIT_TIME_FOR_CLOSE_ATTEMPT, WAIT_TIME_TO_ALLOW_DEAD_SESSION, lastLoopedInTime);
                        //run check here.
                        if (!UpdateClientModel.Model.IsSessionStarted && (DateTime.Now - lastLoopedInTime) > WAIT_TIME_FOR_EXECUTE_CYCLE)
                        {
                            lastLoopedInTime = DateTime.Now;

                            // With NO_ALERT the pass is skipped, but lastLoopedInTime is already
                            // updated, so the option is read again only after another execute
                            // cycle.
                            if (schedulerSettings.CheckUpdateOption == CheckUpdateOptions.NO_ALERT)
                            {
                                continue;
                            }

                            if (!UpdateClientModel.Model.IsSessionStarted)
                            {
                                // Daily: runs once today's configured time has passed and at least
                                // one scaled day has elapsed since LastCheckedDate.
                                if (schedulerSettings.Weekday == Weekday.Daily)
                                {
                                    DateTime datenow = DateTime.Now;
                                    if (datenow.TimeOfDay >= schedulerSettings.TimeOfDay &&
                                       (DateTime.Now - schedulerSettings.LastCheckedDate) >= LengthOfDay)
                                    {
                                        ExecuteSession();
                                    }
                                }
                                else
                                {
                                    DayOfWeek day1 = DayOfWeek.Friday;
                                    try
                                    {
                                        day1 = (DayOfWeek)(schedulerSettings.Weekday);
                                    }
                                    catch (Exception exp)
                                    {
                                        LoggerManager.GetLogger().Error(string.Format("Cannot format CheckUpdateDay to DayOfWeek {0}", exp.ToString()));
                                    }

                                    DateTime dateNow = DateTime.Now;
                                    // On the chosen weekday the daily rule applies, with a forced
                                    // run if more than a scaled week has passed; on other days
                                    // only the week rule can start a session. Example: with a
                                    // Monday schedule and a last check ten days ago, a Wednesday
                                    // pass still runs.
                                    if (dateNow.DayOfWeek == day1)
                                    {
                                        if (DateTime.Now.TimeOfDay >= schedulerSettings.TimeOfDay &&
                                            (DateTime.Now - schedulerSettings.LastCheckedDate) >= LengthOfDay)
                                        {
                                            ExecuteSession();
                                        }
                                        else if ((DateTime.Now - schedulerSettings.LastCheckedDate) > LengthOfWeek)
                                        {
                                            ExecuteSession();
                                        }
                                    }
                                    else if ((DateTime.Now - schedulerSettings.LastCheckedDate) > LengthOfWeek)
                                    {
                                        ExecuteSession();
                                    }
                                }
                            }
                        }

                        // One scaled second per pass sets how quickly cancellation or a stale
                        // session is noticed.
                        Thread.Sleep(WAIT_TIME_FOR_CLOSE_LOOP);
                    }
                });
                s_scheduledTask.Start();
            }
        }



        /// <summary>
        /// Closes a session that is open but not working, tested at most once per
        /// WAIT_TIME_FOR_CLOSE_ATTEMPT. With real time it tests every 15 minutes and closes only
        /// when the session started over 2 hours ago and CanCloseSession allows it.
        /// s_closeAttemptTime advances even when nothing is closed.
        /// </summary>
        private static void TryCloseStaleSession(ISchedulerSettings schedulerSettings, TimeSpan WAIT_TIME_FOR_CLOSE_ATTEMPT, TimeSpan WAIT_TIME_TO_ALLOW_DEAD_SESSION, DateTime lastLoopedInTime)
        { 
            if (UpdateClientModel.Model.IsSessionStarted && 
                !UpdateClientModel.Model.IsSessionWorking &&
                (DateTime.Now - s_closeAttemptTime) > WAIT_TIME_FOR_CLOSE_ATTEMPT)
            {
                s_closeAttemptTime = DateTime.Now;
                var diff = DateTime.Now - UpdateClientModel.Model.StartTime;
                LoggerManager.GetLogger().Debug("TryCloseStaleSession (): Check if Session can be closed {0}", s_closeAttemptTime.ToString("dd MMMM, yyyy H:mm:ss") );
                if (diff > WAIT_TIME_TO_ALLOW_DEAD_SESSION &&
                    schedulerSettings.CanCloseSession && !UpdateClientModel.Model.IsSessionWorking)
                {
                    LoggerManager.GetLogger().Debug("TryCloseStaleSession (): Attempting to Close the Session from Scheduler at {0}", DateTime.Now.ToString("dd MMMM, yyyy H:mm:ss") );
                    UpdateClientModel.Model.CloseSession(false, false);
                }
            }
        }

        /// <summary>
        /// The flag is set before attaching, so repeated calls return early; this class never
        /// detaches the handlers.
        /// </summary>
        private static void RegisterCallBack()
        {
            if (s_isSchedulerCallBackRegistered == true)
                return;

            s_isSchedulerCallBackRegistered = true;
            UpdateClientModel.Model.CheckUpdateComplete += new EventHandler<CheckCompleteArgs>(Scheduler_CheckUpdateComplete);
            UpdateClientModel.Model.PlanUpdatePackageBegin += new EventHandler<PlanBeginPackageArgs>(Scheduler_PlanUpdatePackage);
            UpdateClientModel.Model.PlanUpdateComplete += new EventHandler<PlanCompleteArgs>(Scheduler_PlanUpdateComplete);
            UpdateClientModel.Model.DownloadComplete += new EventHandler<DownloadCompleteArgs>(Scheduler_DownloadComplete);
        }

        // event handeler for Scheduler, 
        // OnCheckUpdateComplete we are going to call tasks.
        private static void Scheduler_CheckUpdateComplete(object sender, CheckCompleteArgs args)
        {
            // Checks started by the user are ignored, so the scheduler only advances its own
            // sessions.
            if (args.CallingAgent != CallingAgent.SCHEDULER)
                return;
            
            LoggerManager.GetLogger().Error(string.Format("Scheduler_CheckUpdateComplete call result in ServiceErrorCode={0}, ServiceConnectionErrorCode={1}", args.ServiceErrorCode, args.ServiceConnectionErrorCode));
            // Both the connection and the service must report OK; otherwise nothing is planned and
            // the session stays open.
            if (!(args.ServiceConnectionErrorCode == HttpStatusCode.OK && args.ServiceErrorCode == HttpStatusCode.OK))
            {
                LoggerManager.GetLogger().Error(string.Format("Scheduler_CheckUpdateComplete Scheduler is not planning"));
                return;
            }
            // Automatic mode goes on to Plan; any other option hands the session to the user by
            // switching the calling agent, after which the scheduler's later handlers ignore it.
            if (s_schedulerSettings.CheckUpdateOption == CheckUpdateOptions.AUTOMATIC)
            {
                UpdateClientModel.Model.Plan();
            }
            else
            {
                UpdateClientModel.Model.SetCallingAgent(CallingAgent.USER_ACTION);
            }
        }

        static private void Scheduler_PlanUpdatePackage(object sender, PlanBeginPackageArgs e)
        {
            // Runs for every plan whatever the calling agent, switching recommended products and
            // updates on or off per the settings; other categories keep their requested state.
            if (e.Category == UpdateCategory.RECOMMENDED_PRODUCT)
                e.RequestedState = s_schedulerSettings.IsRecommendedProductAllowed ? RequestedState.Present : RequestedState.None;
            else if (e.Category == UpdateCategory.RECOMMENDED_UPDATE)
                e.RequestedState = s_schedulerSettings.IsRecommendedUpdateAllowed ? RequestedState.Present : RequestedState.None;
        }

        static private void Scheduler_PlanUpdateComplete(object sender, PlanCompleteArgs args)
        {
            if (args.CallingAgent != CallingAgent.SCHEDULER)
                return;
            
            // Automatic mode continues to Download; otherwise control passes to the user as in the
            // check handler.
            if (s_schedulerSettings.CheckUpdateOption == CheckUpdateOptions.AUTOMATIC)
            {
                LoggerManager.GetLogger().Error(string.Format("Scheduler_PlanUpdateComplete Called"));
                UpdateClientModel.Model.Download();
            }
            else
            {
                UpdateClientModel.Model.SetCallingAgent(CallingAgent.USER_ACTION);
            }
        }

        static private void Scheduler_DownloadComplete(object sender, DownloadCompleteArgs args)
        {
            if (args.CallingAgent != CallingAgent.SCHEDULER)
                return;

            LoggerManager.GetLogger().Error(string.Format("Scheduler_DownloadComplete Called"));
            // Resetting the agent before closing ends the scheduler's check, plan and download
            // chain for this session.
            UpdateClientModel.Model.SetCallingAgent(CallingAgent.USER_ACTION);
            UpdateClientModel.Model.CloseSession(false, false);
        }

        static private void ExecuteSession()
        {
            // Never starts a second session over one that is already open.
            if (UpdateClientModel.Model.IsSessionStarted)
                return;

            UpdateClientModel.Model.StartSession(s_settings);
            UpdateClientModel.Model.CheckUpdates();
            // The completion handlers proceed only when their event carries SCHEDULER as the
            // calling agent.
            UpdateClientModel.Model.SetCallingAgent(CallingAgent.SCHEDULER);
        }

        /// <summary>
        /// Cancel the Scheduled JOB
        /// </summary>
        public static void Stop()
        {
            // Further calls do nothing until Run resets the flag.
            if (s_cancelled)
                return; 

            s_cancelled = true;

            // Closes with both flags true, unlike the false, false used by the scheduler's own
            // closes.
            if (UpdateClientModel.Model.IsSessionStarted)
                UpdateClientModel.Model.CloseSession(true, true);

            if (s_scheduledTask == null)
                return; 

            // Only the reference is dropped; the running task ends when its loop next tests
            // s_cancelled, after its current pass and sleep.
            s_scheduledTask = null;
        }
    }

}
