/*
 * License states: negative values mean denial, and zero means no license.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum LicenseStatus
    {
        NoLicense = 0,
        Allowed = 1,
        AllowedTrial = 2,
        AvailableForTrial = 3,
        AllowedEvaluation = 4,
        Denied = -1,
        DeniedTrial = -2,
        Active = 5,
        ActiveUnassigned = 6,
        ActiveVisaTrial = 7
    }
}
