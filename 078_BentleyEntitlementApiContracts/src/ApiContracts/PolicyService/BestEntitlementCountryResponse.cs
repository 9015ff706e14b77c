/*
 * Carries one string, serialized to JSON as bestEntitlementCountry.
 */
using Newtonsoft.Json;


namespace ApiContracts.PolicyService
{
    public class BestEntitlementCountryResponse
    {
        [JsonProperty(PropertyName = "bestEntitlementCountry")]
        public string BestEntitlementCountry { get; set; }
    }
}
