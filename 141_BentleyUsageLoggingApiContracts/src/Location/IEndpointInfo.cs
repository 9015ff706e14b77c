namespace Bentley.UsageLogging.ApiContracts.Location
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contains information regarding the endpoint to which to post usage/feature logs, plus metadata.
    /// </summary>
    public interface IEndpointInfo
    {
        /// <summary>
        /// Gets or sets the endpoint URI to which to post the logs, if status is success. If status is failure, this will be an empty string.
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
