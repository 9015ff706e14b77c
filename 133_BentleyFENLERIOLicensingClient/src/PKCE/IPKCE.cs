namespace Bentley.FENLERIO.Licensing.Client.PKCE
{
    /// <summary>
    /// PKCE service interface
    /// </summary>
    public interface IPKCE
    {
        /// <summary>
        /// PKCE Verifier
        /// </summary>
        string Verifier { get; set; }

        /// <summary>
        /// PKCE Challenge
        /// </summary>
        string Challenge { get; set; }

        /// <summary>
        /// Method return by default S256 (Sha-256)
        /// </summary>
        string Method { get; }
    }
}
