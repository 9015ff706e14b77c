using Newtonsoft.Json;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// Oidc client config
    /// </summary>
    public class OidcClientConfig
    {
        /// <summary>
        /// response type : code
        /// </summary>
        [JsonProperty("response_type")]
        public string ResponseType { get; set; }

        /// <summary>
        /// client id
        /// </summary>
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// scope
        /// </summary>
        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// redirect uri
        /// </summary>
        [JsonProperty("redirect_uri")]
        public string RedirectUri { get; set; }
    }
}
