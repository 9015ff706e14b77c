/*
 * Sends HTTP requests for derived service clients and turns the responses into typed or negotiated
 * results. Each call goes through MakeLoggedRequest, which adds the user agent and correlation
 * headers, resolves the relative URI against serviceUrl, attaches the Authorization header in
 * AttachSecurityInfo and sends on the shared HttpClient from NetworkHelper. MakeRequest<T> and
 * MakeNegotiatedRequest<T> then reject any status other than 200 and any empty body, and
 * deserialize the JSON with Json.NET. Credentials come from an AuthData or from a SAML token
 * serialized at construction; with neither, no Authorization header is sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Results;
using Newtonsoft.Json;
using Common.Logging;
using Newtonsoft.Json.Serialization;
using System.Xml;
using System.Net.Http.Headers;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Bentley.Entitlement.Gateway.Client
{
	internal class BaseClient
	{
		#region Fields

		public string UserAgent;
		private readonly string serviceUrl;
		private readonly AuthData authData;
		/// <summary>
		/// Resolves the logger on first use through the virtual GetLogger, so an injected logger
		/// wins and otherwise one named after the runtime type is fetched.
		/// </summary>
		private readonly Lazy<ILog> lazyLogger;
		protected readonly ILog _logger;
		/// <summary>
		/// Set by WithCorrelationId and read on every later request from this instance; an unset or
		/// empty Guid adds no header.
		/// </summary>
		private Guid? CorrelationId { get; set; }

		#endregion Fields

		#region Constants

		private const string CorrelationIdHeaderName = "x-correlation-id";
		protected internal const string JsonContentType = "application/json";

		#endregion Constants

		#region Constructor

		private BaseClient(ILog logger)
		{
			this._logger = logger;
			lazyLogger = new Lazy<ILog>(GetLogger);
		}

		/// <summary>
		/// BaseClient constructor
		/// </summary>
		/// <param name="serviceUrl">Service endpoints</param>
		/// <param name="authData">contains authType and Token</param>
		/// <param name="logger">ILog instance</param>
		public BaseClient(string serviceUrl, AuthData authData, ILog logger = null, string userAgent = "")
			: this(logger)
		{
			this.serviceUrl = serviceUrl;
			this.authData = authData;
			this.UserAgent = userAgent;
		}

		/// <summary>
		/// BaseClient Constructor
		/// </summary>
		/// <param name="serviceUrl">Service Url</param>
		/// <param name="token">SAML token</param>
		/// <param name="logger">Ilog instance</param>
		public BaseClient(string serviceUrl, SecurityToken token, ILog logger = null, string userAgent = "")
			: this(logger)
		{
			this.serviceUrl = serviceUrl;
			this.UserAgent = userAgent;

			if (token != null)
			{
				// The token is written as XML and then Base64-encoded from UTF-8, so the value has
				// no spaces and AuthData keeps it whole; SerializeToken throws for token types it
				// cannot write.
				string encodedTokenToSerialize = Convert.ToBase64String(Encoding.UTF8.GetBytes(SerializeToken(token)));
				this.authData = new AuthData(encodedTokenToSerialize, TokenAuthScheme.SAML);
				this.authData.TokenValidTo = token.ValidTo;
			}
		}

		#endregion Constructor

		#region Properties

		protected ILog Logger => lazyLogger.Value;

		/// <summary>
		/// Falls back to SAML when there is no AuthData, as happens when the second constructor
		/// gets a null token.
		/// </summary>
		protected TokenAuthScheme AuthScheme => authData?.AuthenticationScheme ?? TokenAuthScheme.SAML;

		#endregion Properties

		protected virtual ILog GetLogger()
		{
			return this._logger ?? LogManager.GetLogger(GetType());
		}

		/// <summary>
		/// Returns the raw response without status checks or disposal, so the caller owns it and
		/// must dispose it.
		/// </summary>
		internal Task<HttpResponseMessage> MakeRequest(HttpRequestMessage requestMessage)
		{
			return MakeLoggedRequest(requestMessage);
		}

		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed.")]
		public async Task<T> MakeRequest<T>(HttpRequestMessage requestMessage)
		{
			HttpResponseMessage responseMessage = null;
			try
			{
				responseMessage = await MakeLoggedRequest(requestMessage);
				string result = await responseMessage.Content.ReadAsStringAsync();

				// Any status other than 200, including other success codes such as 201 or 204,
				// becomes a logged GatewayException that carries the body.
				if (responseMessage.StatusCode != HttpStatusCode.OK)
				{
					var fault = new GatewayException(string.Format("Server error: {0}", responseMessage.StatusCode), responseMessage, result);
					Logger.Error("Server error: " + fault.FormatException(false));
					throw fault;
				}
				// A 200 with an empty body also fails, even when T is HttpResponseMessage.
				if (string.IsNullOrEmpty(result))
				{
					var exception = new GatewayException("Response body is empty", responseMessage);
					Logger.Error("Server error: " + exception.FormatException(false));
					throw exception;
				}
				// For T of HttpResponseMessage the response itself is returned undisposed, and the
				// caller takes ownership of it.
				if (typeof(T) == typeof(HttpResponseMessage))
				{
					return (T)(object)responseMessage;
				}

				// The error handler only logs; because it leaves the error unhandled, Json.NET
				// still throws on malformed JSON.
				return JsonConvert.DeserializeObject<T>(result, new JsonSerializerSettings
				{
					Error = LogSerializationError<T>
				});
			}
			finally
			{
				// Every other T has already been read into a string or an object, so the response
				// is disposed here, on failure as well.
				if (typeof(T) != typeof(HttpResponseMessage))
				{
					responseMessage?.Dispose();
				}
			}
		}

		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed.")]
		public async Task<NegotiatedContentResult<T>> MakeNegotiatedRequest<T>(HttpRequestMessage requestMessage)
		{
			HttpResponseMessage responseMessage = null;
			try
			{
				responseMessage = await MakeLoggedRequest(requestMessage);
				string result = await responseMessage.Content.ReadAsStringAsync();

				if (responseMessage.StatusCode != HttpStatusCode.OK)
				{
					var fault = new GatewayException(string.Format("Server error: {0}", responseMessage.StatusCode), responseMessage, result);
					Logger.Error("Server error: " + fault.FormatException(false));
					throw fault;
				}
				if (string.IsNullOrEmpty(result))
				{
					var exception = new GatewayException("Response body is empty", responseMessage);
					Logger.Error("Server error: " + exception.FormatException(false));
					throw exception;
				}

				var jsonResult = JsonConvert.DeserializeObject<T>(result, new JsonSerializerSettings
				{
					Error = LogSerializationError<T>
				});

				// The result holds the deserialized object rather than the response, so disposing
				// the response in finally does not affect it; the negotiator and formatter fix the
				// output as JSON.
				return new NegotiatedContentResult<T>(responseMessage.StatusCode, jsonResult, new MyCustomContentNegotiator(), requestMessage, new MediaTypeFormatter[] { new JsonMediaTypeFormatter() });
			}
			finally
			{
				if (typeof(T) != typeof(HttpResponseMessage))
				{
					responseMessage?.Dispose();
				}
			}
		}

		private async Task<HttpResponseMessage> MakeLoggedRequest(HttpRequestMessage requestMessage)
		{
			var timer = System.Diagnostics.Stopwatch.StartNew();
			HttpResponseMessage response = null;

			try
			{
				AddUserAgent(requestMessage);
				AddCorrelationId(requestMessage);

				// The trailing slash makes the relative path append rather than replace the last
				// segment: base /svc plus qualifier/api/ping gives /svc/qualifier/api/ping, where
				// without the slash Uri resolution gives /qualifier/api/ping.
				var baseUrl = serviceUrl + (!serviceUrl.EndsWith("/") ? "/" : string.Empty);
				requestMessage.RequestUri = requestMessage.RequestUri != null ? new Uri(new Uri(baseUrl), requestMessage.RequestUri) : new Uri(baseUrl);

				// A correlation id set through WithCorrelationId is added first, so the ambient
				// trace activity id is used only when none was set.
				if (!requestMessage.Headers.Contains(CorrelationIdHeaderName) && Trace.CorrelationManager.ActivityId != Guid.Empty)
				{
					requestMessage.Headers.Add(CorrelationIdHeaderName, Trace.CorrelationManager.ActivityId.ToString());
				}
				var result = await NetworkHelper.GetClient().SendAsync(AttachSecurityInfo(requestMessage));
				return response = result;
			}
			finally
			{
				timer.Stop();
				// If SendAsync throws, response stays null and the log reports Timeout for that
				// request.
				this.Logger.Debug($@"{requestMessage.Method}:{requestMessage.RequestUri.AbsoluteUri} Status:{ ((response == null || response.StatusCode == 0) ? "Timeout" :  response.StatusCode.ToString())} Time:{ timer.Elapsed.TotalMilliseconds: 0}ms");
			}
		}

		private HttpRequestMessage AttachSecurityInfo(HttpRequestMessage requestMessage)
		{
			if (this.authData != null)
			{
				// Only SAML, Token and Bearer are accepted; any other scheme throws before the
				// request is sent.
				if (this.authData.AuthenticationScheme != TokenAuthScheme.SAML && this.authData.AuthenticationScheme != TokenAuthScheme.Token && this.authData.AuthenticationScheme != TokenAuthScheme.Bearer)
				{
					throw new ArgumentException($"Token Authorization Type must be '{TokenAuthScheme.Token}', '{TokenAuthScheme.SAML}' or '{TokenAuthScheme.Bearer}'");
				}
				// Expiry is compared with UtcNow, so TokenValidTo is expected in UTC; a token
				// without TokenValidTo never counts as expired.
				if (this.authData.TokenValidTo.HasValue && this.authData.TokenValidTo <= DateTime.UtcNow)
				{
					throw new ArgumentException("Expired token was supplied");
				}

				// The header is the scheme name, a space and the token, for example Bearer abc.
				var authHeader = $"{this.authData.AuthenticationScheme} {this.authData.Token}";
				requestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
			}
			return requestMessage;
		}

		private void AddUserAgent(HttpRequestMessage requestMessage)
		{
			if (!string.IsNullOrWhiteSpace(this.UserAgent))
			{
				requestMessage.Headers.Add("User-Agent", this.UserAgent);
			}
		}

		private void AddCorrelationId(HttpRequestMessage requestMessage)
		{
			if (CorrelationId != null && CorrelationId.Value != Guid.Empty)
			{
				requestMessage.Headers.Add(CorrelationIdHeaderName, CorrelationId.ToString());
			}
		}

		public void WithCorrelationId(Guid correlationId)
		{
			CorrelationId = correlationId;
		}

		/// <summary>
		/// Tries the default token handlers first, then falls back to the raw XML of a
		/// GenericXmlSecurityToken; any other token throws InvalidOperationException.
		/// </summary>
		private static string SerializeToken(SecurityToken token)
		{
			var handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
			if (handlers.CanWriteToken(token))
			{
				var stringBuilder = new StringBuilder(128);
				handlers.WriteToken(new XmlTextWriter(new StringWriter(stringBuilder)), token);
				return stringBuilder.ToString();
			}

			if (token is GenericXmlSecurityToken)
			{
				var xmlToken = token as GenericXmlSecurityToken;
				if (xmlToken != null) return xmlToken.TokenXml.OuterXml;
			}

			throw new InvalidOperationException("Token type not suppoted");
		}

		private void LogSerializationError<T>(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
		{
			Logger.Error(args.ErrorContext.Error.Message);
		}
	}

	public class MyCustomContentNegotiator : IContentNegotiator
	{
		/// <summary>
		/// Ignores the type, the request and the offered formatters, and picks a new JSON formatter
		/// with application/json on every call.
		/// </summary>
		public ContentNegotiationResult Negotiate(Type type, HttpRequestMessage request, IEnumerable<MediaTypeFormatter> formatters)
		{
			return new ContentNegotiationResult(new JsonMediaTypeFormatter(), new MediaTypeHeaderValue("application/json"));
		}
	}
}
