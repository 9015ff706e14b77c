/*
 * Sits in an HttpClient handler chain in front of innerHandler. SendAsync reads the request body
 * as text and logs it at Trace, awaits the inner handler, then reads and logs the response body.
 * The finally block logs the end at Debug even when sending throws or is cancelled.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Logs each request (method, address, body) before sending it and the response body after.
    /// </summary>
    public class HttpClientLoggingHandler : DelegatingHandler
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(HttpClientLoggingHandler));

        public HttpClientLoggingHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Content is null for a request without a body, and null is then passed as the logged
            // body.
            string body = request.Content != null ? await request.Content.ReadAsStringAsync() : null;
            s_logger.TraceFormat("Request: Method {0}, RequestUri {1}, Body {2}", request.Method, request.RequestUri, body);
            try
            {
                HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
                if (response.Content != null)
                    s_logger.TraceFormat("Response: [{0}]", await response.Content.ReadAsStringAsync());
                return response;
            }
            finally
            {
                s_logger.DebugFormat("End Request: [{0}]", request.RequestUri);
            }
        }
    }
}
