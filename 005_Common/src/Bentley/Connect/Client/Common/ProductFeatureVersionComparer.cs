using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// This is used to compare our products.
    /// </summary>
    public class ProductFeatureVersionComparer : IEqualityComparer<Product>
    {
        /// <summary>
        /// Check for whether or not two products are equal.
        /// </summary>
        /// <param name="x">The first product.</param>
        /// <param name="y">The second product.</param>
        /// <returns>Yes if the two products are considered equal, no otherwise.</returns>
        public bool Equals(Product x, Product y)
        {
            if (Object.ReferenceEquals(x, y)) return true;

            // Check whether any of the compared objects is null.
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            // Check whether the ids, features and versions are equal.
            bool result = (x.ID == y.ID) && (x.Features == y.Features) && (x.Version == y.Version);

            return result;
        }

        /// <summary>
        /// This is used to generate a hash for the given object.
        /// </summary>
        /// <param name="product">The product object.</param>
        /// <returns>A hash code.</returns>
        public int GetHashCode(Product product)
        {
            //Check whether the object is null
            if (Object.ReferenceEquals(product, null)) return 0;

            //Get hash code for the ID field if it is not null.
            int hashProductID = product.ID == null ? 0 : product.ID.GetHashCode();

            //Get hash code for the Features field if it is not null.
            int hashProductFeatures = product.Features == null ? 0 : product.Features.GetHashCode();

            //Get hash code for the Version field if it is not null.
            int hashProductVersion = product.Version == null ? 0 : product.Version.GetHashCode();

            //Calculate the hash code for the product.
            return hashProductID ^ hashProductFeatures ^ hashProductVersion;
        }
    }
}
