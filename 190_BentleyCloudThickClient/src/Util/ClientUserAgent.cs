namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// The User-Agent product token a desktop client sends with its cloud requests, for example
    /// "Maker-LicClient/10.2.1.5".
    /// </summary>
    public class ClientUserAgent
    {
        public ClientUserAgent(string clientName, string version)
        {
            ClientName = clientName;
            Version = version;
        }

        public string ClientName { get; }

        public string Version { get; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Version) ? ClientName : $"{ClientName}/{Version}";
        }
    }
}
