/*
 * Row shape for realtime usage reports; it is the constraint on the result type of
 * IRealtimeReportUsageByUltimateCountryResponse.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public interface IRealTimeUsageRecord
    {
        int ProductId { get; set; }
        string ProductName { get; set; }
        int InUse { get; set; }
        int Notify { get; set; }
        string Alert { get; set; }
        bool NotifyEnabled { get; set; }
        string Licenses { get; set; }
        string FeatureString { get; set; }
    }
}
