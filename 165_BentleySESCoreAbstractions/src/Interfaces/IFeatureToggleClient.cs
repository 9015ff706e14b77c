/*
 * Reports whether a named feature is on, either without user context or for one ultimate.
 */
namespace Bentley.SES.Core.Abstractions.Interfaces
{
    public interface IFeatureToggleClient
    {
        bool AnonymousFeatureStatus(string featureName, bool defaultValue);

        bool UltimateFeatureStatus(long ultimateSapId, string featureName, bool defaultValue);
    }
}
