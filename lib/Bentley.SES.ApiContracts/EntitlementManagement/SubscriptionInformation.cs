namespace Bentley.SES.ApiContracts.EntitlementManagement
{
    /// <summary>
    /// Subscription details of an ultimate in a country, as the entitlement management service returns them.
    /// </summary>
    public class SubscriptionInformation
    {
    }
}
