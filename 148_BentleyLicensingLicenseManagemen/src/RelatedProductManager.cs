/*
 * Keeps products in groups of related products and merges any existing groups that share a member
 * with a newly added group. Products match by Id and by a case-insensitive feature string through
 * the nested comparer. AddRelatedProducts rebuilds the list of groups while holding a lock on the
 * list. TryGetRelatedProducts holds the same lock while it finds the group that contains a given
 * product.
 */
using Bentley.Licensing.LicenseManagement.Interfaces;

using Common.Logging;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Licensing.LicenseManagement
{
    public class RelatedProductManager : IRelatedProductManager
    {
        public class ProductComparer : IEqualityComparer<Product>
        {
            public bool Equals(Product lhs, Product rhs)
            {
                return CheckEquals(lhs, rhs);
            }

            /// <summary>
            /// A null lhs matches only a null rhs. Feature strings compare ignoring case, and null
            /// counts as empty, so null and "" match.
            /// </summary>
            public bool CheckEquals(Product lhs, Product rhs)
            {
                if (lhs == null)
                {
                    return rhs == null;
                }
                else if (lhs.Id == rhs.Id)
                {
                    return String.Compare(lhs.FeatureString ?? string.Empty, rhs.FeatureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) == 0;
                }
                return false;
            }

            public int GetHashCode(Product obj)
            {
                if (obj == null)
                {
                    return 0;
                }
                // Uses the same rules as CheckEquals, with a case-insensitive hash and null hashed
                // as empty, so matching products get equal hashes.
                return obj.Id.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FeatureString ?? string.Empty);
            }
        }

        private static ILog Logger = LogManager.GetLogger<RelatedProductManager>();
        /// <summary>
        /// Each dictionary is one group used as a set, and its byte values are never read. Its keys
        /// use Product's own equality, not ProductComparer.
        /// </summary>
        private List<ConcurrentDictionary<Product, byte>> _relatedProducts;

        public RelatedProductManager()
        {
            _relatedProducts = new List<ConcurrentDictionary<Product, byte>>();
        }

        public void AddRelatedProducts(IEnumerable<Product> relatedProducts)
        {
            if (relatedProducts == null || relatedProducts.Count() == 0)
            {
                return;
            }

            lock (_relatedProducts)
            {
                List<int> indicesToRemove = new List<int>();

                ConcurrentDictionary<Product, byte> newProductSet = new ConcurrentDictionary<Product, byte>();

                foreach (var product in relatedProducts)
                {
                    newProductSet.TryAdd(product, 0);
                }

                // The backward walk collects indices in descending order, so removing them in that
                // order keeps the remaining indices valid. For example, with overlapping groups at
                // 1 and 3, index 3 goes first and then 1.
                for (int index = _relatedProducts.Count - 1; index >= 0; --index)
                {
                    int overlaps = _relatedProducts[index].Keys.Intersect(newProductSet.Keys, new ProductComparer()).Count();
                    if (overlaps > 0)
                    {
                        indicesToRemove.Add(index);

                        // Overlapping members are folded in. Adding {B,C} when {A,B} exists leaves
                        // one group, {A,B,C}.
                        foreach (var product in _relatedProducts[index].Keys)
                        {
                            newProductSet.TryAdd(product, 0);
                        }
                    }
                }

                foreach (var index in indicesToRemove)
                {
                    _relatedProducts.RemoveAt(index);
                }

                _relatedProducts.Add(newProductSet);
            }
        }

        public bool TryGetRelatedProducts(int productId, string featureString, out List<Product> relatedProducts)
        {
            // Assigned first so the out list is non-null on every path, including the catch.
            relatedProducts = new List<Product>();

            Product primaryProduct = new Product
            {
                Id = productId,
                FeatureString = featureString
            };

            try
            {
                // The same lock as AddRelatedProducts guards the lookup. SingleOrDefault throws if
                // more than one group holds the product, which the catch logs.
                ConcurrentDictionary<Product, byte> productSet;
                lock (_relatedProducts)
                {
                    productSet = _relatedProducts.SingleOrDefault(set => set.Keys.Contains(primaryProduct, new ProductComparer()));
                }
                if (productSet?.Keys != null)
                {
                    relatedProducts = productSet.Keys.ToList();
                }
            }
            catch
            {
                Logger.Error("GetRelatedProducts - multiple related product sets found when only one expected");
            }

            // The result includes the queried product itself. It is false when no group holds the
            // product or when the lookup threw.
            return relatedProducts.Count() > 0;
        }
    }
}
