/*
 * Carries a practitioner capping flag and an optional license identifier.
 */
using System;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class PractitionerCappingResponse
    {
        public bool PractitionerCapping { get; set; }
        /// <summary>
        /// Nullable, so it may hold no identifier.
        /// </summary>
        public Guid? PracitionerLicenseId { get; set; }
    }
}
