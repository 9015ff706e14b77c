namespace Bentley.UsageLogging.ApiContracts.Common
{
    using System;

    /// <summary>
    /// General http api that returns a result, message, and response model.
    /// </summary>
    public partial class ApiResponseResult<TResult, TStatus>
    {
        /// <summary>
        /// The status returned from the endpoint.
        /// </summary>
        public TStatus StatusCode { get; set; }

        /// <summary>
        /// Request tracing fields sent with the response: trace id, span id, version and flags.
        /// </summary>
        public RequestTracing Traceparent { get; set; }
    }

    /// <summary>
    /// Holds trace context for correlating a response with its request.
    /// </summary>
    public class RequestTracing
    {
        public string TraceId { get; set; }

        public string SpanId { get; set; }

        public string Version { get; set; }

        public string Flags { get; set; }
    }

    /// <summary>
    /// NotFound is kept separate from Failure so callers can tell a missing item from an error.
    /// </summary>
    public enum ApiResponseStatus
    {
        Success = 0,

        // ReSharper disable once InconsistentNaming
        Failure = -1,

        NotFound = -2
    }
}
