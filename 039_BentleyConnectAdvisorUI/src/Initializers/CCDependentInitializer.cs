/*
 * Runs the post-login start-up work on a separate background thread. Initialize starts a thread on
 * DoInitialization, and DoInitialization, under a static lock, checks that login succeeded. It
 * then records the user info and checks plugin content status. After that it queues independent
 * tasks: user suggestions, recommendations, SharePoint and Yammer caches when those channels are
 * enabled and available, and the learn base URL and session cookie. CacheBuilderThread exposes the
 * thread and reads null when login had not succeeded or the setup threw.
 */
using System;
using System.Threading;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.UI.DataProviders;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity.Globals;
using Common.Logging;
using Bentley.Connect.Advisor.UI.Cache;
using Bentley.Connect.Client.Framework;
namespace Bentley.Connect.Advisor.UI.Initializers
{
    internal class CCDependentInitializer
    {
        #region Private Fields

        /// <summary>
        /// This is null before Initialize. It goes back to null when DoInitialization finds no
        /// successful login or catches an exception; otherwise it keeps referring to the thread
        /// even after it finishes.
        /// </summary>
        static Thread s_backgroundThread = null;
        /// <summary>
        /// Serialises DoInitialization runs, since each call to Initialize starts a new thread.
        /// </summary>
        private static object m_initializationLock = new object();
        /// <summary>
        /// Filled once and only replaced when it is null or has no UserId.
        /// </summary>
        private static UserInfo UserDetails { get; set; }

        static ILog Logger = LogManager.GetLogger(typeof(CCDependentInitializer));
        #endregion

        public static Thread CacheBuilderThread
        {
            get { return s_backgroundThread; }
        }

        #region Public Methods

        public static void Initialize()
        {
            Logger.Info("StartupCachingCCDependent.StartCaching called");
            // No check is made for an existing thread; each call replaces s_backgroundThread and
            // starts another run.
            s_backgroundThread = new Thread(DoInitialization);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            // As a background thread, it does not keep the process alive at shutdown.
            s_backgroundThread.IsBackground = true;
            s_backgroundThread.Start();
        }
        #endregion


        #region Private methods

        private static void DoInitialization()
        {
            try
            {
                
                lock (m_initializationLock)
                {
                    if (Manager.GetManager().UserManager.LoginSuccessFul)
                    {
                        if (UserDetails == null || UserDetails.UserId == null)
                        {
                            UserDetails = Manager.GetManager().UserManager.UserInfo;
                        }
                        
                        try
                        {
                            // If this throws, IsSharepoint is cleared, which skips the SharePoint
                            // caching branch below.
                            PluginHostProviderCA.CheckForProprietaryContentStatus(CASessionInformation.SessionComData.ShowSharepointChannel, CASessionInformation.SessionComData.ShowYammerChannel);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Error getting the plugins", ex);
                            CASessionInformation.IsSharepoint = false;
                        }
                        // These tasks are fire-and-forget. The lock is released once they are
                        // queued, not when they finish, and exceptions inside them are not caught
                        // by the outer catch.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            UserBasedSuggestion.CacheUserBasedSuggestions();
                        });
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            StartupCachingRecommendation.StartCaching();
                        });
                        // Requires both plugin availability and the session setting. Inside the
                        // task, caching starts only with a valid cookie and a non-empty
                        // product-library mapping, and only if no SharePoint cache thread exists
                        // yet.
                        if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                if (Business.Plugin.PluginHostProviderCA.EnsureCookieValidation() && Business.Plugin.PluginHostProviderCA.ProductLibraryMappingData != null && Business.Plugin.PluginHostProviderCA.ProductLibraryMappingData.Count > 0)
                                {
                                    if (StartupSharePointCaching.CacheBuilderThread == null)
                                        StartupSharePointCaching.StartCaching(CASessionInformation.ProductId.ToString());
                                }
                            });
                        }

                        if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            // The token check runs on this thread. The group-product mapping is
                            // set before Yammer caching starts, and caching starts only when no
                            // Yammer cache thread exists.
                            if (PluginHostProviderCA.IsYammerAccessTokenPresent())
                            {
                                System.Threading.Tasks.Task.Run(() =>
                                {
                                    PluginHostProviderCA.SetYammerGroupProductMapping(CASessionInformation.ProductId.ToString());
                                    if (StartupYammerCaching.CacheBuilderThread == null)
                                    {
                                        StartupYammerCaching.StartCaching();
                                    }
                                });
                            }
                        }
                        // Resolves the learn course base URL for the session's region and fetches
                        // the learn session cookie, off this thread.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            Business.Common.Utilities.GetLearnCourseBaseUrlByRegionCode(CASessionInformation.Regioncode);
                            LearnDataProvider.Instance.GetReachSessionCookie();
                        });
                    }
                    else
                    {
                        // Without a successful login no work is queued, and clearing the field
                        // lets callers see that no run is in progress.
                        s_backgroundThread = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the synchronous part also clears the thread reference before
                // logging.
                s_backgroundThread = null;
                Logger.Error("CCDependentInializer DoInitialization", ex);
            }
        }
        #endregion
    }
}
