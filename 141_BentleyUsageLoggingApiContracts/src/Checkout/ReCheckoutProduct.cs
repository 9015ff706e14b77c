using System;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Checkout Product with (existing) policy id that is used for recheckout.
    /// </summary>
    public class ReCheckoutProduct: CheckoutProduct
    {
        /// <summary>
        /// Gets or sets the associated policy id.
        /// </summary>
        public Guid PolicyId { get; set; }

        /// <summary>
        /// Helper method that returns this object as a CheckoutProduct.
        /// </summary>
        /// <returns>Returns this object as a CheckoutProduct.</returns>
        public CheckoutProduct AsCheckoutProduct()
        {
            // Builds a new base-type instance so PolicyId is dropped; callers that need the plain
            // product shape get only the four copied members, and any member added to
            // CheckoutProduct later must be added here too.
            return new CheckoutProduct()
            {
                ActiveCheckoutCount = this.ActiveCheckoutCount,
                FeatureString = this.FeatureString,
                ProductId = this.ProductId,
                Version = this.Version
            };
        }
    }

}
