/*
 * Asks the server whether an external application is allowed by posting the request as JSON, and
 * turns every outcome into an AuthorizationResponse.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	public class AuthorizationClient : BaseClient, IAuthorizationClient
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(AuthorizationClient));
		private readonly string AuthorizeExternalUrl = "/api/authorization/external";

		public AuthorizationClient(string uri) : base(uri) { }

		public async Task<AuthorizationResponse> IsExternalApplicationAllowedAsync(SessionToken sessionToken, ExternalAuthorizationRequest requestParameters)
		{
			try
			{
				SetAuthenticationHeader(sessionToken);
				var response = await WrapCallAsync(sessionToken, () => request.PostAsync(AuthorizeExternalUrl,
					new StringContent(JsonConvert.SerializeObject(requestParameters), Encoding.UTF8, Format))).ConfigureAwait(false);

				// On success, the server's deserialized answer is returned unchanged, whatever
				// IsAllowed it holds.
				if (response.IsSuccessStatusCode)
				{
					var r = await response.Content.ReadAsConfigureAwaitAsync<AuthorizationResponse>().ConfigureAwait(false);
					return r;
				}
				else
				{
					var status = response.StatusCode;
					var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
                    log.Error($"AuthenticationClient::IsExternalApplicationAllowed - {status} - {message} ");
					// A non-success status is reported as not allowed, with the response body as
					// the message.
					return new AuthorizationResponse()
					{
						IsAllowed = false,
						Message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false)
					};
				}

			}
			catch (Exception ex)
			{
				// Any exception from sending or reading, deserialization included, is logged and
				// reported as not allowed with the exception's message, so this method does not
				// pass it on.
				log.Error("AuthorizationClient::IsExternalApplicationAllowed", ex);
				return new AuthorizationResponse() { IsAllowed = false, Message = ex.Message };
			}
		}
	}
}
