/*
 * Holds configuration key names for the entitlement services and default base URLs for the search
 * and policy services, all as public static fields that any code can reassign.
 */
namespace Bentley.Entitlement.Gateway.Client
{
	 public class BuddiKeys
    {
        public static string EntitlementPolicyBaseUrl = "EntitlementPolicyService.BaseUrl";

        public static string EntitlementSearchServiceUrl = "EntitlementSearchService.Url";

		public static string EntitlementPolicyServiceRP = "EntitlementPolicyService.RP";
    }

    public class BuddiDefaultUrls
    {
        public static string EntitlementSearchServiceUrl = "https://policy-host.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/";

		public static string EntitlementPolicyBaseUrl = "https://policy-host.example/Bentley.Entitlement.PolicyService/PolicySvcWebApi/";
    }
}
