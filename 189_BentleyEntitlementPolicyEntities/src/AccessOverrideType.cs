/*
 * Levels at which access overrides apply, numbered 1 to 4.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum AccessOverrideType
    {
        User = 1,
        EntitlementGroup = 2,
        Ultimate = 3,
        DefaultUltimate = 4
    }
}
