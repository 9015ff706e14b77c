/*
 * Checks the ProductList wrapper: requesting the server list throws LicenseClientException
 * carrying CLIENT_UNINITIALIZED and that code's message, and the local list opens with size zero
 * and no entries and is disposed by the using block.
 */
using Bentley.SelectServer.ManagedClient;
using Xunit;

namespace Bentley.SelectServer.ManagedClient.Tests
{
    /// <summary>
    /// The managed wrappers over the native licence client, whose stand-in always refuses.
    /// </summary>
    public class ProductListTests
    {
        [Fact]
        public void ServerProductListIsRefusedWithItsMessage()
        {
            var refusal = Assert.Throws<LicenseClientException>(() => new ProductList(true));
            Assert.Equal(StatusInt.CLIENT_UNINITIALIZED, refusal.GetErrorCode());
            Assert.Equal("Feature service client has not been initialized.", refusal.GetErrorMessage());
            // Building the exception from a code alone fills Message with the text for that code.
            Assert.Equal("General client error.", new LicenseClientException(StatusInt.CLIENT_ERROR).Message);
        }

        [Fact]
        public void LocalProductListStartsEmpty()
        {
            using (var list = new ProductList(false))
            {
                Assert.Equal(0u, list.GetProductListSize());
                Assert.Empty(list.GetProductList());
            }
        }
    }
}
