/*
 * Describes one restricted download as a type, a product id and a version.
 */
namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class RestrictedDownloadsResponse
    {
        public string DownloadType { get; set; }
        public int ProductId { get; set; }
        public string Version { get; set; }
    }
}
