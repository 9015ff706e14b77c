/*
 * Test request data for creating an iTwin license for an ultimate, country and product.
 */
using System;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class CreateITwinLicenseTestRequestData
    {
        public string UltimateId { get; set; }
        public string CountryIso { get; set; }
        public int ProductID { get; set; }
        public string FeatureString { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Nullable, so a license can be created without a project reference.
        /// </summary>
        public Guid? ProjectIdReference { get; set; }
    }
}
