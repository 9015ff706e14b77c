namespace Bentley.FENLERIO.Licensing.Client.PKCE
{
    /// <summary>
    /// PKCE implementation
    /// </summary>
    public class PKCE : IPKCE
    {
        /// <summary>
        /// PKCE Verifier
        /// </summary>
        public string Verifier { get; set; }

        /// <summary>
        /// PKCE Challenge
        /// </summary>
        public string Challenge { get; set; }

        /// <summary>
        /// Method return by default S256 (Sha-256)
        /// </summary>
        public string Method
        {
            // The server takes this to mean the challenge is the base64url SHA-256 of the
            // verifier, so it must match ToCodeChallenge.
            get { return "S256"; }
        }
    }
}
