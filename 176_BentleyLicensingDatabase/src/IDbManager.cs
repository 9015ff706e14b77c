using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using static Bentley.Licensing.Database.DbManager;
using Version = Bentley.Cloud.ThickClient.Version;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Database
{
    /// <summary>
    /// Operations on the local licensing store. Feature strings are lowercased by the model, and
    /// times passed in are expected in UTC.
    /// </summary>
    public interface IDbManager
    {
        string DatabaseFile { get; }
        
        string DatabaseFileOverride { get; set; }

        /// <summary>
        /// Get all Licensing Proxy Settings stored in the database
        /// </summary>
        /// <returns>All stored settings in the Licensing Proxies database as a dictionary of string pairs, key being the setting name and value its value</returns>
        IDictionary<string, string> GetAllSettings();

        /// <summary>
        /// Get value of a Licensing Proxy setting
        /// If the setting is not present, null is returned
        /// </summary>
        /// <param name="key">The name of the setting stored in the database you wish to uery</param>
        /// <param name="defaultValue">Returned if setting not found</param>
        /// <returns>string representation of the value, or defaultValue default if not present</returns>
        string QuerySetting(string key, string defaultValue);

        /// <summary>
        /// Save a Licensing Proxy setting in the database
        /// If the setting already exists, its value will be overwritten by the supplied one
        /// </summary>
        /// <param name="key">The name of the setting you wish to save in the database</param>
        /// <param name="value">String representation of the value of the setting you want to save</param>
        void SaveSetting(string key, string value);

        /// <summary>
        /// Delete a setting from the Licensing Client database
        /// No action if setting not found
        /// </summary>
        /// <param name="key">The setting name</param>
        void DeleteSetting(string key);

        /// <summary>
        /// The return value lists the keys of the settings that were deleted.
        /// </summary>
        List<string> DeleteBuddiSettings();

        /// <summary>
        /// Add usage file to database for tracking
        /// </summary>
        /// <param name="filename">The filename you wish to save in the database.</param>
        /// <param name="productId"></param>
        /// <param name="oldestUsage">UTC -- The timestamp of the oldest usage in the file.</param>
        /// <returns>The status of the operation.</returns>
        DbManagerStatus AddUsageFile(string filename, int productId, DateTime oldestUsage);

        /// <summary>
        /// Delete an existing usage file from the Licensing Proxies database
        /// No Action if the specified file is not found.
        /// </summary>
        /// <param name="filename">The filename you wish to delete</param>
        void DeleteUsageFile(string filename);

        /// <summary>
        /// Mark a file as missing
        /// </summary>
        /// <param name="filename">The filename you wish to mark as missing</param>
        void MarkUsageFileMissing(string filename);

        /// <summary>
        /// Clean all usage files for wrongly deleted files.
        /// If alerting is enabled, sends a microstation alert to the user about the missing files.
        /// </summary>
        void CleanUsageFiles();

        /// <summary>
        /// Get the oldest-usage timestamp of a usage file.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns>The oldest usage timestamp from the file database. (DateTime.MinValue if not filled in DB). Null when no usage file is present in the database.</returns>
        Tuple<DateTime, string> GetOldestUsageFile(int productId);

        /// <summary>
        /// Record the usage of a product in the usage table of the database
        /// Returns true if usage has been recorded successfully in DB otherwise false
        /// </summary>
        /// <param name="usageId">unique identification key of the usage</param>
        /// <param name="productId">The klicense id of the product</param>
        /// <param name="version">The name of the version of the product installed on the machine</param>
        /// <param name="featureString">The list of enabled features of the product during the usage</param>
        /// <param name="clientAttributes">The list of client specific custom attributes for the usage</param>
        /// <param name="startTime">UTC The recorded time of the beginning of the usage</param>
        /// <param name="endTime">UTC The recorded time of the end of the usage</param>
        /// <param name="userName">The name of the user who operated the product during the usage</param>
        /// <param name="userSID">The IMS user id of the user who operated the product during the usage</param>
        /// <param name="imsId">The unique identification key of the product user id used during the usage</param>
        /// <param name="machineName">The machine name of the computer operating the product</param>
        /// <param name="machineSID">The machine id of the computer operating the product</param>
        /// <param name="processId">The process id of the instance of the product that was operated</param>
        /// <param name="sessionId">The unique identification key of the session in which operation of the product occurred</param>
        /// <param name="logVersion">The current version of this implementation of the usage logging system</param>
        /// <param name="projectId">The unique identification key of the project in which the product was operated</param>
        /// <param name="productType">Determines if the product was operated from Windows[0] or any client device[1].</param>
        /// <param name="reportPathType">Determines which GP report path to use when reporting to ULAS. 
        /// 0: Default - computer path preferred. 
        /// 1: UserId path required. 
        /// 2: No gp report path supported on the client.</param>
        /// <param name="licenseStatus"></param>
        /// <param name="entitlementProjectId">the entitlement project id of the product entitlement this usage is based on</param>
        /// <param name="usageType">can indicate if the usage is for an evaluation entitlement</param>
        /// <param name="accessKeyName"></param>
        void RecordUsage(Guid usageId, int productId, string version, string featureString, IEnumerable<KeyValuePair<string, Tuple<string, string>>> clientAttributes, 
                        DateTime startTime, DateTime endTime, string userName, string userSID, Guid imsId, string machineName, string machineSID, 
                        int processId, Guid sessionId, int logVersion, Guid projectId, int productType, int reportPathType, int licenseStatus, 
                        string entitlementProjectId, string usageType, string accessKeyName = "");

        /// <summary>
        /// Copy the contents of record
        /// </summary>
        /// <param name="from">transfer the contents from this usage id</param>
        /// <param name="to">to this usage id</param>
        void CopyRecordToNewUsage(Guid from, Guid to);

        /// <summary>
        /// Set the times of a usage 
        /// </summary>
        /// <param name="usageId">The key of the usage to be modified</param>
        /// <param name="startTime">The new beginning of the usage (null do not update time)</param>
        /// <param name="endTime">The new end of the usage (null do not update time)</param>
        void SetUsageTimes(Guid usageId, DateTime? startTime, DateTime? endTime);

        /// <summary>
        /// Set the project id of a usage
        /// </summary>
        /// <param name="usageId">The key of the usage being modified.</param>
        /// <param name="projectId">The new project id</param>
        void SetProjectId(Guid usageId, Guid projectId);

        /// <summary>
        /// Retrieve a usage object
        /// </summary>
        /// <param name="usageId">The unique identification key of the usage object to retrieve in the database</param>
        /// <returns>an object containing all the attributes of the usage object retrieved or NULL if not found</returns>
        UsageInfo GetUsageInfo(Guid usageId);

        /// <summary>
        /// Each entry maps an attribute key to a pair of value and metadata, matching the
        /// ClientAttribute columns.
        /// </summary>
        IEnumerable<KeyValuePair<string, Tuple<string, string>>> GetClientAttributeValues(Guid usageId);

        /// <summary>
        /// Returns the product of a usage which is still recorded in the usage db.
        /// </summary>
        /// <param name="usageId">The unique identification key of the usage object to retrieve in the database</param>
        /// <returns>an object containing all the product attributes of the usage object retrieved or NULL if not found</returns>
        ProductInfo GetProductFromUsage(Guid usageId);

        /// <summary>
        /// Checks whether a user exists within the database by its id
        /// </summary>
        /// <param name="userSID">The unique identification key of the user in MD5 format</param>
        /// <returns>True if the user id is found in the database</returns>
        bool UserExists(string userSID);

        /// <summary>
        /// Get the User IMS Id linked with a specific user SID
        /// </summary>
        /// <param name="userSID">The machine user id string</param>
        /// <returns>the imsid linked to the userId, Guid.Empty if user not found</returns>
        Guid GetUserImsId(string userSID);

        /// <summary>
        /// Check if a product exists in DB
        /// </summary>
        /// <param name="productId">The product Id</param>
        /// <param name="featureString">The feature string</param>
        /// <param name="version">The product version</param>
        /// <param name="imsId">The imsid associated with the product</param>
        /// <returns>true is the product exists, false otherwise</returns>
        bool ProductExists(int productId, string featureString, string version, Guid imsId);

        /// <summary>
        /// A product with no recorded time reads as DateTime.MinValue, the model default, rather
        /// than null.
        /// </summary>
        DateTime LastUsageRecordingTime(int productId, string featureString, Guid imsId);

        DateTime GetLastUsageSentTime(int productId, string featureString, Guid imsId);

        void UpdateLastUsageSentTime(int productId, string featureString, Guid imsId);

        /// <summary>
        /// This overload stores the given time; the overload without one stores the current time.
        /// </summary>
        void UpdateLastUsageSentTime(int productId, string featureString, DateTime sentTime, Guid imsId);

        /// <summary>
        /// Retrieve all the usage that the licensing client knows of
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetAllUsages();

        /// <summary>
        /// Retrieve all ended usage that the licensing client knows of which ended before a certain time
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetAllEndedUsages(DateTime beforeTime);

        /// <summary>
        /// Retrieve all usage in database that are not closed (ended time in the future)
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetLiveActiveUsages();

        /// <summary>
        /// Retrieve all usage in database that are not closed (ended time in the future)
        /// </summary>
        /// <param name="upToDateTime"></param>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetLiveActiveUsages(DateTime upToDateTime);

        /// <summary>
        /// Retrieve the active usage that the licensing client knows of
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        UsageInfo GetLiveActiveUsage(int productID, string featureString, Guid imsId, string machineSid);

        /// <summary>
        /// Retrieve the last usage that the licensing client 
        /// </summary>
        /// <param name="upToDateTime">the highest datetime the end time may be at</param>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetActiveUsages(DateTime upToDateTime);

        /// <summary>
        /// Retrieve all usage in database that are not closed (ended time in the future)
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetActiveDeferredUsages();

        /// <summary>
        /// Retrieve all usage in database that are not closed (ended time in the future)
        /// </summary>
        /// <param name="endedAfter"></param>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetActiveDeferredUsages(DateTime endedAfter);

        /// <summary>
        /// Retrieve all usage in database that are not closed (ended time in the future) or unsent
        /// </summary>
        /// <returns></returns>
        List<UsageInfo> GetDeferredUsages();

        /// <summary>
        /// Retrieve all usages from database that are not closed (ended time in the future) or unsent
        /// </summary>
        /// <returns>a list of all usage objects retrieved or NULL if no usage found</returns>
        List<UsageInfo> GetDeferredUsages(DateTime endedAfter);

        /// <summary>
        /// Retrieve all the products that the licensing client knows of
        /// </summary>
        /// <returns>a list of all products retrieved or NULL if no products found</returns>
        List<ProductInfo> GetProducts();

        /// <summary>
        /// Delete a usage from the licensing client
        /// </summary>
        /// <param name="usageId">The unique identification key of the usage object to be deleted from the licensing client</param>
        /// <param name="productId"></param>
        void DeleteUsage(Guid usageId, int productId);

        /// <summary>
        /// Returns false when the matching usage is not found and nothing is updated.
        /// </summary>
        bool SetUsageReportPathType(Guid usageId, int productId, int reportPathType);

        bool SetUsageDeletionFlag(Guid usageId, int productId, bool markForDelete);

        int SetOfflinePeriodStartTime(int productId, string featureString, string version, Guid imsId);

        /// <summary>
        /// The int returned reports the outcome of the update; check it before assuming a row
        /// changed.
        /// </summary>
        int SetOfflinePeriodStartTime(int productId, string featureString, string version, DateTime offlinePeriodStartTime, Guid imsId);

        /// <summary>
        /// A product with no offline period started returns MinValue.
        /// </summary>
        DateTime GetOfflineGracePeriodStartTime(int productId, string featureString, string version, Guid imsId);

        bool SetProductStatus(int productId, string featureString, string version, int licenseStatus, Guid imsId);

        /// <summary>
        /// Reassigns stored products to the given ImsId, which affects every product row keyed by
        /// the old one.
        /// </summary>
        void UpdateProductImsIds(Guid imsId);

        /// <summary>
        /// Checks whether a machine exists within the database by its id
        /// </summary>
        /// <param name="machineSID">The unique identification key of the machine in MD5 format</param>
        /// <returns>True if the usage id is found in the database</returns>
        bool MachineExists(string machineSID);

        /// <summary>
        /// Checks whether a usage exists within the database by its id
        /// </summary>
        /// <param name="usageId">The unique identification key of the usage in MD5 format</param>
        /// <returns>True if the usage id is found in the database</returns>
        bool UsageExists(Guid usageId);
        /// <summary>
        /// A usage counts as active while its end time is still in the future.
        /// </summary>
        bool IsActiveUsage(Guid usageId);
        /// <summary>
        /// The all-zero Guid string is the default entitlement project id; returns null when no
        /// running usage matches.
        /// </summary>
        Guid? GetRunningUsageId(int productId, string version, string featureString, IEnumerable<KeyValuePair<string, Tuple<string, string>>> clientAttributes,
                                string userName, string userSID, Guid imsId, string machineName, string machineSID, int processId, Guid projectId,
                                int productType, string entitlementProjectId = "00000000-0000-0000-0000-000000000000", string accessKeyName = "");

        int GetUsageProductType(int productId, Guid usageId);

        string GetMachineNameFromSID(string machineSID);

        string GetUserNameFromSID(string userSID);

        string GetUserNameFromImsId(Guid imsId);

        Guid? GetUsageProjectId(Guid usageId);

        ProductInfo GetUsageProduct(Guid usageId);

        /// <summary>
        /// Sets the end time to the current time, closing the usage, and returns false if it is not
        /// found.
        /// </summary>
        bool EndUsageNow(Guid usageId);

        /// <summary>
        /// Extends the end time by the given span, so a positive value keeps a live usage open
        /// longer.
        /// </summary>
        bool SetUsageEndTime(int productId, Guid usageId, TimeSpan timeToAdd);

        bool SetUsageStartTime(int productId, Guid usageId, DateTime startTime);

        bool SetUsageEndTime(int productId, Guid usageId, DateTime endTime);

        bool SetUsageMachineSID(int productId, Guid usageId, string machineSID);

        bool SetUsageType(int productId, Guid usageId, string usageType);

        void UpdateImsId(string userSID, Guid imsId, string userName);

        /// <summary>
        /// The token is stored as XML on the User row for this SID, together with the ImsId and
        /// user name.
        /// </summary>
        void CacheSecurityToken(string userSID, string tokenAsXml, Guid imsId, string userName);

        string GetCachedSecurityToken();

        void ClearCachedSecurityToken();

        /// <summary>
        /// Each pair holds the policy file bytes and the certificate stored alongside them in
        /// TokenCertificate.
        /// </summary>
        Tuple<byte[], X509Certificate2> GetPolicyFile(Guid imsId, int productId, string featureString);

        Tuple<byte[], X509Certificate2> GetPolicyOfProduct(Guid imsId, int productId);

        /// <summary>
        /// The third item is the policy's LastUpdateTime, which may be null.
        /// </summary>
        List<Tuple<byte[], X509Certificate2, DateTime?>> GetEveryPolicyFile(Guid imsId);

        List<Tuple<byte[], X509Certificate2>> GetAllPolicyFiles(Guid imsId, string accessKeyName = "");

        List<Tuple<byte[], X509Certificate2>> GetAllNonProjectPolicyFiles(Guid imsId, string accessKeyName = "");
        
        List<Tuple<byte[], X509Certificate2>> GetAllNamedKeyPolicyFiles(Guid imsId);

        List<Tuple<byte[], X509Certificate2>> GetAllProjectPolicyFiles(Guid imsId, string accessKeyName = "");

        List<string> GetProjectsInUse(Guid imsId);

        List<string> GetNamedAccessKeysInUse(Guid imsId);

        X509Certificate2 GetPolicyTokenCertificate(Guid policyId);

        List<Tuple<byte[], X509Certificate2, DateTime?>> GetAllPolicyFiles();

        DateTime? GetPolicyFileUpdateTime(Guid policyId);

        /// <summary>
        /// Each productInfo entry pairs a product id with a feature string, giving one UserPolicies
        /// link per entry.
        /// </summary>
        void AddOrUpdatePolicyFile(Guid imsId, Guid policyId, Tuple<int, string>[] productInfo, DateTime utcExpirationDate, byte[] policyTokenFile, X509Certificate2 tokenCertificate, Guid? projectId = null, string accessKeyName = "");

        void DeleteAllPolicyFilesForUser(Guid imsId);

        void DeleteAllPolicyFiles();

        void DeletePoliciesById(IEnumerable<Guid> policyIds);

        void DeletePolicyFile(Guid policyId);

        void AddOrUpdateCheckout(Guid imsId, int productId, string featureString, string version, bool cappedPractitioner, Guid practitionerId, DateTime utcExpirationDate, byte[] checkoutFile, X509Certificate2 tokenCertificate);

        /// <summary>
        /// A null checkoutFile deletes every checkout of the product and feature; a non-null one
        /// deletes only that file.
        /// </summary>
        void DeleteCheckout(int productId, string featureString, byte[] checkoutFile = null);

        /// <summary>
        /// Removes every checkout whose expiration date falls before expiredBy.
        /// </summary>
        void DeleteAllCheckoutRecords(DateTime expiredBy);

        Tuple<byte[], X509Certificate2> GetLastCheckout();

        byte[][] GetAllCheckoutFiles();

        byte[][] GetAllCheckoutFilesForProduct(int productId, string featureString);

        List<CheckoutRecord> GetAllCheckoutRecords();

        List<string> GetCheckoutFeaturesForSpecificProduct(int productId, string version);

        string GetFeatureStringOfCheckout(int productId);

        List<ProductInfo> GetProductsRecentlyRun(TimeSpan timeBackFromNow);

        /// <summary>
        /// Returns -1, the Product default, when no status has been recorded.
        /// </summary>
        int GetLastLicenseStatus(int productId, string featureString, Version version, Guid imsId);

        ProductInfo GetLastVersionRun(int productId, string featureString, Guid imsId);

        bool AddProduct(int productId, string featureString, string version, Guid imsId);

        bool AddProduct(int productId, string featureString, Version version, Guid imsId);

        /// <summary>
        /// Returns false when the id cannot be added, for example because it is already present.
        /// </summary>
        bool AddServerProduct(int productID);

        bool RemoveServerProduct(int productID);

        int ServerProductCount();

        void SetAccessKey(string accessKey, DateTime dateAcquired, DateTime dateExpired, Guid imsId);

        void SetNamedAccessKey(string accessKeyName, string accessKey, DateTime dateAcquired, DateTime dateExpired, Guid imsId);

        void RemoveAccessKey();

        List<string> RemoveNamedAccessKeys();

        void RemoveNamedAccessKey(string accessKeyName);

        void UpdateAccessKeyExpireDate(DateTime newExpireDate);

        string GetAccessKey();

        bool NamedAccessKeyExists();

        string GetNamedAccessKey(string accessKeyName);

        DateTime GetAccessKeyDateAcquired();

        DateTime GetAccessKeyDateExpired();

        Guid? GetAccessKeyUser();

        Guid GetNamedAccessKeyUser(string accessKeyName);

        List<int> GetRecentlyCheckedIn();

        void AddToRecentlyCheckedIn(int productId);

        void RemoveFromRecentlyCheckedIn(int productId);

        List<int> GetRecentlyUsed();

        void ClearRecentlyUsedCheckouts();

        /// <summary>
        /// A hidden entitlement is identified by the tuple of user, product and feature.
        /// </summary>
        List<(Guid imsId, int productId, string featureString)> GetHiddenEntitlements();

        void AddToHiddenEntitlements(int productId, string featureString, Guid imsId);

        void RemoveFromHiddenEntitlements(int productId, string featureString, Guid imsId);

        void RemoveFromHiddenEntitlements(Guid imsId);

        void ClearHiddenEntitlements();

        (FlsResetMode mode, int value) GetFeatureLevelSelectorResetMode();

        void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value);

        void SetLockFeatureLevelSelectorResetMode(bool lockVal);

        void ClearFeatureLevelSelectorResetMode();

        string GetDefaultFeatureString(int productId);

        void SetFeatureLevelString(int productId, string featureString);

        void ClearDefaultFeatureString(int productId);

        bool GetFeatureLevelSelectorResetModeLockedStatus();

        (FlsResetMode mode, object data) GetDefaultFeatureStringResetSetting(int productId);

        void DeleteExpiredFlsResetModeDurationSettings();

        void DeleteAllDefaultFeatureStrings();

        DateTime? GetLastFeatureUpload();

        void SetFeatureUploadedNow();

        DateTime? GetLastOfflineUsageUpload();

        void SetOfflineUsageUploadedNow();

        /// <summary>
        /// With no table names given, the contents returned depend on the implementation.
        /// </summary>
        DataSet GetAllContents(params string[] tableNames);

        void SetAccessKeyImsId(string accessKey, string imsId);

        void SetAccessKeyUltimateId(string accessKey, long ultimateId);

        Guid GetAccessKeyImsId(string accessKey);

        /// <summary>
        /// Returns false and sets ultimateId to 0 when no id is stored for the key.
        /// </summary>
        bool TryGetAccessKeyUltimateId(string accessKey, out long ultimateId);

        void DeleteAllExpiredPolicies();

        DateTime GetLastSuccessfulCcUsagePost();

        /// <summary>
        /// A null time stores the current time.
        /// </summary>
        void SetLastSuccessfulCcUsagePost(DateTime? time = null);

        void AddAlertingHistory(Guid imsId, string machineName, int productId, string featureString,
            string version, string qualifier, string alertMode, string usageCount,
            string dialogSelection, string overageStatus,
            string licensingStatus, string notes);

        /// <summary>
        /// Removes only history older than a cutoff; DeleteAllAlertingHistory removes every row.
        /// </summary>
        void DeleteOldAlertingHistory();

        void DeleteAllAlertingHistory();

        bool IsProductRunning(int productId, string featureString);
        
        bool VerifyCFSSettings();

        void SetCFSCleanUpAttemptTimeNow();

        DateTime? GetLastCFSCleanUpAttempt();

        void DeleteUsage(Guid usageId);
        bool SetUsageReportPathType(Guid usageId, int reportPathType);
        bool SetUsageDeletionFlag(Guid usageId, bool markForDelete);
        bool SetUsageEndTime(Guid usageId, DateTime endTime);
        bool SetUsageEndTime(Guid usageId, TimeSpan timeToAdd);
        bool SetUsageStartTime(Guid usageId, DateTime startTime);
        bool SetUsageType(Guid usageId, string usageType);
        List<UsageInfo> GetActiveUsages();
        List<UsageInfo> GetLiveActiveUsages(int productId, string featureString);
        void DeleteExpiredLiveUsages();
        void UpdateLastUsageSentTime(IEnumerable<(int productId, string featureString, Guid imsId)> usages);
        Guid? GetRunningUsageId(int productId, string version, string featureString, string userSID, Guid imsId, string machineName, string machineSID,
                                Guid projectId, int productType, string entitlementProjectId, string accessKeyName);
        void ClearPolicyOfflineTime(int productId, string featureString, Version version, Guid imsId);
        bool HasOfflineGracePeriodStarted(int productId, string featureString, Version version, Guid imsId);
        void DeleteAllDefaultFeatureStringsForProducts(IEnumerable<int> productIds);
        bool AnonymizeUsage();
        void SetAnonymizeUsage(bool anonymize);
        Dictionary<string, string> GetAdditionalUlasInfo();
        void AddCloudToken(Model.CloudToken cloudToken);
        List<Model.CloudToken> GetCloudTokens();
        void DeleteCloudToken(int id);
    }
}
