/*
 * Access outcomes are numbered 1 to 8, so the default value 0 names no member.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum AccessKind
    {
        Allowed = 1,
        Maybe = 2,
        Denied = 3,
        TrialExpired = 4,
        AvailableForTrial = 5,
        Grant = 6,
        Free = 7,
        Reduced = 8
    }
}
