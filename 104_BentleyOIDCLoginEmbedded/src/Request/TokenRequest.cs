namespace Bentley.OIDC.Login.Embedded.Request {
    /// <summary>
    /// Plain data holder for the authorization request fields; no property is validated or
    /// defaulted here.
    /// </summary>
    public class TokenRequest {

        //
        // Summary:
        //     The response type.
        //
        // Value:
        //     The response type.
        public string ResponseType { get; set; }

        //
        // Summary:
        //     The client identifier.
        //
        // Value:
        //     The client identifier.
        public string ClientId { get; set; }

        //
        // Summary:
        //     The scope.
        //
        // Value:
        //     The scope.
        public string Scope { get; set; }

        //
        // Summary:
        //     The redirect URI.
        //
        // Value:
        //     The redirect URI.
        public string RedirectUri { get; set; }
    }
}
