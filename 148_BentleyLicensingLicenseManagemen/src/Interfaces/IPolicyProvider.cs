using Bentley.Cloud.ThickClient;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ServiceInterface.V1;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Represents an entity that takes care of storing, retrieving and refreshing policies of various products.
    /// </summary>
    public interface IPolicyProvider
    {
        /// <summary>
        /// Validates and stores the given policy token. Optionally takes a certificate containing a private key for verification.
        /// </summary>
        /// <param name="policyToken"></param>
        /// <param name="tokenCertificate"></param>
        /// <param name="accessKeyName"></param>
        /// <returns></returns>
        PolicyFileStatus StorePolicy(string policyToken, X509Certificate2 tokenCertificate = null, string accessKeyName = "");

        /// <summary>
        /// Validates and stores the given policy. Takes a certificate, containing the private key, in order to validate the policy.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="cert"></param>
        /// <param name="policyToken"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="ischeckout"></param>
        /// <returns></returns>
        bool SavePolicy(Policy policy, X509Certificate2 cert, string policyToken, string accessKeyName = "", bool ischeckout = false );

        /// <summary>
        /// Returns the most recent valid policy for the requested product, features, and version.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="featureString"></param>
        /// <param name="version"></param>
        /// <param name="imsId"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="isCheckedOut"></param>
        /// <returns></returns>
        Policy GetPolicy(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string accessKeyName = "", bool isCheckedOut = false);
        /// <summary>
        /// Returns one policy per entry in products, looked up for the given IMS account;
        /// accessKeyName and isCheckedOut narrow the search the same way as in GetPolicy.
        /// </summary>
        List<Policy> GetPolicyForBatch(BatchLicenseInfo[] products, Guid imsId, string accessKeyName = "", bool isCheckedOut = false);
        /// <summary>
        /// Batch lookup made for another account, identified by imsId together with the requesting
        /// hostName.
        /// </summary>
        List<Policy> GetPolicyForBatchOnBehalfOf(BatchLicenseInfo[] products, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false);

        /// <summary>
        /// Returns the most recent valid policy for the requested product, features, and version.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="featureString"></param>
        /// <param name="version"></param>
        /// <param name="imsId"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="isCheckedOut"></param>
        /// <returns></returns>
        Task<Policy> GetPolicyAsync(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string accessKeyName = "", bool isCheckedOut = false);
        /// <summary>
        /// Same lookup as GetPolicy, but on behalf of the account imsId from the machine named by
        /// hostName.
        /// </summary>
        Policy GetPolicyOnBehalfOf(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false);

        /// <summary>
        /// Returns the most recent valid policy for the requested product, features, and version.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="featureString"></param>
        /// <param name="version"></param>
        /// <param name="imsId"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="isCheckedOut"></param>
        /// <returns></returns>
        Task<Policy> GetPolicyOnBehalfOfAsync(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string hostName, string accessKeyName = "", bool isCheckedOut = false);


        /// <summary>
        /// Project-scoped variant of GetPolicy; the policy found is tied to projectId as well as to
        /// product, features and version.
        /// </summary>
        Policy GetProjectPolicy(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, Guid projectId, string accessKeyName = "", bool isCheckedOut = false);
        /// <summary>
        /// Asynchronous form of GetProjectPolicy with the same parameters.
        /// </summary>
        Task<Policy> GetProjectPolicyAsync(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, Guid projectId, string accessKeyName = "", bool isCheckedOut = false);

        /// <summary>
        /// Project-scoped lookup made on behalf of imsId from hostName; note that hostName comes
        /// before projectId here.
        /// </summary>
        Policy GetProjectPolicyOnBehalfOf(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string hostName, Guid projectId, string accessKeyName = "", bool isCheckedOut = false);
        /// <summary>
        /// Asynchronous form of GetProjectPolicyOnBehalfOf; the parameter order is the same.
        /// </summary>
        Task<Policy> GetProjectPolicyOnBehalfOfAsync(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId, string hostName, Guid projectId, string accessKeyName = "", bool isCheckedOut = false);

        /// <summary>
        /// Returns the local (ie. unexpired) policy for then product, features, and imsId.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="featureString"></param>
        /// <param name="imsId"></param>
        /// <param name="accessKeyName"></param>
        /// <returns></returns>
        Policy GetLocalPolicy(int productId, string featureString, Guid imsId, string accessKeyName = "");
        /// <summary>
        /// Project-scoped form of GetLocalPolicy; it reads only the local store for projectId.
        /// </summary>
        Policy GetLocalProjectPolicy(int productId, string featureString, Guid imsId, Guid projectId, string accessKeyName = "");

        /// <summary>
        /// Request renewal of all policies cached locally.
        /// </summary>
        Task<bool> RefreshPoliciesAsync();

        /// <summary>
        /// Request renewal of all policies cached locally.
        /// </summary>
        bool RefreshPolicies();

        /// <summary>
        /// Clear all policies from cache
        /// </summary>
        bool ResetPolicies(bool ResetAll = false);

        /// <summary>
        /// Renews the cached policies held for imsId on behalf of hostName; forceRefresh asks for
        /// renewal even where a policy would not otherwise be due.
        /// </summary>
        Task<bool> RefreshPoliciesOnBehalfOfAsync(Guid imsId, string hostName, bool forceRefresh = false);

        /// <summary>
        /// Request renewal of all policies cached locally.
        /// </summary>
        bool RefreshPoliciesOnBehalfOf(Guid imsId, string hostName, bool forceRefresh = false);


        /// <summary>
        /// Gets all policies and returns the policy with the highest priority (most recent).
        /// </summary>
        /// <param name="product"> The product to restrict scope of policies. Null for any product. </param>
        /// <returns></returns>
        Policy GetMostRecentPolicy(Product product = null);

        /// <summary>
        /// Same as GetMostRecentPolicy except gets all policies.
        /// </summary>
        /// <param name="product"> The product to restrict scope of policies. Null for any product. </param>
        /// <returns></returns>
        List<Policy> GetAllPolicyFiles(Product product = null);
        /// <summary>
        /// Number of days left in the offline grace period for this policy and product, feature,
        /// version and account; version is passed as text here.
        /// </summary>
        int DaysLeftInOfflineGracePeriod(Policy policy, int productId, string featureString, string version, Guid imsId);
        /// <summary>
        /// Status of the given policy file as judged for the account imsId.
        /// </summary>
        PolicyFileStatus GetPolicyFileStatus(Policy policy, Guid imsId);

        /// <summary>
        /// Looks for a stored policy that matches the session and requests one when none is found;
        /// a null projectId means no project scope.
        /// </summary>
        Policy SearchForOrRequestPolicy(SessionContext context, Guid? projectId = default(Guid?));
        /// <summary>
        /// Stores a token obtained by checkout against the product prod; the certificate is
        /// optional, as in StorePolicy.
        /// </summary>
        void StoreCheckedOutPolicy(string policyToken, Product prod,  X509Certificate2 tokenCertificate = null);
        /// <summary>
        /// Imports a checked-out policy token and returns the products it covers; here the
        /// certificate has no default and must be supplied.
        /// </summary>
        Task<List<Product>> ImportCheckedOutPolicy(string policyToken, X509Certificate2 tokenCertificate);
        /// <summary>
        /// Reads only stored policies; an empty projectId (the default Guid) means no project
        /// scope, and searchCheckedOut also includes checked-out policies.
        /// </summary>
        Policy GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut = false, Guid projectId = default(Guid), string accessKeyName = "");
        /// <summary>
        /// Returns any stored policy for imsId regardless of product; searchCheckout also includes
        /// checked-out policies.
        /// </summary>
        Policy GetAnyStoredPolicy(Guid imsId, bool searchCheckout = false);

        /// <summary>
        /// Return all policies stored in the PolicyProvider.
        /// </summary>
        /// <returns></returns>
        List<Policy> GetAllStoredPolicies(Guid imsId);
        /// <summary>
        /// Renews only the policies that are due; when rethrowExceptions is false, callers should
        /// not expect failures to be raised.
        /// </summary>
        Task RefreshDuePoliciesAsync(bool rethrowExceptions = false);
    }
}
