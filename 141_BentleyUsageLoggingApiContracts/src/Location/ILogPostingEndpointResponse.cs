namespace Bentley.UsageLogging.ApiContracts.Location
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contains information about whether a batch/confirmation operation succeeded or failed
    /// </summary>
    public interface ILogPostingEndpointResponse
    {
        /// <summary>
        /// Gets or sets the status of the request.
        /// </summary>
        LogPostingEndpointRequestStatus Status { get; set; }

        /// <summary>
        /// Gets or sets a detail message about the status
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets the endpoint type.
        /// </summary>
        string EndpointType { get; set; }

        /// <summary>
        /// Gets or sets the endpoint uri to which to post the logs, if status is success. If status is failure, this will be an empty string.
        /// </summary>
        string EndpointUri { get; set; }

        /// <summary>
        /// Gets or sets the TTL of the endpoint.
        /// </summary>
        TimeSpan EndpointTtl { get; set; }

        /// <summary>
        /// Gets or sets a dictionary of endpoint details.
        /// </summary>
        IDictionary<string, string> EndpointDetails { get; set; }
    }
}
