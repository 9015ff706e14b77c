using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Newtonsoft.Json;
using Product = Bentley.Licensing.LicenseManagement.Product;
using V1 = Bentley.Licensing.ServiceInterface.V1;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The engine calls the licensing service makes: usages, window handles, policies, feature
    /// strings, and the user's contract and entitlements as the stored policies give them.
    /// </summary>
    public partial class LicenseManager
    {
        private const int DefaultMaxLogFileDuration = 60;

        /// <summary>
        /// Each entitlement of the user's stored policies: the policy, the securable and the ACL
        /// that grants or denies it.
        /// </summary>
        private IEnumerable<(Policy policy, SecurableData securable, ACL acl)> StoredEntitlements(Guid imsId)
        {
            foreach (var policy in _policyProvider.GetAllStoredPolicies(imsId) ?? new List<Policy>())
                foreach (var securable in policy.SecurableData ?? new List<SecurableData>())
                {
                    var acl = policy.ACLs?.FirstOrDefault(a => a.SecurableId == securable.SecurableId);
                    if (acl != null)
                        yield return (policy, securable, acl);
                }
        }

        /// <summary>
        /// The user's contract from the newest stored policy, ending with its last entitlement;
        /// null when no policy is stored.
        /// </summary>
        public async Task<ContractInfo> GetUserContractInformation()
        {
            Guid imsId = GetCurrentUserId();
            var policy = (_policyProvider.GetAllStoredPolicies(imsId) ?? new List<Policy>()).OrderByDescending(p => p.PolicyCreatedOn).FirstOrDefault();
            if (policy?.UserData == null)
                return null;
            var expiries = StoredEntitlements(imsId).Select(e => e.acl.ExpiresOn).ToList();
            return new ContractInfo
            {
                Id = policy.UserData.EntitlementGroupId.ToString(),
                UltimateId = policy.UserData.UltimateId.ToString(),
                UltimateSAPId = policy.UserData.UltimateSAPId,
                SubscriptionEndDate = expiries.Count == 0 ? null : expiries.Max().ToString("o"),
                Products = await GetFeatureStringProductsEntitlements().ConfigureAwait(false)
            };
        }

        /// <summary>Every product and feature string the user's stored policies hold, with its access.</summary>
        public Task<List<ContractProductInfo>> GetFeatureStringProductsEntitlements()
        {
            var products = StoredEntitlements(GetCurrentUserId()).Select(e => new ContractProductInfo
            {
                Id = e.securable.ProductId,
                Name = e.securable.ProductName,
                FeatureString = e.securable.FeatureString,
                Quantity = e.securable.Quantity,
                AccessKind = (int)e.acl.AccessKind,
                masterProductId = e.securable.MasterId,
                CountryISO = e.policy.UserData?.UsageCountryISO,
                UltimateSAPId = e.policy.UserData?.UltimateSAPId
            }).ToList();
            return Task.FromResult(products);
        }

        /// <summary>The user's entitlements as the service lists them, for the user of the given process.</summary>
        public Task<List<V1.ProductInfo>> GetProductInfoListFromSessionCache(int processId)
        {
            Guid imsId = GetCurrentUserId(processId);
            var list = StoredEntitlements(imsId).Select(e => new V1.ProductInfo
            {
                ImsId = imsId,
                ProductId = e.securable.ProductId,
                ProductName = e.securable.ProductName,
                ProductVersion = e.securable.Version,
                FeatureString = e.securable.FeatureString,
                ExpirationDate = e.acl.ExpiresOn,
                Access = (int)e.acl.AccessKind,
                AllowedOffline = new PolicyHelper(e.policy).IsOfflineUsageAllowed(e.securable.ProductId, e.securable.FeatureString),
                Username = GetCurrentUserName()
            }).ToList();
            return Task.FromResult(list);
        }

        /// <summary>The entitlements the user may use now, one item per product and feature string.</summary>
        public Task<List<AvailableLicenseItem>> GetAllAvailableLicensesList()
        {
            var granted = new[] { AccessKind.Allowed, AccessKind.Grant, AccessKind.Free, AccessKind.Reduced };
            var list = StoredEntitlements(GetCurrentUserId())
                .Where(e => granted.Contains(e.acl.AccessKind) && e.acl.ExpiresOn.ToUniversalTime() > DateTime.UtcNow)
                .Select(e => new AvailableLicenseItem
                {
                    Id = e.securable.ProductId,
                    Name = e.securable.ProductName,
                    FeatureString = e.securable.FeatureString,
                    NumAvailable = e.securable.Quantity,
                    MaxQuantity = e.securable.Quantity
                }).ToList();
            return Task.FromResult(list);
        }

        public Task<List<AvailableLicenseItem>> GetEvals()
        {
            return _evaluationResolver.GetAvailableEvaluations(GetCurrentUserId().ToString());
        }

        /// <summary>The products the usage service offers the user's ultimate for checkout on this machine.</summary>
        public async Task<List<AvailableCheckoutResponse>> GetAllAvailableNonCloud()
        {
            var policy = _policyProvider.GetAnyStoredPolicy(GetCurrentUserId());
            if (!long.TryParse(policy?.UserData?.UltimateSAPId, out long ultimateId))
                return new List<AvailableCheckoutResponse>();
            var available = await _ulasClient.GetUserProductsAvailableForCheckout(ultimateId, GetMachineName()).ConfigureAwait(false);
            return available?.ToList() ?? new List<AvailableCheckoutResponse>();
        }

        /// <summary>The latest expiry the user's entitlement to the product allows a checkout to reach.</summary>
        public Task<DateTime> GetMaxCheckoutDate(int productId, string featureString)
        {
            var expiries = StoredEntitlements(GetCurrentUserId())
                .Where(e => e.securable.ProductId == productId && string.Equals(e.securable.FeatureString ?? "", featureString ?? "", StringComparison.OrdinalIgnoreCase))
                .Select(e => e.acl.ExpiresOn).ToList();
            return Task.FromResult(expiries.Count == 0 ? DateTime.MinValue : expiries.Max());
        }

        /// <summary>The feature strings the product is entitled with: the entitlement service's list, else the stored policies'.</summary>
        public async Task<string[]> GetFeatureList(int productId)
        {
            if (s_featureStringsCache == null)
                await RefreshFeatureStringCache().ConfigureAwait(false);
            if (s_featureStringsCache != null && s_featureStringsCache.TryGetValue(productId, out var cached))
                return cached.ToArray();
            return StoredEntitlements(GetCurrentUserId()).Where(e => e.securable.ProductId == productId)
                .Select(e => e.securable.FeatureString ?? string.Empty).Distinct().ToArray();
        }

        public string[] GetCheckoutFeatureList(int productId, string version) => _dbManager.GetCheckoutFeaturesForSpecificProduct(productId, version).ToArray();

        /// <summary>The usage service's product list as cached; null (and a fetch begun) while none is.</summary>
        public List<Product> GetProductListCache()
        {
            if (s_productListCache == null)
                Task.Run(RefreshProductListCache);
            return s_productListCache?.Values.Select(p => new Product { Id = p.ProductID, Name = p.DisplayName }).ToList();
        }

        /// <summary>The products that have run on this machine.</summary>
        public List<V1.Product> GetAllProducts()
        {
            return _dbManager.GetProducts().Select(p => new V1.Product { Id = p.Id, Name = p.Name, FeatureString = p.FeatureString, Version = p.Version?.ToString() }).ToList();
        }

        /// <summary>The products in use now, as JSON, for the running-applications pipe.</summary>
        public async Task<string> GetRunningProductInfo()
        {
            await Task.Yield();
            var running = _dbManager.GetLiveActiveUsages().Select(u => new
            {
                u.ProductId,
                u.FeatureString,
                Version = u.ProductVersion?.ToString(),
                u.ProcessId,
                u.UserName
            });
            return JsonConvert.SerializeObject(running);
        }

        public int DefaultMaxLogFileDurationInMinutes() => DefaultMaxLogFileDuration;

        /// <summary>The log file duration the user's newest policy sets; the default without one.</summary>
        public int MaxLogFileDurationInMinutes()
        {
            var policy = _policyProvider.GetAnyStoredPolicy(GetCurrentUserId());
            return policy == null ? DefaultMaxLogFileDurationInMinutes() : new PolicyHelper(policy).MaxLogFileDurationInMinutes(null, null);
        }

        public bool IsConfiguredNonProductionMode(int productId) => GetProductMode(productId) == ProductMode.NonProduction;

        /// <summary>The user's organization from the sign-in service's user info; empty when unknown.</summary>
        public Guid GetOrganizationId()
        {
            var orgId = _authProvider.GetUserInfo()?.OrganizationId;
            if (Guid.TryParse(orgId, out Guid id))
                return id;
            return _policyProvider.GetAnyStoredPolicy(GetCurrentUserId())?.UserData?.OrganizationId ?? Guid.Empty;
        }

        public string GetOrganizationName() => _authProvider.GetUserInfo()?.OrganizationName ?? string.Empty;

        /// <summary>The usage country of the user's policy, else the sign-in profile's country.</summary>
        public string GetCurrentUserCountryISO()
        {
            var country = _policyProvider.GetAnyStoredPolicy(GetCurrentUserId())?.UserData?.UsageCountryISO;
            return string.IsNullOrEmpty(country) ? _authProvider.GetUserInfo()?.CountryISO : country;
        }

        /// <summary>True when any of the user's stored policies is past its expiry.</summary>
        public bool AnyStalePolicies(Guid imsId)
        {
            return (_policyProvider.GetAllStoredPolicies(imsId) ?? new List<Policy>()).Any(p => p.PolicyExpiresOn.ToUniversalTime() <= DateTime.UtcNow);
        }

        public bool TryPolicyRefresh() => _policyProvider.RefreshPolicies();

        public bool TryPolicyReset(bool resetAll) => _policyProvider.ResetPolicies(resetAll);

        public bool RefreshBuddiCache() => _buddiProvider.ClearBuddiCache();

        public object GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut, Guid projectId, string accessKeyName)
        {
            return _policyProvider.GetStoredPolicy(imsId, productId, featureString, searchCheckedOut, projectId, accessKeyName);
        }

        public Task<List<Product>> ImportCheckedOutPolicy(string policyToken, X509Certificate2 tokenCertificate)
        {
            return _policyProvider.ImportCheckedOutPolicy(policyToken, tokenCertificate);
        }

        public bool CheckoutExists(int productId, string featureString) => _checkoutResolver.GetCheckout(productId, featureString) != null;

        /// <summary>Signs the user out of this service: cached tokens and the stored security token go.</summary>
        public void ClearIMSCredentials()
        {
            _authProvider.ClearCachedTokens();
            _dbManager.ClearCachedSecurityToken();
        }

        public string GetFeatureLevelString(int productId, bool showGui) => _dbManager.GetDefaultFeatureString(productId);

        public void SetFeatureLevelString(int productId, string featureString) => _dbManager.SetFeatureLevelString(productId, featureString);

        public void ClearDefaultFeatureString(int productId) => _dbManager.ClearDefaultFeatureString(productId);

        /// <summary>Uploads features and usage logs now; false when an upload step fails.</summary>
        public bool SendLogsNow()
        {
            try
            {
                SendLogsNowWork();
                return true;
            }
            catch (Exception e)
            {
                s_logger.Error($"SendLogsNow - {e.Message}");
                return false;
            }
        }

        public void AddToRelatedProductsList(List<Product> products) => _relatedProductManager.AddRelatedProducts(products);

        public Task<bool> StopUsage(Guid usageId) => _usageHandler.StopUsage(usageId);

        public Task<bool> StopUsageForProcess(int processId) => _usageHandler.StopUsageForProcess(processId);

        public bool UsageExists(Guid usageId) => _dbManager.UsageExists(usageId);

        public bool IsActiveUsage(Guid usageId) => _dbManager.IsActiveUsage(usageId);

        public Guid? GetUsageProjectId(Guid usageId) => _dbManager.GetUsageProjectId(usageId);

        public ProductInfo GetUsageProduct(Guid usageId) => _dbManager.GetUsageProduct(usageId);

        /// <summary>Records the window of a usage's process; false for an unknown usage.</summary>
        public bool UpdateWindowHandle(Guid usageId, IntPtr parentWindowHandle, int processId)
        {
            if (!_dbManager.UsageExists(usageId))
                return false;
            usageWindowHndDict[usageId] = new Tuple<IntPtr, int>(parentWindowHandle, processId);
            return true;
        }

        /// <summary>Gives every usage of the process its (new) main window.</summary>
        public void UpdateWindowHandle(IntPtr windowHandle, int processId)
        {
            foreach (var usageId in usageWindowHndDict.Where(e => e.Value.Item2 == processId).Select(e => e.Key).ToList())
                usageWindowHndDict[usageId] = new Tuple<IntPtr, int>(windowHandle, processId);
        }

        /// <summary>
        /// Moves a running usage to another project (Guid.Empty: to none). The time so far stays
        /// on the old usage, which ends now; a copy carries on under the new project and its id is
        /// returned with the usage's product.
        /// </summary>
        public Tuple<Guid, Product> ProjectTransform(Guid usageId, Guid projectId, ProductType productType)
        {
            var product = GetProductFromUsage(usageId)?.Product;
            Guid newUsageId = Guid.NewGuid();
            _dbManager.CopyRecordToNewUsage(usageId, newUsageId);
            _dbManager.SetUsageStartTime(newUsageId, DateTime.UtcNow);
            _dbManager.SetProjectId(newUsageId, projectId);
            _dbManager.EndUsageNow(usageId);
            if (usageWindowHndDict.TryGetValue(usageId, out var window))
            {
                usageWindowHndDict[newUsageId] = window;
                usageWindowHndDict.Remove(usageId);
            }
            s_logger.Debug($"ProjectTransform - usage {usageId} ({productType}) continues as {newUsageId} on project {projectId}");
            return new Tuple<Guid, Product>(newUsageId, product);
        }

        /// <summary>Activates a product for the signed-in user of this machine, with no window.</summary>
        public LicenseStatus ActivateProduct(int productId, string featureString, string version)
        {
            return ActivateProduct(productId, featureString, version, GetUserName(), GetMachineName(), GetCurrentUserId(), IntPtr.Zero);
        }

        /// <summary>The product's status for the signed-in user of this machine, with no window.</summary>
        public Task<LicenseStatus> GetProductStatus(int productId, string features, string version)
        {
            return GetProductStatus(productId, features, version, GetUserName(), GetMachineName(), GetCurrentUserId(), IntPtr.Zero);
        }
    }
}
