/*
 * Holds an immutable product id and name pair, clamping negative ids to zero and replacing a null
 * name with an empty string.
 */
using System.Data.SqlClient;

namespace Bentley.Licensing.LicenseManagement
{
    internal struct ProductNameCacheInfo
    {
        public int Id { get; }
        public string Name { get; }
        public ProductNameCacheInfo(int productId, string name)
        {
            Id = productId < 0 ? 0 : productId;
            Name = name ?? string.Empty;
        }
    }
}
