using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;

namespace Bentley.IModel.Core
{
    /// <summary>
    /// Class for making server requests
    /// </summary>
    class BCRequest
    {
        /// <summary>
        /// Make a http/https request
        /// </summary>
        /// <param name="url">The target url</param>
        /// <returns>The data returned from the server</returns>
        internal BCResponse request(string url)
        {
            // The null must be typed as byte[] so the call binds to the byte overload rather than
            // the string one, which would be ambiguous for a bare null.
            byte[] post = null;
            return this.request(url, post);
        }

        /// <summary>
        /// Make a http/https request
        /// </summary>
        /// <param name="url">The target url</param>
        /// <param name="post">The post data</param>
        /// <param name="method">The type of http request.  If this parameter is null then "POST" is sent
        /// if the post parameter is not empty, otherwise "GET" is sent.</param>
        /// <param name="headers">Extra http headers entries to be sent.  The key of a dictionary entry is the
        /// name of the header and the value is the value of the header.</param>
        /// <returns>The data returned from the server</returns>
        internal BCResponse request(string url, string post = null, string method = null, 
            Dictionary<string, string> headers = null)
        {
            // A null post stays null so the byte overload still picks "GET"; an empty string
            // becomes an empty array, which selects "POST" but writes no body.
            byte[] bPost = null;
            if (post != null)
            {
                UTF8Encoding encoding = new UTF8Encoding();
                bPost = encoding.GetBytes(post);
            }
            return this.request(url, bPost, method, headers);
        }

        /// <summary>
        /// Make a http/https request
        /// </summary>
        /// <param name="url">The target url</param>
        /// <param name="post">The post data</param>
        /// <param name="method">
        /// The type of http request.  If this parameter is null then "POST" is sent if the post parameter is not
        /// null, otherwise "GET" is sent.
        /// </param>
        /// <param name="headers">
        /// Extra http headers entries to be sent.  The key of a dictionary entry is the name of the header and
        /// the value is the value of the header.
        /// </param>
        /// <returns>The data returned from the server</returns>
        internal BCResponse request(string url, byte[] post = null, string method = null, Dictionary<string, string> headers = null)
        {
            // The cast assumes the url has an http or https scheme; other schemes yield a
            // different WebRequest type and the cast throws.
            HttpWebRequest WebReq = (HttpWebRequest)System.Net.WebRequest.Create(url);
            if (method == null)
            {
                if (post == null)
                    method = "GET";
                else
                    method = "POST";
            }
            WebReq.Method = method;
            WebReq.UserAgent = "Bentley-Desktop-i-model-SDK/01.00" + IModelApplication.UserAgentComment;

            // proxy information
            if (!String.IsNullOrWhiteSpace(IModelApplication.ProxyServer))
            {
                WebProxy prox = new WebProxy(IModelApplication.ProxyServer);
                prox.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                WebReq.Proxy = prox;
            }
            else if (IModelApplication.WebProxy != null)
            {
                WebReq.Proxy = IModelApplication.WebProxy;
            }

            // add in any additional headers
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> kvp in headers)
                {
                    // Content-Type, Content-Length and Range are restricted headers that
                    // WebHeaderCollection rejects, so they must go through the request properties
                    // instead.
                    switch(kvp.Key)
                    {
                        case "Content-Type":
                            WebReq.ContentType = kvp.Value;
                            break;

                        case "Content-Length":
                            WebReq.ContentLength = Int64.Parse(kvp.Value);
                            break;

                        // Only the start offset is used, so a value like "bytes=500-999" requests
                        // from byte 500 to the end; the end value is dropped.
                        case "Range":
                            string range = kvp.Value;
                            // For "bytes=500-999", '=' is at 5 and '-' at 9, giving Substring(6,
                            // 3) = "500". A value without '-' or with '-' before '=' makes the
                            // length negative and throws.
                            Int64 index = Int64.Parse(range.Substring(range.IndexOf('=') + 1, range.IndexOf('-') - range.IndexOf('=') - 1));
                            WebReq.AddRange(index);
                            break;

                        default:
                            WebReq.Headers.Add(kvp.Key, kvp.Value);
                            break;

                    }
                }
            }
            
            // if there is a post to be sent, send it
            if (post != null && post.Length > 0)
            {
                using (Stream newStream = WebReq.GetRequestStream())
                {
                    newStream.Write(post, 0, post.Length);
                }
            }
 
            // The request is not sent here; BCResponse receives the prepared request.
            return new BCResponse(WebReq);
        }
        
    }
}
