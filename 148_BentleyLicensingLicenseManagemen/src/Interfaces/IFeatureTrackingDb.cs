/*
 * Storage contract that FeatureTracking writes through. It inserts one event, optionally
 * rethrowing failures, and reads back every event in a given database file.
 */
using System.Collections.Generic;
using System.IO;
using Bentley.Licensing.LicenseManagement.Utils;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IFeatureTrackingDb
    {
        bool InsertFeature(FeatureTracking.FeatureEvent featureEvent, bool throwExceptions = false);
        IEnumerable<FeatureTracking.FeatureEvent> ReadAllUnprocessedEvents(FileInfo file);
    }
}
