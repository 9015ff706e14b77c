using System.IO;
using Autofac;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.UsageLogging.ApiContracts.Location;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    public static class LogTrackingCommon
    {
        /// <summary>
        /// Uploads the usage log files not yet sent, now, and reports whether the given file went:
        /// a sent file is removed from the log folder.
        /// </summary>
        public static bool TryUploadUncommittedLog(IDbManager dbManager, UsageLogType logType, FileInfo file)
        {
            var usageHandler = LicenseManager.GetManager().ServiceContainer.Resolve<IUsageHandler>();
            usageHandler.UploadUncommitedCSVs(true);
            file.Refresh();
            return !file.Exists;
        }
    }
}
