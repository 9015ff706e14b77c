/*
 * Reads stored checkout records through the database manager, turns each one into a Checkout or a
 * parsed Policy, and narrows the results to entries whose recorded machine name matches the
 * current host. A status lookup runs GetCheckoutStatus, then SearchForCheckoutPolicy, then
 * GetCheckout, then GetCheckouts. It then parses the chosen checkout's policy token with its
 * stored certificate and checks the policy's validity and securable data.
 * GetAvailableProductVersions instead asks an entitlement web service for the versions of one
 * product, using a delegate token. The HTTP client is built lazily on first use and then reused,
 * and _auth is replaced on every version request.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

#nullable enable
namespace Bentley.Licensing.LicenseManagement
{
    public class CheckoutResolver : ICheckoutResolver
    {
        private static readonly ILog s_logger = LogManager.GetLogger<CheckoutResolver>();
        private readonly IDbManager _dbManager;
        private readonly IBuddiProvider _buddiProvider;
        /// <summary>
        /// The base address comes from the provider's GetUrl only when Value is first read, not in
        /// the constructor. After that, every request from this instance shares the one client.
        /// </summary>
        private readonly Lazy<HttpClient> _checkoutHttpClient;
        /// <summary>
        /// Stays null until GetAvailableProductVersions runs, and is overwritten each time that
        /// method is called.
        /// </summary>
        private IAuthentication? _auth;

        public CheckoutResolver(IDbManager dbManager, IBuddiProvider buddiProvider)
        {
            _dbManager = dbManager;
            _checkoutHttpClient = new Lazy<HttpClient>(() => new HttpClient
            {
                BaseAddress = new Uri(buddiProvider.GetUrl("EvaluationEntitlement.Url", "https://connect-evaluationentitlementservice.example"))
            });
            _buddiProvider = buddiProvider;
        }

        public List<Policy> GetAllCheckoutPolicies()
        {
            // Records whose token does not parse into a valid policy are dropped here. The rest
            // are then kept only when the policy's RequestData machine name matches this host.
            List<CheckoutRecord> checkoutRecords = _dbManager.GetAllCheckoutRecords();
            List<Policy> policies = ConvertCheckoutRecordsToPolicies(checkoutRecords);

            return FilterPoliciesForCurrentMachine(policies);
        }

        public Checkout GetCheckout(int productId, string featureString, string policyJwt = "")
        {
            // Machine filtering applies only when no JWT is given. For example, policyJwt ""
            // filters to this host and matches on product and feature alone, while a non-blank JWT
            // searches the records of every machine but must match that token exactly.
            var checkouts = GetCheckouts(string.IsNullOrWhiteSpace(policyJwt));

            // Returns the first match in record order, or null when none match. The feature string
            // is compared without regard to case.
            return checkouts.FirstOrDefault(chk => chk.ProductId == productId && 
                                                   chk.FeatureString.Equals(featureString, StringComparison.OrdinalIgnoreCase) &&
                                                   (string.IsNullOrWhiteSpace(policyJwt) ||
                                                    policyJwt == chk.PolicyJwt));
        }

        public List<Checkout> GetCheckouts(bool filterForMachine = true)
        {
            s_logger.Trace($"GetCheckouts called - filter for machine = {filterForMachine}");
            s_logger.Trace($"GetCheckouts - Current machine is {HostInfo.GetMachineName()}");

            var checkouts = new List<Checkout>();
            var checkoutRecords = _dbManager.GetAllCheckoutRecords();
			foreach (var checkoutRecord in checkoutRecords)
			{
                // The stored JWT bytes are turned back into a string, and the stored certificate
                // bytes are loaded into an X509Certificate2 for token parsing.
                string token = Extensions.ConvertToObject<string>(checkoutRecord.PolicyJwt);
                var cert = new X509Certificate2(checkoutRecord.Cert);
                byte[] convertedPolicy = token.ConvertToByteArray();
				// Each record is parsed more than once: once for the product name and again in
				// GetMachineName for the machine. A record whose token yields no valid policy gets
				// an empty machine name, so the machine filter drops it.
				checkouts.Add(new Checkout
				{
					ImsId = checkoutRecord.ImsId,
					ProductId = checkoutRecord.ProductId,
                    ProductName = LicenseManager.GetManager().GetProductNameById(checkoutRecord.ProductId, token, cert),
					FeatureString = checkoutRecord.FeatureString,
                    PolicyJwt = token,
                    Version = checkoutRecord.Version,
					ExpirationDate = checkoutRecord.ExpirationDate,
					LastUpdateTime = checkoutRecord.LastUpdateTime,
                    Cert = cert,
                    Machine = GetMachineName(checkoutRecord),
                    CappedPractitioner = checkoutRecord.CappedPractitioner,
                    PractitionerId = checkoutRecord.PractitionerId
				});
			}

            // With filterForMachine false, checkouts recorded for other machines are returned as
            // well.
            return filterForMachine ? FilterCheckoutsForCurrentMachine(checkouts) : checkouts;
        }

        public async Task<List<string>> GetAvailableProductVersions(int productId)
        {
            string GetUserSid(string username)
            {
                return HostInfo.GetUserSID(username);
            }
            
            // The local function lets the authenticator look up a user's SID by name through
            // HostInfo.
            _auth = AuthenticatorWrapper.GetInstance(_dbManager, GetUserSid, true);

            var versions = new List<string>();
            var entitlementURI = "v1/FullVersionProducts/";
            var entitlementRP = _buddiProvider.GetEntitlementServiceRP();
            // The delegate token is requested for the entitlement service's relying party and
            // decrypted on the same instance before the token type is checked.
            var delegateToken = _auth.GetSerializedDelegateSecurityToken(entitlementRP);
            _auth.DecryptToken(delegateToken);
            HttpRequestMessage request;
            if (_auth.IsTokenOIDC())
            {
                request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(_checkoutHttpClient.Value.BaseAddress?.ToString() + entitlementURI + productId.ToString()),
                    Headers = { Authorization = new AuthenticationHeaderValue("Bearer", delegateToken ?? "") }
                };
            }
            else
            {
                // A non-OIDC token is sent under the SAML scheme as Base64 of its UTF-8 bytes,
                // while the OIDC branch sends it raw as Bearer. A null token becomes an empty
                // string in both branches.
                request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(_checkoutHttpClient.Value.BaseAddress?.ToString() + entitlementURI + productId.ToString()),
                    Headers = { Authorization = new AuthenticationHeaderValue("SAML", Convert.ToBase64String(Encoding.UTF8.GetBytes(delegateToken ?? ""))) }
                };
            }
            var response = await _checkoutHttpClient.Value.SendAsync(request);
            // A failed status is logged and returns an empty list rather than throwing, so callers
            // cannot tell a failure apart from a product with no versions.
            if (!response.IsSuccessStatusCode)
            {
                s_logger.Error("CheckoutResolver failed to get available versions of product:" + productId.ToString() + " StatusCode:" + response.StatusCode.ToString());
                return versions;
            }

            string content = await response.Content.ReadAsStringAsync();
            // The body is read as a dynamic JSON array whose items carry a "version" field.
            dynamic d = Newtonsoft.Json.JsonConvert.DeserializeObject(content)!;
            foreach (dynamic data in d)
            {
                try
                {
                    // Duplicate versions are skipped and first-seen order is kept. For example,
                    // items with versions 10, 11 and 10 give ["10", "11"].
                    if (!versions.Contains(data.version.ToString()))
                    {
                        versions.Add(data.version.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // An item without a usable version field throws at the dynamic member access.
                    // It is logged at debug level and skipped, so the remaining items are still
                    // read.
                    s_logger.Debug(ex.Message);
                }
            }

            return versions;
        }
        
        public PolicyFileStatus GetCheckoutStatus(int productId, string featureString, string policyJwt = "")
        {
            // A null feature string is treated as empty, so the searches below compare against "".
            featureString ??= string.Empty;

            var policy = SearchForCheckoutPolicy(productId, featureString, policyJwt);

            if (policy != null)
            {
                s_logger.Trace("GetCheckoutStatus - a checkout was found");
                // Expiry is judged in UTC against the policy's PolicyExpiresOn, and only for a
                // policy that the search already returned.
                if (DateTime.UtcNow > policy.PolicyExpiresOn)
                {
                    s_logger.Trace($"GetCheckoutStatus - the checkout expired on {policy.PolicyExpiresOn.ToShortDateString()}");
                    return PolicyFileStatus.Expired;
                }

                return PolicyFileStatus.Valid;
            }

            s_logger.Trace("GetCheckoutStatus - checkout not found");
            return PolicyFileStatus.NotFound;
        }

        public Policy? SearchForCheckoutPolicy(int productId, string featureString, string policyJwt = "")
        {
            s_logger.Info(string.Format("SearchForCheckoutPolicy called for productId = [{0}], featurestring = [{1}] and policyjwt = [{2}]", productId, featureString, policyJwt));
            
            var checkout = GetCheckout(productId, featureString, policyJwt);
            if (checkout == null)
            {
                s_logger.InfoFormat(string.Format("SearchForCheckoutPolicy - Checkout policy not found for ProductId = {0}, FeatureString = {1}", productId, featureString));
                return null;
            }

            // Item1 of the returned tuple is the policy parsed from the checkout's token, checked
            // against its stored certificate.
            var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, checkout.PolicyJwt, checkout.Cert)?.Item1;
            if (policy != null && new PolicyHelper(policy).IsValid())
            {
                s_logger.InfoFormat(string.Format("SearchForCheckoutPolicy - Checkout policy with id = {0} for product {1} is valid", policy.PolicyId, productId));

                // The policy is returned only if its securable data lists the requested product. A
                // valid policy with no securable data, or with an empty list, falls through and
                // yields null.
                if (policy.SecurableData != null && policy.SecurableData.Count > 0)
                {
                    s_logger.InfoFormat(string.Format("SearchForCheckoutPolicy - Checkout policy with id = {0} for product {1} has securable data", policy.PolicyId, productId));

					bool match = false;
					// Two entries match when their product ids are equal and their feature strings
					// are equal ignoring case, with a null feature counted as "". A null first
					// entry matches only a null second entry.
					Func<SecurableData, SecurableData, bool> productEqualFunc = delegate (SecurableData p1, SecurableData p2)
					{
						return p1 != null ?
							p1.ProductId == p2.ProductId && string.Compare(p1.FeatureString ?? "", p2.FeatureString ?? "", ignoreCase: true) == 0 :
							p2 == null;
					};

					var prodComparer = new GenericEqualityComparer<SecurableData>(productEqualFunc, sec => sec.GetHashCode());

					// A probe built from the request. For example, productId 1001 with "abc"
					// matches a securable entry of 1001 with "ABC".
					var prod = new SecurableData { ProductId = productId, FeatureString = featureString };
					if (policy.SecurableData.Contains(prod, prodComparer))
					{
						match = true;
					}

					if (!match)
					{
						s_logger.ErrorFormat(string.Format("SearchForCheckoutPolicy - Checkout policy with id = {0} ", policy.PolicyId) +
							string.Format("doesn't have a product with Id = {0}, FeatureString = {1}", productId, featureString ?? ""));
					}
					else
					{
						return policy;
					}
				}
            }
            else if (policy == null)
            {
                s_logger.Warn("SearchForCheckoutPolicy - Checkout policy is null");
            }
            else
            {
                s_logger.WarnFormat("SearchForCheckoutPolicy - Checkout policy with id = {0} is not valid", policy.PolicyId);
            }

            return null;
        }

        /// <summary>
        /// Looks and checks the database and checkout records for valid checkouts. Will pick the newest one and return it.
        /// </summary>
        /// <returns>The newest checked out policy. Returns null if nothing valid is found</returns>
        public Policy? GetNewestCheckoutPolicy(int productId, string featureString)
        {
            // Sorting by expiration date, latest first, puts the policy that runs longest at the
            // head. Invalid tokens are dropped later without changing that order, so the first
            // policy left is returned.
            List<Checkout> checkouts = GetCheckouts()
                                                        .OrderByDescending(s => s.ExpirationDate)
                                                        .ToList();

            if (checkouts.Count == 0)
            {
                s_logger.Info("GetNewestCheckoutPolicy - No last checked out policy was found");
                return null;
            }

            var policies = ConvertCheckoutsToPolicy(checkouts);
            // This repeats the machine check using the parsed policies' RequestData, after
            // GetCheckouts has already filtered by each checkout's machine.
            policies = FilterPoliciesForCurrentMachine(policies);

            if (policies == null || policies.Count == 0)
            {
                return null;
            }

            s_logger.Info($"GetNewestCheckoutPolicy - Valid checked out policy found with id = {policies.FirstOrDefault()!.PolicyId}");
            return policies.FirstOrDefault();
        }

        /// <summary>
        /// Deletes the checked out JWT from the cache
        /// </summary>
        public void DeleteCheckout(int productId, string featureString, string productJwt)
        {
            // A blank JWT is only logged. The delete call below still runs with that value's
            // bytes.
            if (productJwt.IsNullOrWhiteSpace())
            {
                s_logger.Error("DeleteCheckout - productJwt is blank");
            }
            _dbManager.DeleteCheckout(productId, featureString, productJwt.ConvertToByteArray());
        }

        /// <summary>
        /// Converts checkouts into valid policies.
        /// </summary>
        private List<Policy> ConvertCheckoutsToPolicy(List<Checkout> checkouts)
        {
            var policies = new List<Policy>();
            foreach (var checkout in checkouts)
            {
                // Unlike the record-based path, the token here is parsed without passing the
                // certificate.
                var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, checkout.PolicyJwt)?.Item1;

                if (policy != null && new PolicyHelper(policy).IsValid())
                {
                    policies.Add(policy);
                }
			}

            return policies;
        }

        private List<Policy> ConvertCheckoutRecordsToPolicies(List<CheckoutRecord> checkouts)
		{
            var policies = new List<Policy>();
            foreach (var checkout in checkouts)
            {
				string token = Extensions.ConvertToObject<string>(checkout.PolicyJwt);
				var cert = new X509Certificate2(checkout.Cert);
				// The token is checked against the record's own certificate, and only policies
				// that parse and pass PolicyHelper.IsValid are kept.
				var policy = PolicyTokenHelper.GetPolicyFromToken(_buddiProvider, token, cert)?.Item1;

                if (policy != null && new PolicyHelper(policy).IsValid())
                {
                    policies.Add(policy);
                }
            }

			return policies;
		}

		/// <summary>
		/// Converts a single checkout into a policy
		/// </summary>
		/// <param name="checkout">Checkout to convert</param>
		/// <returns>Policy</returns>
		private Policy? ConvertSingleCheckoutFileBytesToPolicy(CheckoutRecord checkout)
        {
            // Reuses the list conversion, so the result is null when the record's token does not
            // give a valid policy.
            var checkouts = new List<CheckoutRecord>() { checkout };
            return ConvertCheckoutRecordsToPolicies(checkouts).FirstOrDefault();
        }

        /// <summary>
        /// Filters a list of policies to just the ones for this machine
        /// </summary>
        private List<Policy> FilterPoliciesForCurrentMachine(List<Policy?>? policies)
        {
            // Both a null list and an empty list give a new empty list, so callers never receive
            // null.
            if (policies == null || policies.Count == 0)
            {
                return new List<Policy>();
            }

            string currentMachineName = HostInfo.GetMachineName();
            // The machine name comes from each policy's RequestData, compared without regard to
            // case. The null-forgiving operators assume every policy and its RequestData are
            // non-null.
            return policies.Where(policy => policy!.RequestData!.MachineName.Equals(currentMachineName, StringComparison.OrdinalIgnoreCase)).ToList()!;
        }

        /// <summary>
        /// Filters a list of checkouts to just the ones for this machine.
        /// </summary>
        /// <param name="checkouts">Checkouts to filter</param>
        private List<Checkout> FilterCheckoutsForCurrentMachine(List<Checkout> checkouts)
        {
            var machineCheckouts = new List<Checkout>();
            List<string> machineNames = new List<string>();
            string currentMachineName = HostInfo.GetMachineName();

            foreach (var checkout in checkouts)
            {
                // For example, a stored machine of "ws01" matches a current name of "WS01" because
                // case is ignored.
                if (checkout.Machine.Equals(currentMachineName, StringComparison.OrdinalIgnoreCase))
                {
                    machineCheckouts.Add(checkout);
                }
                // Collects the distinct machine names seen, only for the trace message. Here
                // distinctness is case-sensitive, so "ws01" and "WS01" are both listed.
                if (!machineNames.Contains(checkout.Machine))
                {
                    machineNames.Add(checkout.Machine);
                }
            }

            s_logger.Trace("FilterCheckoutsForCurrentMachine - filtered checkouts for machines " + string.Join(", ", machineNames) + " down to " + currentMachineName);

            return machineCheckouts;
        }

        /// <summary>
        /// Checks to see if the given checkout is on the current machine.
        /// </summary>
        /// <param name="checkout">The checkout to check.</param>
        /// <returns>bool - true if policy is current machine</returns>
        private bool CheckoutIsForCurrentMachine(Checkout checkout)
        {
            // Reuses the list filter on a single item, so it applies the same case-insensitive
            // rule.
            return FilterCheckoutsForCurrentMachine(new List<Checkout>() { checkout }).Count > 0;
        }

        /// <summary>
        /// Checks to see if the given policy is on the current machine.
        /// </summary>
        /// <param name="policy">The policy to check.</param>
        /// <returns>bool - true if policy is current machine </returns>
        private bool PolicyIsForCurrentMachine(Policy? policy)
        {
            if (policy == null)
            {
                return false;
            }

            // A null policy is rejected above, but RequestData is assumed to be present.
            return policy.RequestData!.MachineName.Equals(HostInfo.GetMachineName(), StringComparison.OrdinalIgnoreCase);
        }

        private string GetMachineName(CheckoutRecord record)
        {
            var policy = ConvertSingleCheckoutFileBytesToPolicy(record);
            // An empty string stands for a record whose token gives no valid policy or carries no
            // machine name.
            return policy?.RequestData?.MachineName ?? string.Empty;
        }
    }
}
