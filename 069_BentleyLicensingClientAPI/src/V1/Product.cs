using System;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// COM-visible product record. The GUID and ProgId are what registered COM clients bind to.
    /// </summary>
    [GuidAttribute("697B0131-344F-4843-80F4-4E0BDCC083F3")]
    [ComVisible(true)]
    [ProgId("API.V1.Product")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Product : IProduct
    {
        /// <summary>
        /// Always stored in lowercase, so comparisons are case-insensitive. For example, "ABC" is
        /// stored as "abc".
        /// </summary>
        private string _featureString;

        /// <summary>
        /// Product ID 
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// FeatureString  for the product
        /// </summary>
        public string FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

        /// <summary>
        /// Version number of the product
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Name of the product
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// License status of the product
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Format example: Product[1000,'abc',1.0,Name]. Status is left out.
        /// </summary>
        public override string ToString()
        {
            return $"Product[{Id},'{FeatureString}',{Version},{Name}]";
        }
    }
}
