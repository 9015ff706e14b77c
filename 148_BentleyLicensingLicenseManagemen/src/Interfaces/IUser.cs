using System;
using System.Security.Claims;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Contract for a <see cref="ClaimsPrincipal"/>.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Attempt to get the IMS Id from the set of claims.
        /// </summary>
        /// <param name="imsId">The IMS Id associated with the claims.</param>
        /// <returns>Whether getting the IMS Id succeeded.</returns>
        bool TryGetImsId(out Guid imsId);
    }
}
