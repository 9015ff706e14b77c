using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Client.Framework;
using Bentley.Select.Shareable;
using Common.Logging;
using Bentley.Connect.Client.Framework.Model;
using System.Threading.Tasks;
using System.Threading;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client.Trials
{
    public class TrialsProvider : IProductTrials
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(TrialsProvider));
        public event EventHandler<TrialsUpdatedEventArgs> TrialsUpdated;

        private System.Threading.Timer m_expiredTrialCheckTimer = null;
        private TimeSpan m_checkInterval = TimeSpan.FromMinutes(1);

        public TrialsProvider()
        {
            Manager.TrialsChanged += Manager_TrialsChanged;
            //setup timer to check if trials expire
            SetupExpiredTrialCheck();
            s_logger.Debug("TrialsProvider created.");

        }

        //Add Delegate that handles updates to trials
        private void Manager_TrialsChanged(object sender, TrialsChangedEventArgs e)
        {
            // Every change from the manager is reported as an addition; no removal is signalled
            // here.
            if (TrialsUpdated != null)
                TrialsUpdated(this, new TrialsUpdatedEventArgs(e.TrialProductId, TrialsUpdatedEventArgs.TrialUpdateEventType.TrialAdded));
        }

        private List<ProductGettingStarted> GetOnboardingSeriesList(bool flushCache = false)
        {
            // Flushing forces the next read to call the server, ignoring the configured timeout
            // (default 1440 minutes, i.e. one day).
            if(flushCache) ApplicationCache.RemoveObjectFromCache("ProductOnboardingSeriesList");
            var cacheTimeout = DateTimeOffset.Now.AddMinutes(ApplicationSettings.GetIntSetting("OnboardingListCacheTimeOutInMinutes", 1440));
            var allProductGettingStartedSteps = ApplicationCache.GetObjectFromCache("ProductOnboardingSeriesList", cacheTimeout, () =>
            {
                s_logger.DebugFormat("Updating In-Memory cache of product onboarding series list");
                return GetProductOnboardingSeriesListFromServer();
            });
            // If the server call failed, the factory returned null and this Select throws on it.
            return allProductGettingStartedSteps.Select(p => p.Convert()).ToList();
        }

        private IEnumerable<Framework.Model.ProductGettingStarted> GetProductOnboardingSeriesListFromServer()
        {
            try
            {
                // Task.Run keeps the async call off the caller's synchronization context so the
                // blocking Wait does not deadlock a UI thread. Failures surface wrapped in an
                // AggregateException and are logged.
                Task<IEnumerable<Framework.Model.ProductGettingStarted>> task = Task.Run(async () => await Manager.GetManager().UserManager.GetProductOnboardingSeriesListAsync());
                task.Wait();
                return task.Result;
            }
            catch (Exception ex)
            {
                s_logger.Error("Error converting product onboarding series list", ex);
            }
            // Null on failure; callers must handle it.
            return null;

        }

        /// <summary>
        /// Steps are marked complete within series remaining in the series list
        /// Series that don't qualify for a user based on product/trial membership are removed.
        /// </summary>
        /// <returns></returns>
        public List<ProductGettingStarted> GetProductsGettingStarted()
        {
            List<Framework.Model.GettingStartedStep> startedSteps = Manager.GetManager().UserManager.LoadGettingStartedSteps();

            //Get Trial List
            List<ProductTrial> trials = GetTrials();

            // Will return from cache if cache is less than 24 hours old.
            List<ProductGettingStarted> startedList = GetOnboardingSeriesList();
            foreach (ProductGettingStarted product in startedList)
            {
                foreach (GettingStartedSeries series in product.Series)
                {
                    foreach (GettingStartedStep step in series.Steps)
                    {
                        if (!step.Finished)
                        {
                            //Pick up steps that were completed in prior sessions or elsewhere. (e.g. Product completion of a step).
                            step.Finished = startedSteps.Exists(s => s.ProductId == product.GprID && s.Series == series.Series && s.Step == step.Order);
                        }
                    }
                }
            }

            // Filtering happens after marking, so steps are marked on cached objects for all
            // products, but only products with a listed trial (active or recently expired) are
            // returned.
            List<ProductGettingStarted> onboardingList = startedList.Where(s => trials.Any(t => t.GprID == s.GprID)).ToList();

            return onboardingList;
        }

        public List<ProductTrial> GetTrials()
        {

            List<ProductTrial> trialProducts = new List<ProductTrial>();
            List<Framework.Model.TrialProduct> trials = Manager.GetManager().UserManager.GetTrialProducts();
            var expiredTrialThresholdDays = ApplicationSettings.GetIntSetting("ExpiredTrialInclusionThresholdDays", 45);
            foreach (Framework.Model.TrialProduct trial in trials)
            {
                var trialProduct = trial.Convert();
                // Only trials with no days remaining are tested against the threshold. With the
                // default 45, a trial that expired 46 full days ago is dropped and one that
                // expired 45 days ago is still listed.
                if (trialProduct.DaysRemaining == 0)
                {
                    bool longExpired = DateTime.Now.Subtract(trial.Expires).Days > expiredTrialThresholdDays;
                    //Exclude expired trials that have exceeded the configured threshold date.
                    if (longExpired)
                        continue;
                }
                trialProducts.Add(trialProduct);
            }
            return trialProducts;
        }

        public bool HasTrials()
        {
            //Error will occur when running in the WV2 container because The currently signed in user is not fully setup prior to launching the container.
            //To address, channel this through the browserview logic and note that the actual value is not cached in the trial provider due to its use of the 
            //Manager's IUserManager.GetTrialProducts() interface.
            var trials = Manager.GetManager().UserManager.GetTrialProducts();
            // Active means at least one whole day remains; a trial expiring in 23 hours is treated
            // as having no trial. A null trial list yields false.
            var activeTrials = trials?.Where(p => p.Expires.Subtract(DateTime.Now).Days > 0);
            s_logger.Debug($"HasTrials()::Trial data: {(activeTrials == null || activeTrials.Count() == 0 ? "None" : string.Join("|", activeTrials.Select(p => $"{p.ProductID.ToString()},{p.Expires.ToString()}")))}");
            return activeTrials != null && activeTrials.Count() > 0;
        }

        public void MarkGettingStartedStepComplete(int productId, int series, int order)
        {
            Manager.GetManager().UserManager.MarkGettingStartedStepComplete(productId, series, order);
        }

        private void SetupExpiredTrialCheck()
        {
            // Disposing any earlier timer keeps two checks from running at once if setup is
            // repeated.
            if (m_expiredTrialCheckTimer != null)
            {
                m_expiredTrialCheckTimer.Dispose();
                m_expiredTrialCheckTimer = null;
            }

            s_logger.Debug("Setting up expired trial check timer");
            TimerCallback callback = new TimerCallback(ExpiredTrialCheckTime);
            int checkIntervalMinutes = ApplicationSettings.GetIntSetting("ExpiredTrialCheckIntervalMinutes", 12 * 60);
            m_checkInterval = TimeSpan.FromMinutes(checkIntervalMinutes);
            s_logger.Debug($"Expired Trial Check will happen every {checkIntervalMinutes} minutes starting @ {DateTime.Now.Add(m_checkInterval).ToString("G")}");
            // One-shot timer: the infinite period (-1 ms) means it fires once after the interval;
            // the callback re-arms it, so checks never overlap. With the default 720 minutes, the
            // first check runs 12 hours after construction.
            m_expiredTrialCheckTimer = new System.Threading.Timer(callback, null, m_checkInterval, new TimeSpan(0, 0, 0, 0, -1));
        }

        /// <summary>
        /// Derived classes stop checks here; the event handler on Manager stays attached.
        /// </summary>
        protected void StopExpiredTrialCheck()
        {
            if (m_expiredTrialCheckTimer == null)
                return;
            m_expiredTrialCheckTimer.Dispose();
            m_expiredTrialCheckTimer = null;
        }

        private void ExpiredTrialCheckTime(object StateObject)
        {
            //Get all trials and filter by ones that are expired
            s_logger.Debug("Checking for expired trials");
            var trials = Manager.GetManager().UserManager.GetTrialProducts();
            // TimeSpan.Days truncates toward zero, so a trial with less than a full day left (e.g.
            // 23 hours) already counts as expired here and is not counted by HasTrials.
            var expiredTrials = trials?.Where(p => p.Expires.Subtract(DateTime.Now).Days <= 0);
            s_logger.Debug($"Expired Trials: {(expiredTrials == null || expiredTrials.Count() == 0 ? "None" : string.Join("|", expiredTrials.Select(p => $"{p.ProductID.ToString()},{p.Expires.ToString()}")))}");

            if (expiredTrials != null && expiredTrials.Any())
            {
                //If any exist, notify interested parties.
                s_logger.Debug("Notifying listeners of expired trials");
                if (TrialsUpdated != null)
                {
                    // Lazy query: the conversion runs each time a listener enumerates it, not
                    // here.
                    var expiredTrialProducts = expiredTrials.Select(pt => pt.Convert());
                    // -1 stands in for a product id because this event covers many products; they
                    // are passed in AdditionalData under "ExpiredTrialProducts".
                    var eventArgs = new TrialsUpdatedEventArgs(-1, TrialsUpdatedEventArgs.TrialUpdateEventType.ExpiredTrialFound);
                    //Get a list of expired trial products so some marketing notifications can be shared with the user.
                    eventArgs.AdditionalData.Add(new KeyValuePair<string, object>("ExpiredTrialProducts", expiredTrialProducts));
                    TrialsUpdated(this, eventArgs);
                }
            }

            s_logger.Debug("Next expired trial check: " + DateTime.Now.Add(m_checkInterval).ToString("G"));
            //Reset time to fire next expired trial check.
            m_expiredTrialCheckTimer.Change(m_checkInterval, TimeSpan.FromMilliseconds(-1));
        }

    }
}
