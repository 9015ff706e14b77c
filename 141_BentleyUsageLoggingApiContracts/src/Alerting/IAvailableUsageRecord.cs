/*
 * A per-product usage entry pairing current and maximum counts with an alert mode, keyed by
 * country, product and feature string.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public interface IAvailableUsageRecord
    {
        string CountryIso { get; set; }
        int ProductId { get; set; }

        string FeatureString { get; set; }

        int CurrentCount { get; set; }
        int MaxCount { get; set; }
        AvailableUsageResponseAlertMode AlertMode { get; set; }
    }
}
