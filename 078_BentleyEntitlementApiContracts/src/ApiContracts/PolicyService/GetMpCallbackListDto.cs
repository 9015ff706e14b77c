/*
 * Plain holder for a product name, id and feature string plus an email, with no serialization
 * attributes.
 */
namespace ApiContracts.PolicyService
{
    public class GetMpCallbackListDto
    {
        public string ProductName { get; set; }
        public string Email { get; set; }
        public int ProductId { get; set; }
        public string FeatureString { get; set; }
    }
}
