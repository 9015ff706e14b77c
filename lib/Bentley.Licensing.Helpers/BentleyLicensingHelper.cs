namespace Bentley.Licensing.Helpers
{
    /// <summary>
    /// Helpers of the licensing programs.
    /// </summary>
    public static class BentleyLicensingHelper
    {
        /// <summary>
        /// The handshake that the licensing service asks for before it gives a program the proxy settings, made
        /// from the service's machine name (the licence tool's own code).
        /// </summary>
        public static string GenerateProxyHandshake(string hostMachineName)
        {
            return LicenseTool.Utils.BentleyLicensingHelper.GenerateProxyHandshack(hostMachineName);
        }
    }
}
