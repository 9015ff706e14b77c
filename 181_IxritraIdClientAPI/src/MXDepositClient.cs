/*
 * Reads the signed-in user's profile, roles, user list and key from four GET endpoints. Each
 * method sets the authentication header from the session token, passes the GET to WrapCallAsync
 * and deserializes a successful body into its own type. On a non-success status, the status and
 * body are logged and null is returned, so callers must check for null rather than catch.
 */
using log4net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	public class MXDepositClient : BaseClient, IMXDepositClient
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(MXDepositClient));

		private readonly string GetUserDetailsUrl = "/api/minalytix/mxdeposit/profile";
		private readonly string GetUserRolesUrl = "/api/minalytix/mxdeposit/role";
		private readonly string GetUsersUrl = "/api/minalytix/mxdeposit/users";
		private readonly string GetUserKeyUrl = "/api/minalytix/mxdeposit/key";

		public MXDepositClient(string uri) : base(uri) { }

		public async Task<MXDepositUser> DetailsAsync(SessionToken sessionToken)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.GetAsync(GetUserDetailsUrl)).ConfigureAwait(false);

			if (response.IsSuccessStatusCode)
			{
				var r = await response.Content.ReadAsConfigureAwaitAsync<MXDepositUser>().ConfigureAwait(false);
				return r;
			}
			else
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"MXDepositClient::Details - {status} - {message} ");
				// Null stands for any failure; the status appears only in the log.
				return null;
			}
		}

		public async Task<MXDepositUserRoles> RolesAsync(SessionToken sessionToken)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.GetAsync(GetUserRolesUrl)).ConfigureAwait(false);

			if (response.IsSuccessStatusCode)
			{
				var r = await response.Content.ReadAsConfigureAwaitAsync<MXDepositUserRoles>().ConfigureAwait(false);
				return r;
			}
			else
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"MXDepositClient::Roles - {status} - {message} ");
				return null;
			}
		}

		public async Task<MXDepositUsers> UsersAsync(SessionToken sessionToken)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.GetAsync(GetUsersUrl)).ConfigureAwait(false);

			if (response.IsSuccessStatusCode)
			{
				var r = await response.Content.ReadAsConfigureAwaitAsync<MXDepositUsers>().ConfigureAwait(false);
				return r;
			}
			else
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"MXDepositClient::Users - {status} - {message} ");
				return null;
			}
		}

		/// <summary>
		/// Unlike the other three methods, this one also treats as a failure a successful status
		/// whose body deserializes to null.
		/// </summary>
		public async Task<MXDepositUserKey> KeyAsync(SessionToken sessionToken)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.GetAsync(GetUserKeyUrl)).ConfigureAwait(false);

			if (response.IsSuccessStatusCode)
			{
				var r = await response.Content.ReadAsConfigureAwaitAsync<MXDepositUserKey>().ConfigureAwait(false);
				if (r != null)
				{
					return r;
				}   
			}

            // Reached on a non-success status or on a null key; in the second case the logged
            // status is a success code such as OK, together with whatever body produced no object.
            var status = response.StatusCode;
            var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
            log.Error($"MXDepositClient::Key - {status} - {message} ");
            return null;
        }
	}
}
