/*
 * Describes one iTwin license as exchanged with the front end: its validity window, product
 * identifiers and assignment and expiry flags. ITwinByProjectPatchModel derives from it without
 * adding members.
 */
using System;

/// <summary>
/// DTO between the FE app and the BE service
/// </summary>
namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class iTwinByProjectModel
    {
        public Guid iTwinLicenseId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a license need not reference a project.
        /// </summary>
        public Guid? ProjectIdReference { get; set; }

        public string CountryIso { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string FeatureString { get; set; }

        public int ProductID { get; set; }

        public string UltimateId { get; set; }

        public bool Expired { get; set; }

        public bool Assigned { get; set; }
    }
}
