namespace Bentley.STS.Client.Helpers
{
    /// <summary>A token signer the sign-in trusts: its issuer name and its certificate's thumbprint.</summary>
    public class ImsCertificate
    {
        public string IssuerName { get; set; }
        public string Thumbprint { get; set; }
    }
}
