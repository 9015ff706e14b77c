/*
 * Runs a content search against the advisor cloud service for one content type and returns the
 * hits as CommonItem objects, newest first. SearchData picks the connector call by a
 * case-insensitive match on contentType. It runs that call on a started task inside Retry.Run,
 * with the configured MaxRetries and HandleFailure, and blocks on the task's result. Errors are
 * logged with the content type and rethrown; on success the list is sorted by Date and the elapsed
 * time is logged.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    public class CommonDataProvider
    {
        private static ILog Logger = LogManager.GetLogger(typeof(CommonDataProvider));

        /// <summary>
        /// Learn and YouTube searches are narrowed by installedProductIds, while the Communities
        /// search uses only criteria. Learn and Events also pass the current culture's two-letter
        /// language code, for example "en".
        /// </summary>
        public List<CommonItem> SearchData(string contentType, RequestTokenDelegate tokenDelegate, string criteria, List<int> installedProductIds, System.Threading.CancellationTokenSource cts = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            List<CommonItem> retVal = new List<CommonItem>();
            try
            {
                // Without a cancellation source the token is None, so the check inside the retry
                // body never fires.
                var token = cts != null ? cts.Token : System.Threading.CancellationToken.None;
                retVal = Retry.Run(() =>
                {
                    if (token.IsCancellationRequested)
                        token.ThrowIfCancellationRequested();
                    // The token can only stop the task before it starts, because the connector
                    // calls themselves take no token, so a search already running is not
                    // interrupted.
                    var task = new System.Threading.Tasks.Task<List<CommonItem>>(() =>
                    {
                        List<CommonItem> commonItems = new List<CommonItem>();
                        // A new connector built from the token delegate is created and disposed on
                        // every attempt.
                        using (Client.CloudLib.Cloud.AdvisorServiceConnector connector = new Client.CloudLib.Cloud.AdvisorServiceConnector(tokenDelegate))
                        {
                            // Base Search Results
                            if (contentType.ToLower() == ContentType.Learn.ToString().ToLower())
                            {
                                var results = connector.GetLearnSearchResults(criteria, CultureInfo.CurrentCulture.TwoLetterISOLanguageName, installedProductIds);

                                // Each result is cast to the matching item type and stored as a
                                // CommonItem, and every branch follows this same pattern.
                                foreach (var item in results.Result.Select(x => (LearnItem)x))
                                    commonItems.Add(item);
                            }
                            else if (contentType.ToLower() == ContentType.YouTube.ToString().ToLower())
                            {
                                var results = connector.GetYoutubeSearchResults(criteria, installedProductIds);

                                foreach (var item in results.Result.Select(x => (YouTubeItem)x))
                                    commonItems.Add(item);
                            }
                            else if (contentType.ToLower() == ContentType.RSS.ToString().ToLower())
                            {
                                var results = connector.GetCommunitiesSearchResults(criteria);

                                foreach (var item in results.Result.Select(x => (Advisor.Entity.RSSItem)x))
                                    commonItems.Add(item);
                            }
                            else if ((contentType.ToLower() == ContentType.Events.ToString().ToLower()) || (contentType == "LiveWebinars") || (contentType.ToLower() == "livewebinars"))
                            {
                                // Besides the Events enum name, the value "LiveWebinars" in any
                                // casing also reaches this branch.
                                var results = connector.GetEventsSearchResults(criteria, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

                                foreach (var item in results.Result.Select(x => (EventItem)x))
                                    commonItems.Add(item);
                            }
                            else
                            {
                                // An unrecognised content type is only logged, so the attempt
                                // returns an empty list rather than throwing.
                                Logger.Error("CommonDataProvider SearchData : Unknown Content Type");
                            }
                            return commonItems;
                        }
                    }, token);

                    task.Start();
                    // Result blocks the calling thread until the task ends, and a fault inside the
                    // task surfaces as an AggregateException wrapping the original error.
                    return task.Result;
                }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            catch (Exception ex)
            {
                // Only the outer message is logged, and the bare throw keeps the original stack
                // trace.
                Logger.Error("Unable to get SearchData feeds for " + contentType + " => " + ex.Message);
                throw;
            }
            // Sorting happens once, after the retries succeed, so items come back with the newest
            // Date first.
            retVal = retVal.OrderByDescending(x => x.Date).ToList();
            // The reported time covers every attempt, since the stopwatch starts before Retry.Run.
            Logger.Info("SearchData for " + contentType + " and criteria " + criteria + " took " + stopwatch.ElapsedMilliseconds + " milliseconds.");
            return retVal;
        }
    }
}
