/*
 * Carries HTTP failure details (status code, request URI and optionally the response body)
 * alongside an exception message, and preserves them across binary serialization. Constructors
 * that take an HttpResponseMessage copy its status and request URI through
 * InitUlasClientException. GetObjectData and the protected serialization constructor write and
 * read the same three named entries.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Bentley.UsageLogging.Client
{
    [Serializable]
    public class UlasClientException : Exception
    {
        /// <summary>
        /// These are set only inside this class; the message-only constructors leave them at
        /// defaults (status 0, null URI, null content).
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }
        public Uri RequestUri { get; private set; }
        public string ResponseContent { get; private set; }

        public UlasClientException() : base() { }
        public UlasClientException(string message) : base(message) { }
        public UlasClientException(string message, HttpResponseMessage responseMessage) : base(message)
        {
            InitUlasClientException(responseMessage);
        }
        public UlasClientException(string message, HttpResponseMessage responseMessage, string responseContent) : base(message)
        {
            InitUlasClientException(responseMessage);
            ResponseContent = responseContent;
        }

        /// <summary>
        /// The response must not be null, since StatusCode is read from it directly; a response
        /// without a RequestMessage leaves RequestUri null.
        /// </summary>
        private void InitUlasClientException(HttpResponseMessage response)
        {
            StatusCode = response.StatusCode;
            RequestUri = response.RequestMessage?.RequestUri;
        }

        // Serilialization / deserialization
        protected UlasClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Entry names and types must match GetObjectData: StatusCode is stored as an int and
            // RequestUri as a string, rebuilt into a Uri only when present.
            StatusCode = (HttpStatusCode)info.GetInt32("StatusCode");
            var requestUri = info.GetString("RequestUri");
            RequestUri = requestUri == null ? null : new Uri(requestUri);
            ResponseContent = info.GetString("ResponseContent");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("StatusCode", (int)StatusCode);
            info.AddValue("RequestUri", RequestUri?.ToString(), typeof(string));
            info.AddValue("ResponseContent", ResponseContent, typeof(string));
            base.GetObjectData(info, context);
        }


    }
}
