using System.Linq;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>Alert levels a policy carries in its default qualifiers.</summary>
    public static class HelperUtil
    {
        /// <summary>The highest "AlertSeverity" among the policy's qualifiers; 0 when none.</summary>
        public static int GetAggregateAlertResolutionSeverity(Policy policy)
        {
            return policy?.DefaultQualifiers?
                .Where(q => q.Name == "AlertSeverity")
                .Select(q => int.TryParse(q.Value, out var severity) ? severity : 0)
                .DefaultIfEmpty(0).Max() ?? 0;
        }

        /// <summary>True when the policy marks the user's usage as above its alert threshold.</summary>
        public static bool IsUsageAboveAlertThreshold(Policy policy)
        {
            var value = policy?.DefaultQualifiers?.FirstOrDefault(q => q.Name == "UsageAboveAlertThreshold")?.Value;
            return bool.TryParse(value, out var above) && above;
        }
    }
}
