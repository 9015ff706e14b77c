/*
 * Decides whether a cloud token held on this machine grants a product and feature string. This
 * bypass only runs when machine configuration enables it. Token files (*.txt) in a folder under
 * local application data, or in an overridden path, are sent through the gateway client. The
 * returned token is validated against the policy signing certificate, stored protected in the
 * database, and the file is deleted. The database is then reloaded into an in-memory cache of
 * decoded CloudToken objects; ValidCloudToken scans the cache first and refreshes it only on a
 * miss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
    public class CloudTokenHandler : ICloudTokenHandler
    {
        private static readonly ILog Logger = LogManager.GetLogger<CloudTokenHandler>();
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IDbManager _dbManager;
        private readonly IGatewayClient _gatewayClient;
        private readonly Interfaces.IPolicyProvider _policyProvider;
        private readonly IBuddiProvider _buddiProvider;

        /// <summary>
        /// Static, so all instances share it; it serializes the cache scan and refresh inside
        /// ValidCloudToken.
        /// </summary>
        private static readonly object checkLock = new object();
        /// <summary>
        /// Decoded, unexpired tokens. CheckDatabaseForToken rebuilds this list wholesale from the
        /// database, so entries added through UnitTestAddTokenToCache are lost at the next refresh.
        /// </summary>
        private List<CloudToken> cachedTokens = new List<CloudToken>();
        /// <summary>
        /// Default import folder. ValidCloudToken replaces it with the configured override, and the
        /// replacement stays for later calls on this instance.
        /// </summary>
        private string tokenLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Bentley\LicenseService\CloudTokens");
        private List<Guid> fakeUsageIds = new List<Guid>();

        public CloudTokenHandler(IMachineConfigResolver machineConfigResolver, IDbManager dbManager, IGatewayClient gatewayClient, Interfaces.IPolicyProvider policyProvider, IBuddiProvider buddiProvider)
        {
            _machineConfigResolver = machineConfigResolver;
            _dbManager = dbManager;
            _gatewayClient = gatewayClient;
            _policyProvider = policyProvider;
            _buddiProvider = buddiProvider;
        }

        /// <summary>
        /// Returns true when a cached or newly imported token lists this productId with this
        /// featureString, compared case-insensitively. Example: a token holding key {1000, "ABC"}
        /// matches a call with (1000, "abc"). Returns false at once when the bypass is disabled.
        /// </summary>
        public bool ValidCloudToken(int productId, string featureString = "")
        {
            if(featureString == null)
            {
                // A null feature string is treated as empty, so it matches keys whose feature
                // string is empty and the ToLower comparison below can run.
                featureString = string.Empty;
            }

            /* Cloud token bypass not enabled so skip further processing */
            if (!_machineConfigResolver.CloudTokenBypassEnabled)
            {
                return false;
            }

            /* Check for token path override */
            if (!_machineConfigResolver.CloudTokenPathOverride.IsNullOrWhiteSpace())
            {
                // Set before any folder read so that CheckForNewToken scans the override path.
                tokenLocation = _machineConfigResolver.CloudTokenPathOverride;
            }

            // Remove expired tokens
            cachedTokens.RemoveAll((CloudToken token) =>
            {
                // Pruning by expiry first means a token that lapsed after it was cached cannot
                // grant access from the fast path.
                return token.ExpiresOn < DateTime.UtcNow;
            });

            lock (checkLock)
            {
                // Check the tokens we have saved
                foreach (CloudToken cloudToken in cachedTokens)
                {
                    if (cloudToken.ProductKeys.Any((ProductKey prodKey) => {
                            return prodKey.ProductId == productId && prodKey.FeatureString.ToLower() == featureString.ToLower();
                        }))
                    {
                        return true;
                    }
                }

                // We didn't find the entitlement on our saved tokens so check the folder / database for any new tokens

                RetrieveSaveAndCacheTokens();

                // After the refresh the cache holds only what the database re-validated, so the
                // same scan runs again against the new contents.
                foreach (CloudToken cloudToken in cachedTokens)
                {
                    if (cloudToken.ProductKeys.Any((ProductKey prodKey) => {
                            return prodKey.ProductId == productId && prodKey.FeatureString.ToLower() == featureString.ToLower();
                        }))
                    {
                        return true;
                    }
                }

                // No token with the matching product ID and feature string associated
                return false;
            }
        }

        /// <summary>
        /// Returns a new random GUID and remembers it, so RemoveFakeUsageId can later report
        /// whether the GUID came from here.
        /// </summary>
        public Guid GenerateFakeUsageId()
        {
            Guid result = Guid.NewGuid();
            fakeUsageIds.Add(result);
            return result;
        }

        public bool RemoveFakeUsageId(Guid usageId)
        {
            return fakeUsageIds.Remove(usageId);
        }

        /* Combined the two main calls to avoid issues with aggressively threaded tests */
        private void RetrieveSaveAndCacheTokens()
        {
            // The folder import finishes before the database reload, so newly saved tokens are
            // already in the database when the cache is rebuilt. Both calls are blocked on
            // synchronously because ValidCloudToken is not async and runs them under the lock.
            CheckForNewToken().Wait();
            CheckDatabaseForToken().Wait();
        }

        /* Queries the cloud token folder for new cloud tokens, saves them to the database */
        private async Task<bool> CheckForNewToken()
        {
            bool tokenSaved = false;

            if (!Directory.Exists(tokenLocation))
            {
                return false;
            }

            List<string> tokenFiles = Directory.GetFiles(tokenLocation, "*.txt").ToList();
            if(tokenFiles.Count == 0)
            {
                return false;
            }

            // The certificate is fetched once per pass and reused for every file. A null
            // certificate ends the pass and leaves the files in place.
            X509Certificate2 signingCertificate = await PolicyTokenHelper.GetPolicyTokenSigningCertificate();
            if (signingCertificate == null)
            {
                Logger.Error("CheckForNewToken - signing certificate came back as null");
                return false;
            }

            foreach (string file in tokenFiles)
            {
                try
                {
                    Logger.Trace($"CheckForNewToken - File {file} found in Cloud Token folder");
                    StreamReader fileSR = new StreamReader(file);
                    string fileContents = await fileSR.ReadToEndAsync();
                    fileSR.Close();

                    // The raw file content goes to the gateway, which returns the token string
                    // that is then validated and stored.
                    string encryptedToken = await _gatewayClient.RetrieveToken(fileContents);

                    // Passing false keeps lifetime checks on. A null result means validation or
                    // decoding failed, and no row is written.
                    CloudToken cloudToken = await ValidateCloudToken(encryptedToken, signingCertificate, false);
                    if (cloudToken != null)
                    {
                        // The token and the file contents are stored protected, together with the
                        // certificate, so later reloads validate against that same certificate.
                        // ProductIDs is a readable summary: keys {1000, "A"} and {1001, ""} give
                        // "{ 1000, A },{ 1001,  }".
                        var cloudTokenDb = new Database.Model.CloudToken
                        {
                            Token = Security.DataProtectString(encryptedToken),
                            Certificate = signingCertificate.RawData,
                            Hash = Security.DataProtectString(fileContents),
                            Expiration = cloudToken.ExpiresOn,
                            ProductIDs = string.Join(",", from prod in cloudToken.ProductKeys select "{ " + prod.ProductId + ", " + prod.FeatureString + " }"),
                        };

                        _dbManager.AddCloudToken(cloudTokenDb);
                        tokenSaved = true;
                    }

                    // The file is deleted whether or not its token validated. It stays only when
                    // an exception is thrown above, and the next pass then tries it again.
                    File.Delete(file);
                    Logger.Trace($"CheckForNewToken - File {file} imported and deleted");
                }
                catch (Exception ex)
                {
                    // A bad file is logged and skipped, so the remaining files are still
                    // processed.
                    Logger.Error($"Exception when trying to get cloud token from computer. Exception: {ex}");
                }
            }

            return tokenSaved;
        }

        /* Queries the database for any cloud tokens, adds them to our cache */
        private async Task CheckDatabaseForToken()
        {
            try
            {
                List<Database.Model.CloudToken> savedTokens = _dbManager.GetCloudTokens();

                /* Start with an empty cache, we're re-evaluating all the tokens from the database */
                cachedTokens.Clear();
                // The cache was already emptied, so an empty table means no token grants anything
                // until a new file is imported.
                if (savedTokens.Count == 0)
                {
                    return;
                }

                Logger.Trace($"CheckDatabaseForToken - {savedTokens.Count} tokens in database");

                foreach (var cloudTokenDb in savedTokens)
                {
                    // This call is outside the inner try, so a failure here goes to the outer
                    // catch and stops this pass over the remaining rows.
                    string token = Security.RetrieveDataProtectedString(cloudTokenDb.Token);

                    CloudToken cloudToken;
                    try
                    {
                        // Any exception here, including a malformed stored certificate, counts as
                        // a failed validation.
                        X509Certificate2 certificate = new X509Certificate2(cloudTokenDb.Certificate);
                        cloudToken = await ValidateCloudToken(token, certificate, false);
                    }
                    catch
                    {
                        cloudToken = null;
                    }

                    if (cloudToken != null)
                    {
                        if (cloudToken.ExpiresOn < DateTime.UtcNow)
                        {
                            Logger.Trace($"Cloud token in database is expired ({cloudToken.ExpiresOn}). Removing saved token.");

                            _dbManager.DeleteCloudToken(cloudTokenDb.Id);
                        }
                        else
                        {
                            cachedTokens.Add(cloudToken);
                        }
                    }
                    else
                    {
                        Logger.Error("Cloud token from database re-evaluated to null. Possible tampering.");

                        // Any row that fails re-validation is deleted, so it is not tried again on
                        // later misses.
                        _dbManager.DeleteCloudToken(cloudTokenDb.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Exception when retrieving cloud token from database. Exception: {ex}");
            }
        }

        /// <summary>
        /// Validates through PolicyTokenHelper, then decodes the claim value: Base64 text of UTF-8
        /// JSON, deserialized into a CloudToken. Any failure is logged and returned as null, so
        /// callers only check for null.
        /// </summary>
        private async Task<CloudToken> ValidateCloudToken(string token, X509Certificate2 certificate = null, bool ignoreLifetime = false)
        {
            try
            {
                Claim dataClaim = await PolicyTokenHelper.ValidateToken(_buddiProvider, token, certificate, ignoreLifetime);
                return JsonConvert.DeserializeObject<CloudToken>(Encoding.UTF8.GetString(Convert.FromBase64String(dataClaim.Value)));
            }
            catch (Exception ex)
            {
                Logger.Error($"ValidateCloudToken - An error occurred trying to validate cloud token - {ex.PrintAllExceptions()}");
            }
            return null;
        }

        /* For testing - Adds a token into the cache (not the database) */
        public void UnitTestAddTokenToCache(CloudToken token)
        {
            cachedTokens.Add(token);
        }

        /* For testing - Gets the token cache */
        public List<CloudToken> UnitTestGetCache()
        {
            // Returns the live list rather than a copy, so the caller's changes affect the
            // handler.
            return cachedTokens;
        }

        /* For testing - Gets the fake usage IDs */
        public List<Guid> UnitTestGetFakeIds()
        {
            return fakeUsageIds;
        }

        /* For testing - Clears the token cache and usage IDS */
        public void UnitTestClearCacheAndUsageIds()
        {
            cachedTokens.Clear();
            fakeUsageIds.Clear();
        }
    }
}
