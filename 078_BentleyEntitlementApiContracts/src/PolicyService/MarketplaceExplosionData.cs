/*
 * Carries a batch of marketplace rows, each pairing a user email with one product.
 */
namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class MarketplaceExplosionData
    {
        /// <summary>
        /// Lowercase name, unlike the other properties, so name-matched serialization uses
        /// "datasets".
        /// </summary>
        public MarketplaceExplosion[] datasets { get; set; }
    }

    public class MarketplaceExplosion
    {
        public string Email { get; set; }

        public int ProductId { get; set; }

        public string FeatureString { get; set; }

        public string ProductName { get; set; }
    }
}
