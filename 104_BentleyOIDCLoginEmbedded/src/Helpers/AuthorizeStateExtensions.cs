using IdentityModel.OidcClient;

namespace Bentley.OIDC.Login.Embedded.Helpers {
    /// <summary>
    /// The error members the sign-in flows read from the prepared login state. The served OidcClient (5.2.1) gives
    /// its AuthorizeState none: a failed discovery throws from PrepareLoginAsync instead, so a state is in error
    /// only when it holds no start URL.
    /// </summary>
    internal static class AuthorizeStateExtensions {
        extension(AuthorizeState state) {
            public bool IsError => string.IsNullOrEmpty(state.StartUrl);
            public string Error => state.IsError ? "invalid_request" : null;
            public string ErrorDescription => state.IsError ? "no authorize URL was prepared" : null;
        }
    }
}
