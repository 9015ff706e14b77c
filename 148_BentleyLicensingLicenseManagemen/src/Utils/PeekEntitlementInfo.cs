namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>A product asked about without starting it, and the licence type found for it.</summary>
    public class PeekEntitlementInfo
    {
        public int ProductId { get; set; }
        public string Features { get; set; }
        public string Version { get; set; }

        /// <summary>Null until the product has been looked up.</summary>
        public LicenseType? LicenseType { get; set; }
    }
}
