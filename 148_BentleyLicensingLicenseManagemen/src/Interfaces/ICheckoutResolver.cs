/*
 * Contract for finding checkout policies and checkouts by product id and feature string, reporting
 * a checkout's status as a PolicyFileStatus, listing available product versions and deleting a
 * checkout. Several lookups take an optional policy JWT that defaults to empty.
 */
using Bentley.Entitlement.PolicyEntities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface ICheckoutResolver
    {
        List<Policy> GetAllCheckoutPolicies();
        Checkout GetCheckout(int productId, string featureString, string policyJwt = "");

        List<Checkout> GetCheckouts(bool filterForMachine);

        PolicyFileStatus GetCheckoutStatus(int productId, string featureString, string policyJwt = "");

        Policy SearchForCheckoutPolicy(int productId, string featureString, string policyJwt = "");

        Task<List<string>> GetAvailableProductVersions(int productId);

        Policy GetNewestCheckoutPolicy(int productId, string featureString);

        void DeleteCheckout(int productId, string featureString, string productJwt);
    }
}
