namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// This interface describes a request to the location service for log posting.
    /// </summary>
    public interface ILogPostingEndpointRequest
    {
        /// <summary>
        /// Gets or sets the ultimate id.
        /// </summary>
        long UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the client id = device id. This id should be logged in all log packages.
        /// </summary>
        string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the language that is passed to necessary services as query parameter.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the kind of log posting to which the endpoint will be returned.
        /// </summary>
        UsageLogType LogType { get; set; }

        /// <summary>
        /// Gets or sets the type of endpoint requested (realtime/batchcheckin).
        /// </summary>
        UsageLoggingEndpointType EndpointType { get; set; }
    }
}
