/*
 * How enterprise policy data was supplied; values step by ten.
 */
namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public enum EnterprisePolicyDataInputType
    {
        FirstTime = 0,
        Manual = 10,
        Automatic = 20,
    }
}
