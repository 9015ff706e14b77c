/*
 * Combines both client libraries' BUDDI provider interfaces and adds URL lookup with a fallback
 * default and cache clearing.
 */
namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IBuddiProvider : UsageLogging.Client.IBUDDIProvider, Entitlement.Gateway.Client.IBUDDIProvider
    {
        string GetUrl(string buddiKey, string defaultUrlValue);

        bool ClearBuddiCache();
    }
}
