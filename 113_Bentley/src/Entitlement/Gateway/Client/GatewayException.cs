using System;
using System.Net;
using System.Net.Http;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// A failed entitlement gateway call: the HTTP status, the request URI and the response body, when there is one.
    /// </summary>
    [Serializable]
    public class GatewayException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }
        public Uri RequestUri { get; private set; }
        public string ResponseContent { get; private set; }

        public GatewayException(string message, HttpResponseMessage response, string responseContent = null) : base(message)
        {
            StatusCode = response.StatusCode;
            RequestUri = response.RequestMessage?.RequestUri;
            ResponseContent = responseContent;
        }
    }
}
