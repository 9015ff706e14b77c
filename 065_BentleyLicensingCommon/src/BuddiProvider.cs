/*
 * Resolves service URLs by key through a BUDDI client for both the usage-logging and
 * entitlement-gateway clients, using a region code fixed at construction when callers pass none.
 */
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Licensing.Common
{
    public class BuddiProvider : UsageLogging.Client.IBUDDIProvider, Entitlement.Gateway.Client.IBUDDIProvider
    {
        private readonly BUDDIClient _buddi;
        private readonly int _regionCode;

        public BuddiProvider()
        {
            _buddi = new BUDDIClient();
            // Read once here; every later GetUrl call without a region reuses this value.
            _regionCode = UrlCache.GetBUDDIRegionCode();
        }

        public string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null)
        {
            // Any explicit region, even 0, overrides the stored one; only null falls back.
            var r = buddiRegionCode ?? _regionCode;
            return _buddi.GetUrl(urlKey, r);
        }
    }
}
