using System;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// This API contract is used to request override entitlement for other users
    /// </summary>
    public class OverrideDetails
    {
        /// <summary>
        /// Get or Set the principal Id(person, group, application or site)
        /// </summary>
        public Guid? PrincipalId { get; set; }

        /// <summary>
        /// Get or Set the User Id
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Get or Set the CountryIso, get only for search-all
        /// </summary>
        public string CountryIso { get; set; }

        /// <summary>
        /// Get or Set the UltimateSAPId
        /// </summary>
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Get or Set the Flag to indicate if we need to wait to return the latest seat availability or can we return the cached values
        /// </summary>
        public bool WaitForUpdate { get; set; }

        /// <summary>
        /// Get or Set the RequestId
        /// </summary>
        public Guid RequestId { get; set; }
    }
}
