/*
 * Holds three mode strings; the setters are public static, so reassigning one changes it
 * process-wide.
 */
namespace Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing
{
    public static class BatchProcessingModes
    {
        public static string Hourly { get; set; } = "hourly";
        public static string Bulk { get; set; } = "bulk";
        public static string Force_Bulk { get; set; } = "force_bulk";
    }
}
