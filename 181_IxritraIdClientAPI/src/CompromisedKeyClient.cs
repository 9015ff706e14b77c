/*
 * Fetches the list of compromised keys with an authenticated GET and deserializes it as a list of
 * strings.
 */
using log4net;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	public class CompromisedKeyClient : BaseClient, ICompromisedKeyClient
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(CompromisedKeyClient));

		private readonly string GetCompromisedKeysUrl = "/api/key/list";

		public CompromisedKeyClient(string uri) : base(uri) { }

		public async Task<List<string>> GetAsync(SessionToken sessionToken)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.GetAsync(GetCompromisedKeysUrl)).ConfigureAwait(false);

			if (response.IsSuccessStatusCode)
			{
				var r = await response.Content.ReadAsConfigureAwaitAsync<List<string>>();
				return r;
			}

			// A failure is logged and mapped to an empty list, so callers get the same result as
			// when the server reports no keys.
			var status = response.StatusCode;
			var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
			log.Error($"CompromisedKeyClient::Get - {status} - {message} ");
			return new List<string>();
        }        
	}
}
