namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Route placeholders and query parameter names of the usage-logging services.
    /// </summary>
    internal static class ApiParameters
    {
        public const string UltimateId = "{ultimateId}";
        public const string Key = "{key}";
        public const string AccessKey = "{accessKey}";
        public const string RemoteSid = "remoteSid";
    }
}
