namespace Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing
{
    /// <summary>
    /// Zero for success and negative for failure.
    /// </summary>
    public enum FeatureLogVerificationStatus
    {
        Success = 0,

        Failure = -1// ReSharper disable once InconsistentNaming
    }
}
