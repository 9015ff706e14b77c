/*
 * Carries a token, its optional expiry and its scheme for the Authorization header; the
 * constructor keeps only the last space-separated part of the token.
 */
using System;
using System.Linq;

namespace Bentley.Entitlement.Gateway.Client
{
	public class AuthData
	{
		public string Token { get; set; }

		public DateTime? TokenValidTo { get; set; }
		public TokenAuthScheme AuthenticationScheme { get; set; }

		public AuthData(string token, TokenAuthScheme authScheme)
		{
            Token = token?.Split(' ').Last();
			AuthenticationScheme = authScheme;
		}
	}
}
