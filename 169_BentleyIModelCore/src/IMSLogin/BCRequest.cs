/*
 * Builds and sends HTTP requests. The two convenience overloads turn their body into a byte array
 * and pass it to the byte-array overload. That overload sets the method, user agent, proxy and
 * headers, writes any body, and hands the request to BCResponse, whose constructor obtains the
 * response.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Web;

namespace Bentley.IModel.Core.IMSLogin
    {
	/// <summary>
	/// This class encapsulates all of the HTTP requests made by the application
	/// </summary>
	class BCRequest
		{
		/// <summary>
		/// Passing a typed null byte array selects the byte-array overload; a bare null would be
		/// ambiguous between the string and byte-array versions.
		/// </summary>
		internal BCResponse request ( String url )
			{
			byte[] post = null;
			return request( url, post, null, null );
			}
		internal BCResponse request ( String url, string post = null, string method = null, Dictionary <String, String> headers = null )
			{
			byte[] postData = null;
			if ( post != null )
				postData = new System.Text.UTF8Encoding().GetBytes( post );
			return request( url, postData, method, headers );
			}
		internal BCResponse request ( String url, Byte[] post = null, string method = null, Dictionary <String, String> headers = null )
			{
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create( url );
			// A null method becomes GET when there is no body and POST when there is one, even an
			// empty one.
			if ( method == null )
				method = ( post == null ) ?  "GET" : "POST";
			webRequest.Method = method;

			webRequest.UserAgent = "Bentley-Desktop-i-model-SDK/01.00" + IModelApplication.UserAgentComment;

			if ( !String.IsNullOrWhiteSpace( IModelApplication.ProxyServer ) )
				{
				WebProxy webProxy = new WebProxy( IModelApplication.ProxyServer );
				webProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				webRequest.Proxy = webProxy;
				}
			else if ( IModelApplication.WebProxy != null )
				webRequest.Proxy = IModelApplication.WebProxy;

			if ( headers != null )
				{
				foreach ( var entry in headers )
					{
					// Content-Type and Content-Length go through properties because HttpWebRequest
					// rejects them in Headers.Add.
					switch ( entry.Key )
						{
						case "Content-Type":
							webRequest.ContentType = entry.Value;
							break;
						case "Content-Length":
							webRequest.ContentLength = long.Parse( entry.Value );
							break;
						case "Range":
							var range = entry.Value;
							// Only the start of the range is used. For "bytes=500-999", '=' is at
							// 5 and '-' at 9, so Substring(6, 3) yields 500 and AddRange(500)
							// requests from byte 500 to the end.
							long start = long.Parse( range.Substring( range.IndexOf( '=' ) + 1, range.IndexOf( '-' ) - range.IndexOf( '=' ) - 1 ) );
							webRequest.AddRange( start );
							break;
						default:
							webRequest.Headers.Add( entry.Key, entry.Value );
							break;
						}
					}
				}

			if ( post != null && post.Length > 0 )
				{
				using ( Stream reqStream = webRequest.GetRequestStream() )
					reqStream.Write( post, 0, post.Length );
				}

			return new BCResponse( webRequest );
			}
		}
    }
