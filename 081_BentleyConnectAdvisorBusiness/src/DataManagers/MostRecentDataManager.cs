/*
 * Gathers the most recent items from up to three channels (Communities, Learn and YouTube) into
 * one list with no repeated titles. Parallel.Invoke runs one action per channel, and each action
 * only runs if that channel is both enabled and shown for the session. An enabled channel records
 * a feature-tracking mark, then fetches its items through Retry.Run. Its items are merged into the
 * shared result list under a lock. Each action catches and logs its own errors, so a failing
 * channel leaves the others' items in the result.
 */
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using System;
using System.Collections.Generic;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    public static class MostRecentDataManager
    {
        #region " Variables "

        private static ILog Logger = LogManager.GetLogger(typeof(MostRecentDataManager));

        #endregion

        #region " Public Methods "

        /// <summary>
        /// This Method Will Get the all recent items(Youtube+Communities+Learn channels) from designated datasource
        /// </summary>
        /// <returns>
        /// Returns the list of items of type common item.
        /// </returns>
        public static List<CommonItem> GetMostRecentItems()
        {
            // Times the whole gather; the elapsed time is logged once all channels have finished
            // or failed.
            Stopwatch sw = Stopwatch.StartNew();
            // Shared by all three parallel actions; every read and write of it below happens
            // inside lock (commonListItems), because List<T> is not safe for concurrent Add.
            List<CommonItem> commonListItems = new List<CommonItem>();
            try
            {
                // Parallel.Invoke blocks until all three actions complete, so the list is fully
                // built when it is returned. The order of items depends on which channel finishes
                // first.
                Parallel.Invoke(
                () =>
                {
                    try
                    {
                        // Both the session-level enable flag and the per-session show flag must be
                        // true; if either is false this action adds nothing.
                        if (Entity.Globals.CASessionInformation.IsEnabledCommunities && Entity.Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            // When the session has no BuddiName, the feature mark records the
                            // literal text "Derived from ProductID" in its place.
                            if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.BuddiName))
                                FeatureTrackingAPIWrapper.MarkFeature(Constants.Buddiname, Entity.Globals.CASessionInformation.BuddiName.ToString(), FeatureTrackingAPIWrapper.GetCommunitiesItems);
                            else
                                FeatureTrackingAPIWrapper.MarkFeature(Constants.Buddiname, "Derived from ProductID", FeatureTrackingAPIWrapper.GetCommunitiesItems);
                            // The data provider call is passed through Retry.Run with the
                            // configured MaxRetries and FailureHandling.HandleFailure; the null
                            // check below covers a null result.
                            List<CommonItem> mostRecentCommunities = Retry.Run(() =>
                            {
                                return CommunitiesDataProvider.GetMostRecentCommunities("", "", "", null);
                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            if (mostRecentCommunities != null)
                            {
                                lock (commonListItems)
                                {
                                    foreach (var item in mostRecentCommunities)
                                    {
                                        // Titles are compared in lower case, so "Intro Video" and
                                        // "intro video" count as the same item and only the first
                                        // one to reach the list is kept. This check is made
                                        // against the growing list, so it also drops repeats
                                        // within one channel. An item with a null Title throws
                                        // here. That channel's catch then logs the error, and its
                                        // remaining items are not added.
                                        if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                            commonListItems.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Something went wrong while getting communities posts... ", ex);
                    }
                },
                () =>
                {
                    try
                    {
                        // The Learn mark sends ProductId, Generation and ReleaseLabel together as
                        // key/value pairs instead of a single name/value pair.
                        if (Entity.Globals.CASessionInformation.IsEnabledLearn && Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            List<KeyValuePair<string, string>> feature = new List<KeyValuePair<string, string>>();
                            feature.Add(new KeyValuePair<string, string>(Constants.ProductId, Entity.Globals.CASessionInformation.ProductId.ToString()));
                            feature.Add(new KeyValuePair<string, string>(Constants.Generation, Entity.Globals.CASessionInformation.Generation));
                            feature.Add(new KeyValuePair<string, string>(Constants.ReleaseLabel, Entity.Globals.CASessionInformation.ReleaseLabel));
                            FeatureTrackingAPIWrapper.MarkFeature(feature, FeatureTrackingAPIWrapper.GetLearnVideos);
                            List<CommonItem> mostRecentLearnChannel = Retry.Run(() =>
                            {
                                return LearnDataProvider.GetMostRecentLearn();
                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            if (mostRecentLearnChannel != null)
                            {
                                lock (commonListItems)
                                {
                                    foreach (var item in mostRecentLearnChannel)
                                    {
                                        if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                            commonListItems.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Something went wrong while getting Learn videos... ", ex);
                    }
                },
                () =>
                {
                    try
                    {
                        // The YouTube channel follows the same pattern as Communities: mark the
                        // feature (falling back to "Derived from ProductID" when the channel name
                        // is empty), fetch with retries, then merge by title.
                        if (Entity.Globals.CASessionInformation.IsEnabledYoutube && Entity.Globals.CASessionInformation.SessionComData.ShowYoutubeChannel)
                        {
                            if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.YoutubeChannelName))
                                FeatureTrackingAPIWrapper.MarkFeature(Constants.Youtube_Channel_Name, Entity.Globals.CASessionInformation.YoutubeChannelName.ToString(), FeatureTrackingAPIWrapper.GetYoutubeVideos);
                            else
                                FeatureTrackingAPIWrapper.MarkFeature(Constants.Youtube_Channel_Name, "Derived from ProductID", FeatureTrackingAPIWrapper.GetYoutubeVideos);
                            List<CommonItem> mostRecentYoutube = Retry.Run(() =>
                            {
                                return YouTubeDataProvider.GetMostRecentYoutube();
                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            if (mostRecentYoutube != null)
                            {
                                lock (commonListItems)
                                {
                                    foreach (var item in mostRecentYoutube)
                                    {
                                        if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                            commonListItems.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Something went wrong while getting Youtube items... ", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Only the message is logged here, and the method still returns whatever items
                // were collected before the failure.
                Logger.Error("Unable to get all recent items " + ex.Message);
            }

            Logger.Info("GetMostRecentItems took " + sw.ElapsedMilliseconds + " milliseconds.");
            // If every channel is disabled, failed or returned nothing, the result is an empty
            // list rather than null.
            return commonListItems;
        }
        #endregion
    }
}
