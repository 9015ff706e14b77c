namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// Provides a set of commonly used constants.
    /// </summary>
    public static class MySelectConstants
    {
        /// <summary>
        /// The Product Entitlements extended attribute name.
        /// </summary>
        /// <value>Products</value>
        public const string Products = "Products";

        /// <summary>
        /// The Solution Entitlements extended attribute name.
        /// </summary>
        /// <value>Solutions</value>
        public const string Solutions = "Solutions";

        /// <summary>
        /// The ProductCategory Entitlements extended attribute name.
        /// </summary>
        /// <value>ProductCategories</value>
        public const string ProductCategories = "ProductCategories";

        /// <summary>
        /// The client id of this client.
        /// </summary>
        public static readonly int MYSELECT_CLIENT_ID = 1805;

        /// <summary>
        /// The client login display name
        /// </summary>
        public static readonly string MYSELECT_CLIENT_DISPLAYNAME = "CONNECTION client";
    }
}
