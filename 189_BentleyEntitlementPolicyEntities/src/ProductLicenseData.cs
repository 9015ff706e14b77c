/*
 * Plain carrier for one product's license data: its id, name, feature string, license status text
 * and quantity.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public class ProductLicenseData
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string FeatureString { get; set; }
        public string LicenseStatus { get; set; }
        public int Quantity { get; set; }
    }
}
