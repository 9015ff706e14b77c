namespace Bentley.Entitlement.Gateway.Client;

using Bentley.Entitlement.ApiContracts.Search;
using static Bentley.Entitlement.ApiContracts.Search.LegacyResponse.Response.Doc;
using static Bentley.Entitlement.ApiContracts.Search.LegacyResponse.Response.ImsDoc;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;

internal class AdminEntitlementClient : BaseClient, ILegacyClient, IAdminEntitlementController
{
    public AdminEntitlementClient(string serviceUrl, SecurityToken token, ILog logger = null, string userAgent = "") : base(serviceUrl, token, logger, userAgent)
    { }

    public AdminEntitlementClient(string serviceUrl, AuthData authData, ILog logger = null, string userAgent = "") : base(serviceUrl, authData, logger, userAgent)
    { }

    /// <summary>
    /// Request the Status for a particular gloabl search request
    /// </summary>
    /// <param name="requestId"> Identifier for the global search request</param>
    /// <returns>Status of the requested operation</returns>
    public async Task<IHttpActionResult> GetRequestStatus(string requestId)
    {
        // The id is appended as the last path segment, so the request goes to
        // ".../GetRequestStatus/<id>". The id is not URL-encoded, so characters
        // such as '/' or '?' change the path.
        string relativePath = "entitlement/api/GetRequestStatus/" + requestId;
        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, relativePath))
        {
            // Disposing the request message after the await is fine because the response is
            // already negotiated by then.
            return await MakeNegotiatedRequest<ResponseData>(requestMessage);
        }
    }
    /// <summary>
    /// Pings the service to check connectivity and response
    /// </summary>
    /// <returns>The response of the ping request</returns>
    public HttpResponseMessage EntitlementServicePing()
    {
        // HEAD returns only status and headers, so the caller checks reachability through the
        // status code alone.
        string relativePath = "entitlement/api/ping";
        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Head, relativePath))
        {
            // Blocks on the task through .Result, so a failure comes out wrapped in an
            // AggregateException. The message is disposed only after the response arrives.
            return MakeRequest(requestMessage).Result;
        }
    }

    /// <summary>
    /// Throws FormatException when the input is not valid Base64; an empty string decodes to an
    /// empty result.
    /// </summary>
    private string Base64Decode(string encodedString)
    {
        var encodedDataAsBytes = Convert.FromBase64String(encodedString);
        return Encoding.UTF8.GetString(encodedDataAsBytes);
    }

    #region Legacy Methodss
    /// <summary>
    /// Gets Qualifier Overrides for given UltimateSAPId/UsageCountryISO combination
    /// </summary>
    /// <param name="usageCountryISO">Filter by Country where entitlements are used</param>
    /// <param name="ultimateSAPId">Filter by SAP Id</param>
    /// <returns>Qualifier Override Details</returns>
    public async Task<List<QualifierOverrideGet>> GetQualifierOverride_V3(string usageCountryISO = null, long? ultimateSAPId = null)
    {
        // usageCountryISO is always written, even when null, which sends "usageCountryISO=" with
        // an empty value.
        string relativePath = $"v3.0/Entitlements/QualifierOverride";
        relativePath += $"?usageCountryISO={usageCountryISO}";
        if (ultimateSAPId.HasValue)
        {
            // The long is formatted with the current culture; plain integers carry no group
            // separators, so the value reads back unchanged.
            relativePath += $"&ultimateSAPId={ultimateSAPId}";
        }

        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, relativePath))
        {
            return await MakeRequest<List<QualifierOverrideGet>>(requestMessage);
        }
    }

    /// <summary>
    /// Gets Entitlements for all users belonging to the UltimateSAPId/UsageCountryISO combination
    /// </summary>
    /// <param name="usageCountryISO">Filter by Country where entitlements are used</param>
    /// <param name="ultimateSAPId">Filter by SAP Id</param>
    /// <param name="includePractitioner">Flag to fetch entitlements for Practitioner users</param>
    /// <returns>Entitlement Details</returns>
    public async Task<List<SecurableEntitlement>> GetUserSecurables_V3(string usageCountryISO = null, long? ultimateSAPId = null, bool includePractitioner = false)
    {
        string relativePath = $"v3.0/Entitlements/UltimateContract/CountryISO";
        // The query string is added only when at least one filter is given, so a call with no
        // arguments hits the bare path.
        if (ultimateSAPId.HasValue || usageCountryISO != null || includePractitioner)
        {
            // Each parameter adds a leading '&', so the query becomes "?&usageCountryISO=..." with
            // an empty first pair.
            relativePath += "?";
            if (usageCountryISO != null)
            {
                relativePath += $"&usageCountryISO={usageCountryISO}";
            }
            if (ultimateSAPId.HasValue)
            {
                relativePath += $"&ultimateSAPId={ultimateSAPId}";
            }
            if (includePractitioner)
            {
                // Appended only when true, and the bool is written as "True". A false value is
                // left out rather than sent.
                relativePath += $"&includePractitioner={includePractitioner}";
            }
        }

        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, relativePath))
        {
            return await MakeRequest<List<SecurableEntitlement>>(requestMessage);
        }
    }

    /// <summary>
    /// Gets Entitlements for a given user
    /// </summary>
    /// <param name="userId">The SPN user id</param>
    /// <param name="includePractitioner">Flag to fetch entitlements for Practitioner users</param>
    /// <returns>Entitlement Details</returns>
    public async Task<List<SecurableEntitlement>> GetUltimateContractByUserV3(Guid? userId = null, bool includePractitioner = false)
    {
        // A null userId sends "userId=" with an empty value, not a missing parameter.
        var userIdString = userId.HasValue ? userId.Value.ToString() : string.Empty;
        // includePractitioner is always sent here, as "True" or "False", unlike
        // GetUserSecurables_V3.
        string relativePath = "v3.0/Entitlements/UltimateContract/User" +
                                $"?userId={userIdString}" +
                                $"&includePractitioner={includePractitioner}";

        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, relativePath))
        {
            return await MakeRequest<List<SecurableEntitlement>>(requestMessage);
        }
    }
    #endregion
    #region New Methods

    /// <summary>
    /// Get the SPN Product Id from PType Product id.
    /// </summary>
    /// <param name="productCheckoutInfoRequest">PType to SPN product id mapping</param>
    /// <returns>List of <see cref="ProductCheckoutInfo"/> </returns>
    public async Task<List<ProductCheckoutInfo>> GetProductCheckoutInfo(ProductCheckoutInfoRequest productCheckoutInfoRequest)
    {
        string relativePath = $"v1.0/Entitlements/ProductCheckoutInfo";

        using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, relativePath))
        {
            // The whole request object is serialized with default Newtonsoft settings, so null
            // members go out as explicit JSON nulls.
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(productCheckoutInfoRequest), System.Text.Encoding.UTF8, JsonContentType);
            return await MakeRequest<List<ProductCheckoutInfo>>(requestMessage);
        }
    }

    #endregion

}
