using System;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Represents a provider of the most recent <see cref="LicenseStatus"/> for a particular product.
    /// </summary>
    public interface IProductStatusProvider
    {
        /// <summary>
        /// Gets the <see cref="LicenseStatus"/> for a given <see cref="ClientApiRequest"/>.
        /// </summary>
        /// <param name="apiRequest">The <see cref="ClientApiRequest"/>.</param>
        /// <param name="passedPolicy"></param>
        /// <returns>The <see cref="LicenseStatus"/>.</returns>
        LicenseStatus GetGuilessProductStatus(SessionContext context, Policy passedPolicy = null);

        /// <summary>
        /// Gets the <see cref="LicenseStatus"/> for a given policy and <see cref="ClientApiRequest"/>.
        /// </summary>
        /// <param name="policy">The <see cref="Policy"/>.</param>
        /// <param name="apiRequest">The <see cref="ClientApiRequest"/>.</param>
        /// <returns>The <see cref="LicenseStatus"/>.</returns>
        LicenseStatus GetGuilessProductStatus(Policy policy, SessionContext context, bool useAccessKey = false);

        /// <summary>
        /// Gets the <see cref="LicenseStatus"/> for the most recent entry in the Ulas Log Cache (ie local ula log in log folder)
        /// that matches the passed in <paramref name="productId"/>, <paramref name="featureString"/>, and <paramref name="currentUserId"/>.
        /// </summary>
        /// <param name="productId">The product id to check for a matching entry in Ula Log Cache.</param>
        /// <param name="featureString">THhe feature string to check for a matching entry in Ula Log Cache.</param>
        /// <param name="currentUserId">The user id to check for a matching entry in Ula Log Cache.</param>
        /// <returns>The<see cref="LicenseStatus"/>.</returns>
        LicenseStatus GetProductsLastLicenseStatus(int productId, string featureString, Guid currentUserId);

        /// <summary>
        /// Tells whether the offline grace period has already begun for the product and user in
        /// this session.
        /// </summary>
        bool HasOfflineGracePeriodStarted(SessionContext context);

        /// <summary>
        /// Sets the product allowed status for special  <see cref="UserState"/>
        /// </summary>
        /// 
        /// <param name="prodStatus">The <see cref="LicenseStatus"/>.</param>
        /// <returns>The<see cref="LicenseStatus"/>.</returns>
        LicenseStatus HandleProductStatusNotAllowed(PolicyHelper.LicenseStatus prodStatus);

        /// <summary>
        /// Provide a <see cref="LicenseStatus"/> for a given <see cref="Policy"/>.
        /// </summary>
        /// <param name="policy">The <see cref="Policy"/> for which to get the <see cref="LicenseStatus"/>.</param>
        /// <returns>The <see cref="LicenseStatus"/>.</returns>
        LicenseStatus IsOfflineUsageAllowed(Policy policy, SessionContext context, bool checkLogs = true);

        /// <summary>
        /// Checks whether logs are sucessfully sent and if within grace period
        /// </summary>
        /// <param name="gracePeriod">The policy's grace period.</param>
        /// <returns>Whether usage allowd or not.</returns>
        LicenseStatus IsLogSendOk(int gracePeriod, SessionContext context);

        /// <summary>
        /// GetDaysUntilDisabled
        /// </summary>
        /// <param name="productId">Product ID</param>
        /// <param name="features">Feature String</param>
        /// <param name="imsId">IMS Id</param>
        /// <returns>Number of days for policy to be disabled.</returns>
        int GetDaysUntilDisabled(int productId, string features, Guid imsId);

    }
}
