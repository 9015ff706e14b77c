namespace Bentley.Entitlement.ApiContracts.Search
{

    /// <summary>
    /// PBA data for entitlements used in Policy Service insert/update/delete
    /// </summary>
    public class PBAProductData
    {
        /// <summary>
        /// eCommerce product id carried as a string; the sibling ProductData repeats these fields
        /// but has no SecurableId.
        /// </summary>
        public string ProductID;
        /// <summary>
        /// PBA product name
        /// </summary>
        public string ProductName;
        /// <summary>
        /// PBA product feature string
        /// </summary>
        public string FeatureString;
        /// <summary>
        /// Products Securable Id
        /// </summary>
        public string SecurableId;
    }
}
