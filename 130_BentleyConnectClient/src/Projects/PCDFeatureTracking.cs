/*
 * Static helper that reports project-list feature uses, each identified by a fixed Guid, to the
 * manager's feature tracking. MarkFeature logs and swallows any failure from the manager.
 * MarkFeatureOnce uses a thread-safe set of already-marked ids, so a feature is reported at most
 * once until ResetMarkFeatureOnce removes its id.
 */
using System;
using System.Collections.Concurrent;
using Common.Logging;

using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.Projects
{
    internal static class PCDFeatureTracking
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PCDFeatureTracking));

        public static readonly Guid RegisterProjectClicked = new Guid("1D54FFF7-5214-444E-8266-C598350ABB63");
        public static readonly Guid ReloadProjectsClicked = new Guid("E78C4C31-AE9B-4F49-AB1E-CF6FAA33C39A");
        public static readonly Guid ProjectListItemClicked = new Guid("08086269-BA60-44B2-B6B8-1CFA897E64D3");
        public static readonly Guid FilterByRecentClicked = new Guid("8F0795BB-24CC-463A-B93C-50BB6262F0B2");
        public static readonly Guid FilterByFavoritesClicked = new Guid("01E363FB-9459-4918-8901-BFC40DFE1ACF");
        public static readonly Guid FilterByAllClicked = new Guid("C70967B8-B79C-4920-AC81-3577769D1B64");
        public static readonly Guid FilterByMyProjectsClicked = new Guid("BD4642EC-73D6-4DCD-B7D2-8C8D0BD2808F");
        public static readonly Guid SearchProjectList = new Guid("CD59711F-56A9-47C3-B7C0-CE73C54B8A9F");

        /// <summary>
        /// This is always true, so the early return in MarkFeature is never taken.
        /// </summary>
        private static readonly bool s_trackFeatures = true;

        /// <summary>
        /// Only the keys are used; the bool value is a placeholder.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Marks the feature as used through the manager's feature tracking
        /// </summary>
        /// <param name="featureId">Feature for fingerprint to be determined and tracked</param>
        public static void MarkFeature(Guid featureId)
        {
            if (!s_trackFeatures)
                return;
            try
            {
                Manager.GetManager().MarkFeature(featureId);
            }
            catch (Exception ex)
            {
                // The failure is logged rather than rethrown, so a tracking failure does not break
                // the UI action that triggered it.
                s_logger.Error($"Exception marking feature '{featureId}'", ex);
            }
        }

        public static void MarkFeatureOnce(Guid feature)
        {
            // TryAdd succeeds only for the first caller per id, even across threads, and the id
            // stays recorded even if the marking itself fails.
            if (s_markedOnceAlready.TryAdd(feature, true))
            {
                MarkFeature(feature);
            }
        }
        public static void ResetMarkFeatureOnce(Guid feature)
        {
            s_markedOnceAlready.TryRemove(feature, out _);
        }
    }
}
