/*
 * Kinds of policy refresh request, numbered 1 to 4.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum RefreshPolicyRequestType
    {
        GetPolicy = 1,
        GetOnBehalfOfPolicy = 2,
        GetPolicyWithAccessKey = 3,
        GetOnBehalfOfPolicyTokenWithAccessKeyAsync = 4
    }
}
