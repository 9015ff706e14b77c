/*
 * Manages the server's access key: it asks the remote service (through _ulasClient) to generate,
 * validate and delete keys, and stores keys through _dbManager, either plain or under a name, with
 * their IMS user id, expiry and optional ultimate id. Validation runs through
 * ValidateAccessKeyAsync, which reads and writes a per-key "last successful validation" timestamp
 * kept as a database setting. A recent timestamp lets plain validity checks skip the remote call.
 * After a call that throws, a timestamp under seven days old still counts as valid. The Set
 * methods skip the recent-timestamp shortcut. GetAccessKey throws when no key is stored, so
 * callers that use it catch exceptions.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.UsageLogging.ApiContracts.AccessKey;
using ApiContracts.AccessKey;
using Common.Logging;
using Bentley.UsageLogging.Client;
using Bentley.UsageLogging.ApiContracts.Common;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    ///     Manager class for AccessKey Lifecycle Management - Validation, Storage, Remove, Set, etc
    /// </summary>
    public class AccessKeyProvider : IAccessKeyProvider
    {
        /// <summary>
        /// Logger gets detailed entries, including exception text. QuickLogger gets short one-line
        /// messages for the same events.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<AccessKeyProvider>();
        private static readonly ILog QuickLogger = LogManager.GetLogger("QuickLog");

        private readonly IDbManager _dbManager;
        private readonly IUlasClient _ulasClient;

        /// <summary>
        /// Looks up the IMS id of the stored key. If there is no key, or the lookup throws, it
        /// falls back to the stored access-key user, then to Guid.Empty.
        /// </summary>
        public Guid ServerUserId
        {
            get
            {
                try
                {
                    return _dbManager.GetAccessKeyImsId(GetAccessKey());
                }
                catch (Exception)
                {
                    return _dbManager.GetAccessKeyUser() ?? Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Fixed SID under which SetImsIdForAccessKey writes the server's own user record.
        /// ServerUserName gives that record a display name built from the machine name.
        /// </summary>
        private const string ServerUserSid = "0000000000000000000000000000";
        private string ServerUserName => "Server '" + HostInfo.GetMachineName() + "'";

        /// <summary>
        /// A null or empty key delegates to ServerUserId. Any other key is looked up directly, and
        /// a throwing lookup yields Guid.Empty instead of the fallback user.
        /// </summary>
        public Guid NamedServerUserId(string providedkey = "")
        {
            if (string.IsNullOrEmpty(providedkey))
            {
                return ServerUserId;
            }

            try
            {
                return _dbManager.GetAccessKeyImsId(providedkey);
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }

        public AccessKeyProvider(IDbManager dbManager, IUlasClient ulasClient)
        {
            _dbManager = dbManager;
            _ulasClient = ulasClient;
        }

        /// <summary>
        ///     Generates an access key corresponding with the provided details. We use the machine's name and  SID to generate
        ///     unique access key
        /// </summary>
        /// <param name="imsId"></param>
        /// <param name="accountId"></param>
        /// <param name="countryIso"></param>
        /// <param name="canQueryCrossUlt"></param>
        /// <returns></returns>
        public async Task<string> GenerateAccessKey(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt)
        {
            // The real machine name and SID go into the request so the generated key is tied to
            // this host.
            var machineName = HostInfo.GetRealMachineName();
            Logger.Trace("GenerateAccessKey - MachineName: " + machineName);

            // DateTime.MaxValue asks for a key that does not expire.
            var expiration = DateTime.MaxValue;

            var request = new AccessKeyRequest
            {
                CanQueryAcrossUlt = canQueryCrossUlt,
                CountryIso = countryIso,
                ExpirationZ = expiration,
                IsActive = true,
                ImsUserId = imsId.ToString(),
                MachineName = machineName,
                MachineSid = HostInfo.GetRealMachineSID(),
                UltimateId = accountId,
            };

            var response = await _ulasClient.GenerateAccessKey(request).ConfigureAwait(false);
            // Any non-success status becomes an exception carrying the service message, so only a
            // successful response reaches response.Result.
            if (response.Status != ApiResponseStatus.Success)
                throw new Exception("Access Key Generation Failed: " + response.Message);

            return response.Result.AccessKey;
        }

      
        /// <summary>
        /// Named keys are deleted locally first, then each returned key is deleted remotely. Keys
        /// stay gone locally even if their remote delete fails. The result is true if at least one
        /// remote delete succeeded: three keys with one remote success gives true. An empty list
        /// gives false with no remote calls.
        /// </summary>
        public async Task<bool> RemoveNamedAccessKeys()
        {
            bool oneRemoved = false;
            List<string> accessKeys = _dbManager.RemoveNamedAccessKeys();

            if (accessKeys.Count() > 0)
            {
                foreach (var ack in accessKeys)
                {
                    var removed = await RemoveKeyFromWebPortal(ack);
                    oneRemoved |= removed;
                }
                return oneRemoved;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes only on the remote side and leaves the local database untouched. With no stored
        /// key it returns false, since the remote delete needs the key value.
        /// </summary>
        public async Task<bool> RemoveAccessKey()
        {
            string accessKey;

            try
            {
                accessKey = GetAccessKey();
            }
            catch (Exception)
            {
                Logger.Error("No access key found on local DB, can't remove key from serverside without knowing which key");
                return false;
            }

            return await RemoveKeyFromWebPortal(accessKey);
        }

        /// <summary>
        /// Never throws: a non-success status or any exception is logged and reported as false.
        /// </summary>
        private async Task<bool> RemoveKeyFromWebPortal(string accessKey)
        {
            try
            {
                var serverSideKeyDeleteRequest = new AccessKeyLookupRequest
                {
                    AccessKey = accessKey,
                    MachineSid = HostInfo.GetMachineSID()
                };

                var response = await _ulasClient.DeleteAccessKey(serverSideKeyDeleteRequest).ConfigureAwait(false);
                if (response.Status == ApiResponseStatus.Success)
                {
                    Logger.Trace("Access key successfully removed from WebPortal");

                    return true;
                }

                Logger.Error("Access key not removed from web portal status : " + response?.Status + " Message : " + response?.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Access key not removed.");
            }

            return false;
        }

        /// <summary>
        /// Local only; the key is not deleted on the remote side.
        /// </summary>
        public void RemoveNamedAccessKey(String accessKeyName)
        {
            _dbManager.RemoveNamedAccessKey(accessKeyName);
        }


        /// <summary>
        /// validates the key, and sets it in the database after validation
        /// </summary>
        /// <param name="accessKey"></param>
        /// <returns></returns>
        public async Task<bool> SetAccessKey(string accessKey, long ultimateId = 0)
        {
            // Passing skipCache bypasses the recent-timestamp shortcut. The seven-day fallback
            // after a failed call still applies.
            Logger.Trace("SetAccessKey - Check if Access Key is Valid");

            var validationResult = await ValidateAccessKeyAsync(accessKey, ultimateId, true).ConfigureAwait(false);
            if (!validationResult.Valid)
            {
                Logger.Warn("Can't set. Key: " + MaskAccessKey(accessKey) + " not valid");
                return false;
            }

            // Expiration is the service's value, or MaxValue when none came back. If the user id
            // could not be parsed, ImsId is Guid.Empty here and is stored as such.
            _dbManager.SetAccessKey(accessKey, DateTime.UtcNow, validationResult.Expiration, validationResult.ImsId);
            // Points both the key's IMS id and the server user record at the validated id.
            SetImsIdForAccessKey(accessKey, validationResult.ImsId);
            // Zero means "no ultimate id", so nothing is stored. IsUltimateLevelAccessKey later
            // relies on whether a value was stored at all.
            if (ultimateId != 0)
            {
                _dbManager.SetAccessKeyUltimateId(accessKey, ultimateId);
            }
            Logger.Trace("AccessKey successfully set");

            return true;
        }

        /// <summary>
        /// validates the named key, and sets it in the database after validation
        /// </summary>
        /// <param name="accessKey"></param>
        /// <param name="accessKeyName"></param>
        /// <returns></returns>
        public async Task<bool> SetNamedAccessKey(string accessKey, string accessKeyName, long ultimateId = 0)
        {
            Logger.Trace("SetNamedAccessKey - Check if Access Key is Valid");

            // Same flow as SetAccessKey, except the key is stored under accessKeyName.
            var validationResult = await ValidateAccessKeyAsync(accessKey, ultimateId, true).ConfigureAwait(false);
            if (!validationResult.Valid)
            {
                Logger.Warn("Can't set. Key: " + MaskAccessKey(accessKey) + " not valid");
                return false;
            }
           
            // def need to persist the AK.
            _dbManager.SetNamedAccessKey(accessKeyName, accessKey, DateTime.UtcNow, validationResult.Expiration, validationResult.ImsId);
            // Keeps the server user record in step with the named key's IMS id, as SetAccessKey
            // does.
            SetImsIdForAccessKey(accessKey, validationResult.ImsId);
            if (ultimateId != 0)
            {
                _dbManager.SetAccessKeyUltimateId(accessKey, ultimateId);
            }
            Logger.Trace("AccessKey successfully set");

            return true;
        }

        /// <summary>
        /// Uses the validation cache, so a key validated within the cache window returns true with
        /// no remote call.
        /// </summary>
        public async Task<bool> IsAccessKeyValidAsync(string accessKey, long ultimateId = 0)
        {
            var validationResult = await ValidateAccessKeyAsync(accessKey, ultimateId);
            return validationResult.Valid;
        }

        public bool TryGetAccessKeyUltimateId(string accessKey, out long ultimateId)
        {
            return _dbManager.TryGetAccessKeyUltimateId(accessKey, out ultimateId);
        }

        //Temporary method that uses ultimateId to check if the key is an ultimate-level access key
        public bool IsUltimateLevelAccessKey(string accessKey)
        {
            long ultimateId;
            return TryGetAccessKeyUltimateId(accessKey, out ultimateId);
        }

        /// <summary>
        /// Valid starts false, so any path that never sets it reports invalid. The cached path
        /// leaves Expiration at its default, and only Valid is read on that path.
        /// </summary>
        private class AccessKeyValidationResult
        {
            public bool Valid { get; set; } = false;
            public Guid ImsId { get; set; }
            public DateTime Expiration { get; set; }
        }

        /// <summary>
        /// Writes the id against the key, then updates the fixed server-user record to the same id
        /// and the machine-based name.
        /// </summary>
        private void SetImsIdForAccessKey(string accessKey, Guid imsId)
        {
            _dbManager.SetAccessKeyImsId(accessKey, imsId.ToString());
            _dbManager.UpdateImsId(ServerUserSid, imsId, ServerUserName);
        }

        /// <summary>
        /// "ABCDEFGH" becomes "****EFGH". A key of four characters or fewer, or an empty key,
        /// becomes just "****", so short keys are not shown.
        /// </summary>
        private static string MaskAccessKey(string accessKey)
        {
            if (string.IsNullOrEmpty(accessKey) || accessKey.Length <= 4)
            {
                return "****";
            }

            return "****" + accessKey.Substring(accessKey.Length - 4);
        }

        private async Task<AccessKeyValidationResult> ValidateAccessKeyAsync(string accessKey, long ultimateId = 0, bool skipCache = false)
        {
            //if it's our stored & previously-verified key, we can treat it as valid for quite a while
            if (IsValidationCached(accessKey) && !skipCache)
            {
                Logger.Info("ValidateAccessKeyAsync - Validation cached. Returning valid.");
                // The IMS id comes from the database, not the service. Expiration is left at its
                // default.
                return new AccessKeyValidationResult { Valid = true, ImsId = _dbManager.GetAccessKeyImsId(accessKey) };
            }

            // The default result is invalid, with an empty id and no expiry. Every failing branch
            // below returns it unchanged.
            var result = new AccessKeyValidationResult { ImsId = Guid.Empty, Valid = false, Expiration = DateTime.MaxValue };
            var maskedKey = MaskAccessKey(accessKey);

            try
            {
                if (ultimateId != 0)
                {
                    Logger.Info(string.Format("ValidateAccessKeyAsync - Using ultimateId: {0} for machineSID", ultimateId));
                }
                // A nonzero ultimate id is sent in the MachineSid field as its decimal string
                // (1001 becomes "1001"). Otherwise the real machine SID is sent.
                var machineSid = ultimateId == 0 ? HostInfo.GetRealMachineSID() : ultimateId.ToString();
                var request = new AccessKeyInfoRequest
                {
                    AccessKey = accessKey,
                    MachineSid = machineSid
                };

                var response = await _ulasClient.GetInfoFromAccessKey(request);
                // A non-success status returns invalid at once. Unlike a thrown exception, it gets
                // no seven-day grace.
                if (response.Status != ApiResponseStatus.Success)
                {
                    Logger.Warn($"ValidateAccessKeyAsync - response status non-success: {response.Status}, result status : {response.Result?.Status}. Returning false");
                    return result;
                }

                switch (response.Result.Status)
                {
                    case AccessKeyStatus.Valid:
                        Logger.Info("ValidateAccessKeyAsync - result was valid, now parsing the imsId");
                        result.Valid = true;
                        // The timestamp is renewed before the user id is parsed, so a Valid status
                        // refreshes the cache even when the id cannot be parsed.
                        SetLastSuccessfulValidation(accessKey);

                        if (Guid.TryParse(response.Result.UserId, out var newImsId))
                        {
                            SetImsIdForAccessKey(accessKey, newImsId);
                            Logger.Info($"ValidateAccessKeyAsync - returning imsId = {newImsId}");
                            result.ImsId = newImsId;
                        }
                        else
                        {
                            Logger.Info("ValidateAccessKeyAsync - result was valid, but failed to parse imsId");
                        }

                        // A missing expiry becomes MaxValue, which is treated as no expiry.
                        result.Expiration = response?.Result?.ExpirationZ ?? DateTime.MaxValue;
                        return result;

                    // Disabled, not found, expired and other statuses return invalid but do not
                    // clear the stored timestamp. IsValidationCached can therefore still report
                    // the key as cached until that timestamp ages out.
                    case AccessKeyStatus.Disabled:
                        Logger.Warn("ValidateAccessKeyAsync - access key " + maskedKey + " disabled");
                        QuickLogger.Warn("Access key " + maskedKey + " disabled");
                        return result;

                    case AccessKeyStatus.NotFound:
                        Logger.Warn("ValidateAccessKeyAsync - access key " + maskedKey + " not found");
                        QuickLogger.Warn("Access key " + maskedKey + " not found");
                        return result;

                    case AccessKeyStatus.Expired:
                        Logger.Warn("ValidateAccessKeyAsync - access key " + maskedKey + " expired");
                        QuickLogger.Warn("Access key " + maskedKey + " expired");
                        return result;

                    case AccessKeyStatus.NotInUltimate:
                        Logger.Warn("ValidateAccessKeyAsync - access key " + maskedKey + " not in ultimate");
                        QuickLogger.Warn("Access key " + maskedKey + " invalid");
                        return result;

                    default:
                        Logger.Warn($"ValidateAccessKeyAsync - for access key {maskedKey}, got another error: {response.Result.Status}, {response.Message}");
                        QuickLogger.Warn("Access key " + maskedKey + " invalid: " + response.Message);
                        return result;
                }
            }
            catch (Exception ex)
            {
                // Grace period after an exception, for example when the service is unreachable.
                // Last success three days ago gives valid with the stored IMS id. A key never
                // validated reads as DateTime.MinValue, the gap is far over seven days, and the
                // result is invalid.
                if (DateTime.UtcNow - GetLastSuccessfulValidation(accessKey) < TimeSpan.FromDays(7))
                {
                    result.Valid = true;
                    result.ImsId = _dbManager.GetAccessKeyImsId(accessKey);
                    Logger.Info("ValidateAccessKeyAsync - Unable to validate access key " + maskedKey + ", treating as valid since it was validated less than a day ago. " + ex.PrintAllExceptions());
                    QuickLogger.Info("Unable to validate access key " + maskedKey + ", treating as valid since it was validated less than a day ago.");
                    return result;
                }

                Logger.Warn("ValidateAccessKeyAsync - Exception thrown, assuming AccessKey invalid: " + ex.PrintAllExceptions());
                QuickLogger.Warn("Cannot validate access key " + maskedKey + ", treating as invalid");
                return result;
            }
        }

        /// <summary>
        /// The window comes from the AccessKey.ValidationCacheMinutes app setting, defaulting to
        /// 1440 minutes and capped at 1440. A setting of "60" gives 60 minutes and "5000" gives
        /// 1440. Unparsable text leaves 0 (TryParse's failure value), so nothing counts as cached;
        /// a negative number does the same.
        /// </summary>
        public bool IsValidationCached(string accessKey)
        {
            var lastValidationTime = GetLastSuccessfulValidation(accessKey);
            Logger.Debug($"IsValidationCached - last validation: {lastValidationTime:O}");

            var validationCacheInMinutes = ConfigurationManager.AppSettings["AccessKey.ValidationCacheMinutes"];
            var validationCacheMinutes = 1440; // default 1 day - in case debug mode
            if (!string.IsNullOrEmpty(validationCacheInMinutes))
            {
                int.TryParse(validationCacheInMinutes, out validationCacheMinutes);
                validationCacheMinutes = Math.Min(1440, validationCacheMinutes); // maximum 1-Day - to not to miss Product edition change/expiry dates
            }

            return (DateTime.UtcNow - lastValidationTime) < TimeSpan.FromMinutes(validationCacheMinutes);
        }

        /// <summary>
        /// Reads the setting written by SetLastSuccessfulValidation in round-trip "O" format. A
        /// missing or unparsable value returns DateTime.MinValue, which fails both the cache check
        /// and the seven-day fallback.
        /// </summary>
        public DateTime GetLastSuccessfulValidation(string accessKey)
        {
            var cacheKey = GetLastSuccessfulValidationCacheKey(accessKey);

            var lastValidationDateTimeString = _dbManager.QuerySetting(cacheKey, string.Empty);
            if (!DateTime.TryParseExact(lastValidationDateTimeString, "O", CultureInfo.InvariantCulture,
                    DateTimeStyles.RoundtripKind, out DateTime lastValidationDateTime))
            {
                return DateTime.MinValue;
            }

            return lastValidationDateTime.ToUniversalTime();
        }

        public void SetLastSuccessfulValidation(string accessKey)
        {
            // Written as UTC in round-trip format so the exact-format parse in
            // GetLastSuccessfulValidation reads it back.
            var cacheValue = DateTime.UtcNow.ToString("O");

            Logger.Info("SetLastSuccessfulValidation - Setting last successful validation to now: " + cacheValue);
            var cacheKey = GetLastSuccessfulValidationCacheKey(accessKey);
            _dbManager.SaveSetting(cacheKey, cacheValue);
        }

        private string GetLastSuccessfulValidationCacheKey(string accessKey)
        {
            // The raw key is part of the setting name, so each key has its own timestamp entry.
            return "LastValidation_" + accessKey;
        }

        /// <summary>
        ///     Returns true if we have a stored Access Key
        /// </summary>
        /// <returns></returns>
        public bool HasAccessKeySet()
        {
            // A named key alone is enough. Otherwise the plain key must be non-blank.
            var namedAccessKey = _dbManager.NamedAccessKeyExists();
            if (namedAccessKey) return true;

            var accessKey = _dbManager.GetAccessKey();
            return !string.IsNullOrWhiteSpace(accessKey);
        }

        /// <summary>
        ///     Return access key, or empty string if no key
        /// </summary>
        /// <param name="throwWhenEmpty"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string GetAccessKey(bool throwWhenEmpty = true)
        {
            // Whitespace-only counts as empty. With throwWhenEmpty false, the stored value (even
            // whitespace) or an empty string for null is returned.
            var accessKey = _dbManager.GetAccessKey();
            if (string.IsNullOrWhiteSpace(accessKey) && throwWhenEmpty)
            {
                throw new Exception("Invalid Access Key - server not registered!");
            }

            return accessKey ?? string.Empty;
        }


        public string GetNamedAccessKey(String accessKeyName, bool throwWhenEmpty = false)
        {
            // Unlike GetAccessKey, this does not throw by default.
            var accessKey = _dbManager.GetNamedAccessKey(accessKeyName);
            if (string.IsNullOrWhiteSpace(accessKey) && throwWhenEmpty)
            {
                throw new Exception("Invalid Named Access Key - server not registered!");
            }

            return accessKey ?? string.Empty;
        }

        public Guid GetNamedAccessKeyIMS(String accessKeyName, bool throwWhenEmpty = false)
        {
            // Guid.Empty means no user is recorded. It throws only if the caller asks for that.
            var imsId = _dbManager.GetNamedAccessKeyUser(accessKeyName);
            if (imsId == Guid.Empty && throwWhenEmpty)
            {
                throw new Exception("Invalid Named Access Key - server not registered!");
            }

            return imsId;
        }

        /// <summary>
        ///     this method checks the stored access key and returns whether it's valid.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasValidAccessKeyAsync()
        {
            // Any exception, including the throw from GetAccessKey when no key is stored, results
            // in false.
            try
            {
                var accessKey = GetAccessKey();
                // The bool result is ignored; whatever value comes out is passed on as the
                // ultimate id.
                TryGetAccessKeyUltimateId(accessKey, out long ultimateId);
                var result = await IsAccessKeyValidAsync(accessKey, ultimateId).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("HasValidAccessKeyAsync - Exception when checking if AccessKey valid: " + ex.PrintAllExceptions());
                return false;
            }
        }

        public bool HasValidAccessKey()
        {
            // Runs the async check on the thread pool and blocks on Result, so the caller waits
            // for any remote validation call to finish.
            var task = Task.Run(HasValidAccessKeyAsync);
            return task.Result;
        }
    }
}
