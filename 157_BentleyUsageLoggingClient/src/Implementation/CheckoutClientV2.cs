/*
 * Requests one page of checkout records for an ultimate ID by building a GET endpoint and passing
 * it to the inherited MakeRequest, which returns a paged result. The two constructors differ only
 * in the credential they forward to the base class.
 */
using System;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.Common;
using Common.Logging;
namespace Bentley.UsageLogging.Client.Implementation
{
    internal class CheckoutClientV2 : BaseClient, ICheckoutServiceClientV2
    {
        public CheckoutClientV2(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) :
            base(buddiKey, options, token, logger)
        {
        }

        public CheckoutClientV2(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) :
            base(buddiKey, options, authData, logger)
        {
        }

        public async Task<PagingWebApiResult<System.Collections.Generic.IEnumerable<CheckoutRecordResponse>>> GetCheckoutsWithPaging(long ultimateId, string continuoustoken = "")
        {
            Logger.Debug($"Getting checkouts");
            // The doubled braces yield the literal "ultimateId/{ultimateId}", which Replace fills
            // in; for example, 42 gives "ultimateId/42".
            var endpoint = $"ultimateId/{{ultimateId}}"
            .Replace("{ultimateId}",ultimateId.ToString());
            // The continuation token is added only when non-empty, so the first page is requested
            // without it. The token is URL-escaped before it is appended.
            endpoint = String.IsNullOrEmpty(continuoustoken) ? endpoint : endpoint + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);
            // The request is awaited inside the using block, so it is disposed only after
            // MakeRequest has finished with it.
            using (var req = new HttpRequestMessage(HttpMethod.Get, endpoint))
            { 
                return await MakeRequest<PagingWebApiResult<System.Collections.Generic.IEnumerable<CheckoutRecordResponse>>>(req);
            }
        }
    }
}
