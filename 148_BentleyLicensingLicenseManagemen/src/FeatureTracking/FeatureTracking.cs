/*
 * Records that a feature was used. Each call builds a FeatureEvent stamped with the injected
 * version provider's current version, passes it to the feature tracking database, and logs the
 * outcome. InsertFeature is called with its default of not rethrowing, so a failed insert only
 * produces a warning and never reaches the caller.
 */
using System;
using System.Data.Common;
using Common.Logging;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Licensing.LicenseManagement.FeatureTracking
{
    public class FeatureTracking : IFeatureTracking
    {
        private static readonly ILog Logger = LogManager.GetLogger<FeatureTracking>();
        private readonly IFeatureTrackingDb _featureTrackingDb;
        private readonly IVersionProvider _versionProvider;

        public FeatureTracking(IFeatureTrackingDb featureTrackingDb, IVersionProvider versionProvider)
        {
            _featureTrackingDb = featureTrackingDb;
            _versionProvider = versionProvider;
        }


        /// <summary>
        /// Tags the event with the caller's product id rather than the license client's.
        /// </summary>
        public void MarkFeatureForProduct(Guid featureId, Guid imsId, int productId)
        {
            var feature = FeatureEvent.CreateForProduct(featureId, imsId, _versionProvider, productId);
            // A false result means the database layer caught and logged an exception, and nothing
            // was written.
            var result = _featureTrackingDb.InsertFeature(feature);
            if (result)
            {
                Logger.Debug($"MarkFeatureForProduct - insert succeeded for featureId: {featureId}");
            }
            else
            {
                Logger.Warn($"MarkFeatureForProduct - insert failed for featureId: {featureId}");
            }
        }

        /// <summary>
        /// Tags the event with the license client's own product id through CreateForLc.
        /// </summary>
        public void MarkFeature(Guid featureId, Guid imsId)
        {
            var feature = FeatureEvent.CreateForLc(featureId, imsId, _versionProvider);
            var result = _featureTrackingDb.InsertFeature(feature);
            if (result)
            {
                Logger.Debug($"MarkFeature - insert succeeded for featureId: {featureId}");
            }
            else
            {
                Logger.Warn($"MarkFeature - insert failed for featureId: {featureId}");
            }
        }
    }
}
