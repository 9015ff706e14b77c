using System.Collections.Generic;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Represents a manager of the <see cref="Product"/> related to given product information.
    /// </summary>
    public interface IRelatedProductManager
    {
        /// <summary>
        /// Adds a collection of related products.
        /// </summary>
        /// <param name="relatedProducts">A collection of related products.</param>
        void AddRelatedProducts(IEnumerable<Product> relatedProducts);

        /// <summary>
        /// Attempts to get the <see cref="Product"/> related to passed in information.
        /// </summary>
        /// <param name="productId">A product's product id.</param>
        /// <param name="featureString">A product's feature string.</param>
        /// <param name="relatedProducts">The <see cref="Product"/> related to given product information.</param>
        /// <returns>Whether related products for the passed in information exists or not.</returns>
        bool TryGetRelatedProducts(int productId, string featureString, out List<Product> relatedProducts);
    }
}
