/*
 * The alerting result that IPolicy.UseAlerting returns for a product and feature.
 */
namespace Bentley.Licensing.LicenseManagement
{
    public enum UseAlertingStatus 
    {
        Disabled = 0,
        Alert = 1,
        Block = 2,
        Unknown = 3,
        NotApplicable = 4
    }
}
