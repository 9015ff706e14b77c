/*
 * One product line within a checkout request. FeatureString starts as an empty string, so it is
 * non-null unless explicitly set to null.
 */
using System;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    public class CheckoutProduct
    {
        public int ProductId { get; set; }

        public long Version { get; set; }

        public string FeatureString { get; set; } = String.Empty;

        public int ActiveCheckoutCount { get; set; }
    }
}
