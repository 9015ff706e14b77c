namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// The token and scheme that every sub-client of one UlasClient sends in its Authorization header.
    /// </summary>
    public class AuthData
    {
        public string Token { get; set; }
        public TokenAuthScheme AuthenticationScheme { get; set; }

        public AuthData(string token, TokenAuthScheme authScheme)
        {
            Token = token;
            AuthenticationScheme = authScheme;
        }
    }
}
