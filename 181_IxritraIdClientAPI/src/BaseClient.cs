using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Ixritra.Id.Client.API
{
	/// <summary>
	/// Common part of the service clients (written from its subclasses): one HttpClient on the service's base
	/// address, the session token's authorization header, and calls that are not sent once the token has expired.
	/// </summary>
	public abstract class BaseClient : IBaseClient
	{
		protected static readonly string Format = "application/json";

		protected HttpClient request;

		public event EventHandler SessionUpdated;

		protected BaseClient(string baseUri)
		{
			request = new HttpClient { BaseAddress = new Uri(baseUri) };
			request.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(Format));
		}

		/// <summary>
		/// Sends the access token under the token's own type (Bearer when it names none).
		/// </summary>
		internal virtual void SetAuthenticationHeader(SessionToken sessionToken)
		{
			request.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
				string.IsNullOrEmpty(sessionToken.TokenType) ? "Bearer" : sessionToken.TokenType, sessionToken.AccessToken);
		}

		/// <summary>
		/// Runs the call for a live session; an expired (or missing) session is answered here with 401 and nothing is
		/// sent.
		/// </summary>
		internal async Task<HttpResponseMessage> WrapCallAsync(SessionToken sessionToken, Func<Task<HttpResponseMessage>> call)
		{
			if (sessionToken == null || sessionToken.IsExpired)
			{
				return new HttpResponseMessage(HttpStatusCode.Unauthorized)
				{
					ReasonPhrase = "Session expired",
					Content = new StringContent("The session token has expired; sign in again.")
				};
			}
			return await call().ConfigureAwait(false);
		}

		public async Task<bool> IsAvailableAsync(string proxyCaptionText, string proxyCaptionMessage)
		{
			try
			{
				var response = await request.GetAsync("/").ConfigureAwait(false);
				return response.IsSuccessStatusCode;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public string GetEmail(SessionToken sessionToken) => GetClaim(sessionToken, "email");
		public string GetName(SessionToken sessionToken) => GetClaim(sessionToken, "name");
		public string GetIdentifier(SessionToken sessionToken) => GetClaim(sessionToken, "sub");
		public DateTime GetExpiryTime(SessionToken sessionToken) => sessionToken.Expiry;

		/// <summary>
		/// A claim of the session's ID token (a JWT: its middle part is base64url JSON); null when absent.
		/// </summary>
		static string GetClaim(SessionToken sessionToken, string name)
		{
			var parts = sessionToken?.IdToken?.Split('.');
			if (parts == null || parts.Length < 2)
				return null;
			var payload = parts[1].Replace('-', '+').Replace('_', '/');
			payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
			var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
			return (string)claims[name];
		}

		public void Dispose()
		{
			request?.Dispose();
			request = null;
		}
	}
}
