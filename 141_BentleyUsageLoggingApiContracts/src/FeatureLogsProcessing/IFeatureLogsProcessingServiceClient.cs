namespace Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing
{
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// Service for feature log-related processing (i.e. conversion, verification).
    /// </summary>
    public interface IFeatureLogsProcessingServiceClient
    {
        /// <summary>
        /// Launches conversion of feature logs. Retained for backwards-compatibility.
        /// </summary>
        /// <remarks>
        /// This call is equivalent to <see cref="ProcessDeployedLogs"/>.
        /// </remarks>
        Task<HttpResponseMessage> ProcessFeatureLogs(FeatureLogsConversionSettings settings);

        /// <summary>
        /// Launches conversion of deployed logs (to the SelectServer).
        /// </summary>
        Task<HttpResponseMessage> ProcessDeployedLogs(DeployedLogsConversionSettings settings);

        /// <summary>
        /// Starts verification of blobs in the current hour, up to the current time.
        /// </summary>
        Task<FeatureLogVerificationResponse> VerifyHourlyEnumeration();

        /// <summary>
        /// Verifies hourly enumerations that were created based on blob creation dates in the current hour.
        /// </summary>
        Task<FeatureLogVerificationResponse> VerifyHourlyEnumerationByBlob();

        /// <summary>
        /// Verifies the enumeration of blobs for a specific hour.
        /// </summary>
        /// <remarks>
        /// When processing log segments, a special SQL Data Warehouse table is used to keep track of
        /// which blobs were processed in a specific hour. This call compares the list of blobs for
        /// that hour with the recorded list, and reports any missing/extra files.
        /// </remarks>
        Task<FeatureLogVerificationResponse> VerifyEnumerationForHour(FeatureLogsVerificationSettings verificationSettings);

        /// <summary>
        /// Verifies the outputs (i.e. conversion results) for the current hour, up to the current time.
        /// </summary>
        Task<FeatureLogVerificationResponse> VerifyHourlyConversion();

        /// <summary>
        /// Verifies the segment conversion results for the current hour, up to the current time.
        /// </summary>
        Task<FeatureLogVerificationResponse> VerifyHourlyConversionBySegment();

        /// <summary>
        /// Verifies the conversion results for a specific hour.
        /// </summary>
        /// <remarks>
        /// First lists all blobs in the input, then lists all blobs in the output, then compares
        /// the two lists and reports something's wrong. Should only be used as a last resort
        /// because of the amount of time required.
        /// </remarks>
        Task<FeatureLogVerificationResponse> VerifyConversionForHour(FeatureLogsVerificationSettings verificationSettings);

        /// <summary>
        /// Issue ping to web app service client.
        /// </summary>
        HttpResponseMessage Ping();
    }
}
