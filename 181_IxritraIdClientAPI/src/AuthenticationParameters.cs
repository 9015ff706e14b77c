/*
 * Groups the endpoint addresses, client credentials, scope and cookie store used for
 * authentication into one value type; copies of it share the same CookieStore object.
 */
namespace Ixritra.Id.Client.API
{
	public struct AuthenticationParameters
	{
		public string BaseUri { get; set; }
		public string SigninUri { get; set; }
		public string SignoutUri { get; set; }
		public string TokenUri { get; set; }
		public string RefreshUri { get; set; }
		public string RedirectUri { get; set; }
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
		public string Scope { get; set; }
		public IAuthenticationCookieStore CookieStore { get; set; }
	}
}
