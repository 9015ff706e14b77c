namespace Bentley.UsageLogging.ApiContracts.Location
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Response from resolving a bulk endpoint request.
    /// </summary>
    public interface ILogPostingBulkEndpointResponse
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
        /// Gets or sets the list of endpoint infos.
        /// </summary>
        List<EndpointInfo> EndpointInfoList { get; set; }

        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        Guid RequestId { get; set; }
    }
}
