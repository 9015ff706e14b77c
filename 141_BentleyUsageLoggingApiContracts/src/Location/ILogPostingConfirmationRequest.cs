namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// Interface describing a request to the location service for confirming a log posting
    /// </summary>
    public interface ILogPostingConfirmationRequest
    {
        /// <summary>Gets or sets the ultimate id.</summary>
        long UltimateId { get; set; }

        /// <summary>Gets or sets the product id.</summary>
        int ProductId { get; set; }

        /// <summary>Gets or sets the client id = device id for the log</summary>
        string ClientId { get; set; }

        /// <summary>
        /// Gets or sets (optional) language that is passed to the necessary services as query parameter.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the endpoint type.
        /// </summary>
        string EndpointType { get; set; }

        /// <summary>
        /// Gets or sets the endpoint Uri to from where the endpoint type can be resolved
        /// </summary>
        string EndpointUri { get; set; }
    }
}
