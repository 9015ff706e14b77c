using Bentley.Select.Shareable;
using Common.Logging;
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Extensibility.Contracts;
using System.IdentityModel.Tokens;
using System.Text;
using System.Xml;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client.Extensibility
{
    /// <summary>
    /// Class that exposes partial Stable client functionality to extensions
    /// </summary>
    [Export(typeof(IExposedBentleyClientFunctionality))]
    public class BentleyClientConsumablePart : IExposedBentleyClientFunctionality
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(BentleyClientConsumablePart));

        /// <summary>
        /// defines how extensions interact with the link service. Extension
        /// developers can send HTTP requests through this interface.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public HttpResponseMessage ProcessRequest(HttpRequestMessage request)
        {
            // Every call builds a new client with logging enabled, so each extension request is
            // logged and carries the current user's token and user agent.
            var client = GetClient(true);
            // Blocks on the async send through .Result. The calling thread waits for the full
            // response, and a failure comes back wrapped in an AggregateException.
            var appResponse = client.SendAsync(request).Result;
            return appResponse;
        }

        /// <summary>
        /// Gets a HTTP helper to get information from the link service
        /// The content type of requests and responses is json by default after
        /// calling this method.
        /// </summary>
        /// <param name="logBaseHttpRequests">
        /// Specify whether logging of base HTTP requests should be enabled.
        /// Default is false. The Bentley.Connect.Client extension handles base
        /// HTTP requests on behalf of all the extensions.
        /// </param>
        /// <returns></returns>
        protected HttpClient GetClient(bool logBaseHttpRequests)
        {
            HttpClient client = logBaseHttpRequests
                ? new HttpClient(new HttpClientLoggingHandler(new HttpClientHandler()))
                : new HttpClient();

            // The token is serialized to XML, UTF-8 encoded and then base64 encoded behind a
            // "Token " prefix. A null token serializes to null, and GetBytes then throws before
            // any header is added.
            string authHeader = $"Token {Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(SerializeToken(Manager.GetManager().UserManager.WSGSecurityToken)))}";
            // These headers are set on the client, so they apply to every request it sends,
            // including the one passed to ProcessRequest.
            client.DefaultRequestHeaders.Add("Authorization", authHeader);
            client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());

            return client;
        }

        /// <summary>
        /// Generate SAML token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private string SerializeToken(SecurityToken token)
        {
            // A missing token gives null rather than an empty string; the caller must handle that.
            if (null == token)
                return null;
            string storedToken;
            // XML-backed tokens keep their original markup. Any other token type is written by the
            // default handler collection, which throws for types it has no handler for.
            if (token is GenericXmlSecurityToken)
                storedToken = new System.IO.StringReader((token as GenericXmlSecurityToken).TokenXml.OuterXml).ReadToEnd();
            else
            {
                var stringBuilder = new StringBuilder();
                var writer = XmlWriter.Create(stringBuilder);
                System.IdentityModel.Tokens.SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection().WriteToken(
                    writer,
                    token
                );
                // Without this flush the builder can still be missing buffered output when it is
                // read.
                writer.Flush();
                storedToken = stringBuilder.ToString();
            }
            return storedToken;
        }
    }
}
