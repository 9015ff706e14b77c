namespace Bentley.Entitlement.ApiContracts.Search
{

    /// <summary>
    /// Product data for entitlements used in Policy Service insert/update/delete
    /// </summary>
    public class ProductData
    {
        /// <summary>
        /// Same shape as PBAProductData minus SecurableId; public fields, not properties, so
        /// attribute-based tooling may treat them differently.
        /// </summary>
        public string ProductID;
        /// <summary>
        /// Entitlements product name
        /// </summary>
        public string ProductName;
        /// <summary>
        /// Entitlements product feature string
        /// </summary>
        public string FeatureString;
    }
}
