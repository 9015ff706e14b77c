using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Database;
using Bentley.UsageLogging.ApiContracts.Posting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
#pragma warning disable 1591

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Tracks usages across the live usage db, the usage db and CSV files, and uploads the
    /// uncommitted CSVs.
    /// </summary>
    public interface IUsageHandler
    {
        // ~~~/~~~ Methods to work with CSV files
        /// <summary>
        /// Move the usages from the UsageDB to where CSVs are kept
        /// </summary>
        /// <param name="baseUsages"> used for multiple usages. </param>
        void PostMultipleUsages(List<UsageInfo> baseUsages);

        /// <summary>
        /// This method checks for a cached, Offline Policy and populates the policy ID.
        /// </summary>
        /// <returns></returns>
        bool PopulateMissingPolicyInfo(UsageInfo usage, Policy policy = null);

        /// <summary>
        /// This method checks for an Online Policy and populates the CheckedOutHeartbeatDays, ClientPolicyId, and CheckedOutAdditionalHours.
        /// This is a first run for a usage, so all also populates the DaysUntilDisabled Value.
        /// </summary>
        /// <returns></returns>
        bool PopulateInitialPolicyInfo(UsageRecord usage, Policy policy = null);

        /// <summary>
        /// Delete usage records in live db that ended before given time. Does not delete orphans.
        /// </summary>
        /// <param name="startTime"> time to compare against </param>
        void DeleteExpiredLiveUsages(DateTime startTime);
        /// <summary>
        /// End a usage and start a new copy of it.
        /// </summary>
        /// <param name="originalUsage"> the original usage </param>
        /// <param name="newUsageEndTime"> the end time of the new usage. If null, the end time of original usage is used.</param>
        /// <param name="originalUsageStartTime"> The start time of the original usage. If null, the current time is used.</param>
        void CopyAndEndUsage(UsageInfo originalUsage, DateTime? newUsageEndTime = null, DateTime? originalUsageStartTime = null);

        /// <summary>
        /// Gets the mostRecentWakeTime and mostRecentSleepTime using leachUlaLogFromIgPC(), then calls TrimAndCopyUsage() on all passed in usages.
        /// </summary>
        /// <param name="usages"> the list of ungetg usages </param>
        /// <param name="mostRecentWakeTime"> most recent ungetg wake sessiong end time</param>
        /// <param name="mostRecentSleepTime"> most recent ungetg sleep session start time</param>
        void TrimSleepFromUsage(DateTime mostRecentWakeTime, DateTime mostRecentSleepTime, UsageInfo usage);
        /// <summary>
        /// Add given time to given usage's end time
        /// </summary>
        /// <param name="usage"> usage whose end time to update </param>
        /// <param name="timeToAdd">time to add</param>
        bool UpdateUsageEndTime(int productId, Guid usageId);
        /// <summary>
        /// Lengthens the end time of the usage usageId by timeToAdd; the overload above takes a
        /// product id instead.
        /// </summary>
        bool UpdateUsageEndTime(Guid usageId, TimeSpan timeToAdd);

        /// <summary>
        /// Change the type of the given usage
        /// </summary>
        /// <param name="productId"> ID of the usage to change </param>
        /// <param name="usageType">the type to change to</param>
        void ChangeUsageType(int productId, UsageType usageType);
        /// <summary>
        /// Changes the type of a single usage chosen by its id rather than by product id.
        /// </summary>
        void ChangeUsageType(Guid usageId, UsageType usageType);
        /// <summary>
        /// Takes the new type as a string rather than as a UsageType value.
        /// </summary>
        void ChangeUsageType(UsageInfo usage, string usageType);
        /// <summary>
        /// Stops the single usage identified by usageId.
        /// </summary>
        Task<bool> StopUsage(Guid usageId);            // stop the usage w/ the given usageId. 
        /// <summary>
        /// Stops every usage started by the process processId.
        /// </summary>
        Task<bool> StopUsageForProcess(int processId);       // stop all usages associated with that process.
        /// <summary>
        /// Stops the usage usageId on the ULAS side, separate from StopUsage.
        /// </summary>
        Task<bool> StopUlasUsage(Guid usageId);

        /// <summary>
        /// Delete's expired usages from liveUsageDb. Moves orphaned, live usages to UsageDB
        /// </summary>
        void TryMovingToLiveUsage();

        /// <summary>
        /// Save all ended usages for that session as a CSV
        /// </summary>
        void SaveEndedOfflineUsagesToCSV();
        /// <summary>
        /// Post smallest OIDC usages using MachineTrustData then post oldest SAML CSV usages using MachineTrustData
        /// </summary>
        /// <param name="forceUpdate"> if true, updates machine trust data. Used for scraper. </param>
        void UploadUncommitedCSVs(bool forceUpdate);

        /// <summary>
        /// Folder that holds the CSV files which UploadUncommitedCSVs still has to post.
        /// </summary>
        DirectoryInfo UncommittedDirectory { get;}

    }
}
#pragma warning restore 1591
