using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.IO.Compression;
using System.Linq;

namespace Bentley.IModel.Core.IMSLogin
	{
	class BCResponse
		{
		private Dictionary <String, String> headers;
		internal Dictionary<string, string> getHeaders ()
			{
			return headers;
			}
		private int chunk = 1048576; //bytes
		private Stream responseStream;
		private HttpStatusCode statusCode;

		internal BCResponse ( WebRequest request )
			{
			try
				{
				initFromResponse( request.GetResponse() );
				}
			catch ( WebException e )
				{
				if ( e.Response != null )
					initFromResponse( e.Response );
				}
			}

		~BCResponse ()
			{
			Close();
			}

		private void initHeaders ( WebHeaderCollection responseHeaders )
			{
			headers = new Dictionary <string, string>();
			for ( int i = 0; i < responseHeaders.Count; i++ )
				headers[ responseHeaders.Keys[ i ] ] = responseHeaders[ i ];
			}

		private void initFromResponse ( WebResponse response )
			{
			responseStream = response.GetResponseStream();

			// Status code
			statusCode = ( (HttpWebResponse)response ).StatusCode;
			initHeaders( response.Headers );
			}

		internal int getBytes ( byte[] buffer, int offset, int count )
			{
			if ( responseStream != null && responseStream.CanRead )
				return responseStream.Read( buffer, offset, count );
			return 0;
			}

		/// <summary>
		/// This will return all of the bytes in the response
		/// </summary>
		/// <returns>all the body of the response as bytes</returns>
		internal byte[] getBytes ()
			{
			if ( responseStream == null )
				return null;

			byte[] buffer = new byte[ chunk ];
			MemoryStream mStream = new MemoryStream();
			int bytesRead = -1;
			while ( bytesRead != 0 )
				{
				bytesRead = getBytes( buffer, 0, buffer.Length );
				mStream.Write( buffer, 0, bytesRead );
				}

			// We won't be reading this response anymore
			responseStream.Close();
			return mStream.ToArray();
			}

		/// <summary>
		/// This will return all of the bytes in the response
		/// </summary>
		/// <returns>all the body of the response as a string</returns>
		internal String getString ()
			{
			byte[] b = getBytes();
			if ( b == null )
				return null;

			return System.Text.Encoding.UTF8.GetString( b, 0, b.Length );
			}

		internal XmlDocument getXmlDocument ()
			{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml( getString() );
			return doc;
			}

		internal XmlElement getXmlElement ( XmlDocument xmlDocument, string elementName )
			{
			return xmlDocument.DocumentElement[ elementName ];
			}

		internal void Close ()
			{
			if ( responseStream != null )
				{
				responseStream.Close();
				}
			}

		internal System.Net.HttpStatusCode StatusCode
			{
			get { return statusCode; }
			}
		}
	}
