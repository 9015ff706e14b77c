using System.Net;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Strongly type the response to get status_code
    /// and content. It returns the response wrapped in
    /// its natural data type, along with HttpStatusCode.
    /// </summary>
    /// <typeparam name="T">Data type of the response body.</typeparam>
    public class ResponseWrapper<T>
    {
        /// <summary>
        /// Gets or sets the Content.
        /// </summary>
        public T Content { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }
    }
}
