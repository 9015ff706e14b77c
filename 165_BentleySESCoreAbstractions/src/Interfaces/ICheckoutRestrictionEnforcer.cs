using System.Collections.Generic;
using System.Threading.Tasks;
using Bentley.SES.ApiContracts.Core;
using Bentley.SES.Core.Abstractions.Models;
using Bentley.SelectServer.SES.ApiContracts;

namespace Bentley.SES.Core.Abstractions.Interfaces
{
    /// <summary>
    /// Applies checkout restrictions for an ultimate to single products, product lists and
    /// available entitlement lists.
    /// </summary>
    public interface ICheckoutRestrictionEnforcer
    {
        /// <summary>
        /// This method proecess checkout restriction to mark product as "isfree=false" .
        /// There is third argument to use to clculate the checkout date based on request
        /// </summary>
        /// <param name="ultimate">Ultimate</param>
        /// <param name="product">Products to be processed for checkout restriction.</param>
        /// <param name="endDate">Checkout end date</param>
        /// <returns>CheckoutRequestStatus</returns>
        Task<CheckoutRequestStatus> ApplyCheckoutRestrictions(Ultimate ultimate, ProductToCheckout product, System.DateTime endDate);

        /// <summary>
        /// This method is used to determine the available available entitlements that can be provided to the client.
        /// </summary>
        /// <param name="ultimate">Ultimate</param>
        /// <param name="availableEntitlements">list of entitlements.</param>
        /// <returns>Collection of availableEntitlements</returns>
        Task<IEnumerable<AvailableEntitlement>> FilterAvailableEntitlements(Ultimate ultimate, IEnumerable<AvailableEntitlement> availableEntitlements);

        /// <summary>
        /// This method is used to determine the available available entitlements that can be provided to the client. 
        /// </summary>
        /// <param name="ultimate">Ultimate</param>
        /// <param name="product">product.</param>
        /// <param name="endDate">End date.</param>
        /// <returns>CheckoutRequestStatus</returns>
        Task<CheckoutRequestStatus> ApplyCheckoutRestrictions(Ultimate ultimate, IEnumerable<ProductToCheckout> product, System.DateTime endDate);
    }
}
