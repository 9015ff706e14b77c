namespace Bentley.SelectServer.SES.ApiContracts
{
    // Bodies of the select-server facade's calls (api/SelectServer/...). No caller reads or sets
    // a member of them yet, so they carry none.

    /// <summary>Body of CheckEntitlement.</summary>
    public class EntitlementCheckRequestData
    {
    }

    /// <summary>Reply of CheckEntitlement.</summary>
    public class EntitlementCheckResponse
    {
    }

    /// <summary>Body of CheckEntitlementWithRestrictions.</summary>
    public class EntitlementCheckWithRestrictionsRequestData
    {
    }

    /// <summary>Reply of CheckEntitlementWithRestrictions.</summary>
    public class EntitlementCheckWithRestrictionsResponse
    {
    }

    /// <summary>Reply of KeyLookup and, one per key, of BulkKeyLookup.</summary>
    public class KeyLookupResponse
    {
    }

    /// <summary>Reply of IsKeyServiced.</summary>
    public class IsServicedResponse
    {
    }

    /// <summary>Reply of LicensingMode.</summary>
    public class LicensingModeResponse
    {
    }

    /// <summary>Reply of AllAvailableProducts.</summary>
    public class AllAvailableProductsResponse
    {
    }
}
