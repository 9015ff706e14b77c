namespace Bentley.SES.Core.Abstractions.Models
{
    /// <summary>
    /// One product line in a checkout request, carrying the feature string used to match
    /// entitlements.
    /// </summary>
    public class ProductToCheckout
    {
        /// <summary>
        /// Product Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Feature string
        /// </summary>
        public string FeatureString { get; set; }

        /// <summary>
        /// Active Checkout counts for the product. 
        /// </summary>
        public int ActiveCheckoutCount { get; set; }

        /// <summary>
        /// Available seats for the license. 
        /// </summary>
        public bool IsFree { get; set; }
    }
}
