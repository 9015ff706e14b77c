/*
 * Two entitlement outcomes with explicit values, Denied -2 and Allowed 1.
 */
namespace Bentley.SES.Core.Abstractions.Models
{
    public enum EntitlementSetting
    {
        Denied = -2,
        Allowed = 1
    }
}
