namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    /// <summary>
    /// Adds only OrderName to the inherited practitioner fields.
    /// </summary>
    public class MarketplacePractitionerModel : PractitionerModel
    {
        /// <summary>
        /// Order/Contract Name from Marketlace swTrack
        /// </summary>
        public string OrderName { get; set; }
    }
}
