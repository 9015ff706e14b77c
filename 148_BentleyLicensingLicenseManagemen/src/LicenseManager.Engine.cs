using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.Posting;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using Product = Bentley.Licensing.LicenseManagement.Product;
using Version = Bentley.Cloud.ThickClient.Version;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Starting and recording usages, importing policies, and the current user, as the handlers
    /// and the service call them.
    /// </summary>
    public partial class LicenseManager
    {
        private const int UsageLogSchemaVersion = 1;

        /// <summary>The schema version written with every usage record.</summary>
        public int GetSchemaVersion()
        {
            return UsageLogSchemaVersion;
        }

        /// <summary>The licensing programs themselves need no licence.</summary>
        public bool CanLicenseWithoutAuthentication(int productId)
        {
            return productId == CONNECTION_CLIENT_PID || productId == LICENSE_CLIENT_PID;
        }

        public bool IsLoggedIn()
        {
            return _authProvider.IsLoggedIn();
        }

        public bool IsLoggedInAndConnected()
        {
            return _connectionProvider.IsLoggedInAndConnected();
        }

        /// <summary>The signed-in user's IMS id, or empty when nobody is signed in.</summary>
        public Guid GetCurrentUserId(int processId = 0)
        {
            return _authProvider.IsLoggedIn() ? _authProvider.GetClientUserId() : Guid.Empty;
        }

        public string GetCurrentUserName()
        {
            return HostInfo.GetUserName();
        }

        /// <summary>
        /// Starts a usage of a product whose status the caller has worked out. A refused status
        /// starts nothing and gives an empty id; otherwise the usage is recorded with the policy's
        /// usage type and its user's policies are kept fresh.
        /// </summary>
        public Guid StartLicense(int productId, string version, string features, ConcurrentDictionary<string, Tuple<string, string>> clientAttributes,
            string userName, string userSID, string machineName, string machineSID, int processId, Guid sessionId, Guid projectId,
            ProductType productType, Guid imsId, LicenseStatus status, IntPtr parentWindowHandle, Guid? entitlementProjectId, Policy policy, string accessKeyName = "")
        {
            if (_cloudTokenHandler.ValidCloudToken(productId, features))
                return _cloudTokenHandler.GenerateFakeUsageId();

            if (status.In(LicenseStatus.AccessDenied, LicenseStatus.Expired, LicenseStatus.Error, LicenseStatus.NotEntitled,
                    LicenseStatus.DisabledByLogSend, LicenseStatus.DisabledByPolicy))
            {
                s_logger.Info($"StartLicense - product {productId} not started, status {status}");
                return Guid.Empty;
            }

            var usageId = Guid.NewGuid();
            var usageType = status == LicenseStatus.Evaluation || policy == null
                ? (status == LicenseStatus.Evaluation ? "Evaluation" : UsageType.Production.ToString())
                : _policyHelperFactory.InterpretPolicy(policy).GetUsageType(productId, features ?? string.Empty);
            var usage = new UsageRecord
            {
                UsageId = usageId,
                ProductId = productId,
                FeatureString = features ?? string.Empty,
                Version = version,
                ClientAttributes = clientAttributes ?? new ConcurrentDictionary<string, Tuple<string, string>>(),
                ProcessId = processId,
                ProjectId = projectId,
                SessionId = sessionId,
                ImsId = imsId,
                UserName = userName,
                UserSID = userSID,
                MachineName = machineName,
                MachineSID = machineSID,
                ProductType = productType,
                LogVersion = GetSchemaVersion(),
                LastLicenseStatus = status,
                StartTime = DateTime.UtcNow,
                EndTime = DateTime.UtcNow.Add(TimeSpan.FromMinutes(productType == ProductType.Client ? LicenseDurationClient : LicenseDurationDesktop)),
                UsageType = usageType,
                UseNamedAccessKey = accessKeyName,
                EntitlementProjectId = entitlementProjectId?.ToString() ?? string.Empty
            };

            try
            {
                _usageHandler.PopulateInitialPolicyInfo(usage, policy);
                RecordUsage(usage, status);
                if (parentWindowHandle != IntPtr.Zero)
                    usageWindowHndDict[usageId] = new Tuple<IntPtr, int>(parentWindowHandle, processId);
                StartPolicyHeartbeat(imsId);
            }
            catch (Exception e)
            {
                s_logger.Error($"StartLicense - recording the usage failed: {e.Message}");
            }
            return usageId;
        }

        /// <summary>Stores a started usage with the status it was started under.</summary>
        public void RecordUsage(UsageRecord usage, LicenseStatus status)
        {
            _dbManager.RecordUsage(usage.UsageId, usage.ProductId, usage.Version, usage.FeatureString, usage.ClientAttributes,
                usage.StartTime, usage.EndTime, usage.UserName, usage.UserSID, usage.ImsId, usage.MachineName, usage.MachineSID,
                usage.ProcessId, usage.SessionId, usage.LogVersion, usage.ProjectId, (int)usage.ProductType, (int)usage.ReportPathType, (int)status,
                usage.EntitlementProjectId, usage.UsageType, usage.UseNamedAccessKey ?? string.Empty);
        }

        public bool UpdateUsageEndTime(int productId, Guid usageId)
        {
            return _usageHandler.UpdateUsageEndTime(productId, usageId);
        }

        /// <summary>The stored status of the product for the user; Error when none was stored.</summary>
        public LicenseStatus GetLastLicenseStatus(int productId, string featureString, string version, Guid imsId)
        {
            var status = _dbManager.GetLastLicenseStatus(productId, featureString ?? string.Empty, string.IsNullOrWhiteSpace(version) ? null : new Version(version), imsId);
            return Enum.IsDefined(typeof(LicenseStatus), status) ? (LicenseStatus)status : LicenseStatus.Error;
        }

        /// <summary>Keeps one policy refresh timer per user.</summary>
        public void StartPolicyHeartbeat(Guid imsId)
        {
            if (imsId == Guid.Empty || PolicyHeartbeatMap.ContainsKey(imsId))
                return;
            var heartbeat = new PolicyHeartbeat(imsId, _policyProvider);
            PolicyHeartbeatMap.Add(imsId, heartbeat);
            heartbeat.Start();
        }

        /// <summary>
        /// Imports a signed policy token: refused when the certificate is not trusted, when its
        /// signature does not check against the certificate, when it has expired, or when it belongs
        /// to another machine. A checkout is stored with its products; any other policy is stored
        /// for its user.
        /// </summary>
        public ImportPolicyStatus ImportPolicy(string policyToken, X509Certificate2 certificate, bool isCheckout = false)
        {
            var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, certificate, false)?.Item1;
            if (policy == null || !PolicyTokenHelper.IsTrustedSigningCertificate(certificate))
                return ImportPolicyStatus.InvalidSignature;

            var helper = new PolicyHelper(policy);
            if (helper.IsExpired())
                return ImportPolicyStatus.Expired;
            if (!helper.ForCurrentMachine() || !helper.MachineSignatureValid())
                return ImportPolicyStatus.InvalidMachine;

            if (isCheckout)
            {
                var products = _policyProvider.ImportCheckedOutPolicy(policyToken, certificate).GetAwaiter().GetResult();
                return products != null && products.Any() ? ImportPolicyStatus.Success : ImportPolicyStatus.Error;
            }
            return _policyProvider.StorePolicy(policyToken, certificate) == PolicyFileStatus.Valid ? ImportPolicyStatus.Success : ImportPolicyStatus.Error;
        }

        /// <summary>The product's name as its policy gives it; empty when it gives none.</summary>
        public string GetProductNameById(int productId, string policyToken, X509Certificate2 certificate)
        {
            var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, policyToken, certificate, false)?.Item1;
            return policy == null ? string.Empty : new PolicyHelper(policy).GetProductName(productId);
        }

        /// <summary>The product's name from the product list cache, else from the stored policies.</summary>
        public async Task<string> GetProductNameById(int productId)
        {
            await Task.Yield();
            if (s_productListCache != null && s_productListCache.TryGetValue(productId, out var listed) && !string.IsNullOrEmpty(listed.DisplayName))
                return listed.DisplayName;
            foreach (var policy in _policyProvider.GetAllStoredPolicies(GetCurrentUserId()) ?? new List<Policy>())
            {
                var name = new PolicyHelper(policy).GetProductName(productId);
                if (!string.IsNullOrEmpty(name))
                    return name;
            }
            return productId.ToString();
        }

        /// <summary>Client fallback has ended: usages started under it are ended and started afresh.</summary>
        public void HandleTransitionCFSOnToOff()
        {
            _CFSProvider.TurnCFSOff();
            _policyProvider.RefreshPolicies();
        }
            /// <summary>The policy for a status request: from the caller's function when given, else stored or requested.</summary>
        private Policy GetPolicyLogic(SessionContext context, bool onBehalfOf, Func<bool, bool, Policy> getPolicy, out Policy passedPolicy)
        {
            passedPolicy = getPolicy != null
                ? getPolicy(onBehalfOf, HasCheckout(context.Product.Id, context.Product.FeatureString))
                : SearchForOrRequestPolicy(context);
            return passedPolicy;
        }

        public void StoreCheckedOutPolicy(string policyToken, Product product, X509Certificate2 tokenCertificate = null)
        {
            _policyProvider.StoreCheckedOutPolicy(policyToken, product, tokenCertificate);
        }

        /// <summary>A checkout token for one product, for this user or on behalf of another; null when refused.</summary>
        private async Task<string> GetCheckoutToken(Product product, uint dayCount, string onBehalfOfId)
        {
            var checkout = new List<CheckoutProduct>
            {
                new CheckoutProduct { ProductId = product.Id, Version = product.Version.VersionID, FeatureString = product.FeatureString ?? string.Empty }
            };
            if (string.IsNullOrEmpty(onBehalfOfId))
                return await GetCheckoutTokens(checkout, dayCount).ConfigureAwait(false);

            try
            {
                var clientTime = DateTime.Now;
                var response = await _ulasClient.CheckoutOnBehalfOf(new CheckoutOnBehalfOfRequest
                {
                    ClientTime = clientTime,
                    Locale = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                    MachineName = HostInfo.GetMachineName(),
                    Products = checkout,
                    UsageType = UsageType.Production.ToString(),
                    StartDateZ = DateTime.UtcNow,
                    EndDateZ = clientTime.AddDays(dayCount).ToUniversalTime(),
                    OnBehalfOfUserId = onBehalfOfId
                }).ConfigureAwait(false);
                return response.Status == CheckoutRequestStatus.Success ? response.PolicyFileJwt : null;
            }
            catch (Exception e)
            {
                s_logger.Error($"GetCheckoutToken - checkout on behalf of {onBehalfOfId} failed: {e.Message}");
                return null;
            }
        }

        /// <summary>Refreshes the user's policies for this machine; a failure leaves the stored ones.</summary>
        private void TryPolicyRefreshUsingAccessKey(Guid imsId, bool forceRefresh)
        {
            try
            {
                _policyProvider.RefreshPoliciesOnBehalfOf(imsId, HostInfo.GetMachineName(), forceRefresh);
            }
            catch (Exception e)
            {
                s_logger.Warn($"TryPolicyRefreshUsingAccessKey - refresh for {imsId} failed: {e.Message}");
            }
        }

        public PolicyFileStatus GetCheckoutStatus(int productId, string featureString, string policyJwt = "")
        {
            return _checkoutResolver.GetCheckoutStatus(productId, featureString, policyJwt);
        }

        public List<Checkout> GetCheckouts(bool filterForMachine = true)
        {
            return _checkoutResolver.GetCheckouts(filterForMachine);
        }

        /// <summary>
        /// Settings missing from the program's configuration are read from, and stored in, the
        /// licensing database.
        /// </summary>
        private void InitializeApplicationSettingsStorage()
        {
            ApplicationSettings.ContinueSearch -= QueryStoredSetting;
            ApplicationSettings.ContinueSearch += QueryStoredSetting;
            ApplicationSettings.StoreSetting -= SaveStoredSetting;
            ApplicationSettings.StoreSetting += SaveStoredSetting;
        }

        private string QueryStoredSetting(string key) => _dbManager.QuerySetting(key, null);

        private void SaveStoredSetting(string key, string value) => _dbManager.SaveSetting(key, value);

        /// <summary>The feature strings each product is entitled with, as the entitlement service lists them.</summary>
        private async Task RefreshFeatureStringCache()
        {
            using (await _fetchingFeatureStrings.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    var response = await _gatewayClient.GetFeatureStringProductsEntitlements().ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    s_featureStringsCache = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, List<string>>>(json);
                }
                catch (Exception e)
                {
                    s_logger.Warn($"RefreshFeatureStringCache - {e.Message}");
                }
            }
        }

        /// <summary>The usage service's product list, page by page, keyed by product id.</summary>
        private async Task RefreshProductListCache()
        {
            using (await _fetchingProducts.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    var products = new Dictionary<int, ProductsTableResponse>();
                    string token = string.Empty;
                    do
                    {
                        var page = await _ulasClient.Products(token).ConfigureAwait(false);
                        foreach (var product in page?.Result ?? new List<ProductsTableResponse>())
                            products[product.ProductID] = product;
                        token = page?.UrlEncodedToken;
                    }
                    while (!string.IsNullOrEmpty(token));
                    s_productListCache = products;
                }
                catch (Exception e)
                {
                    s_logger.Warn($"RefreshProductListCache - {e.Message}");
                }
            }
        }
    }
}
