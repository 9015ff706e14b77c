/*
 * Declares a URL lookup keyed by name, with an optional region code and fallback value, plus enums
 * naming token authentication schemes and request kinds.
 */
using System.Web;

namespace Bentley.Entitlement.Gateway.Client
{
    public interface IBUDDIProvider
    {
        string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null);
    }

    public enum TokenAuthScheme
    {
        SAML,
        Token,
        Bearer
    }

    public enum RequestType
    {
        Policy,
        OnBehalfOf,
        AccessKey,
        OnBehalfOfAccessKey,
        Checkout,
        PolicyWithCert,
        InternalPolicy,
        OemCheckout
    }
}
