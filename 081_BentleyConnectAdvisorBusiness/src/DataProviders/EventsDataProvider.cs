/*
 * Fetches product attribute records over HTTP and returns them as a list.
 * DeserializeFromProductAttributesUrl first checks the network, then sends one authenticated GET
 * with a fixed set of headers. It reads the whole body as JSON and copies the deserialized docs
 * into the result. An unavailable network yields an empty list, while any failure during the
 * request or parsing is logged and rethrown.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    static class EventsDataProvider
    {
        static readonly ILog Logger = LogManager.GetLogger(typeof(EventsDataProvider));

        #region Methods

        public static List<ProductAttribute> DeserializeFromProductAttributesUrl(string url)
        {
            List<ProductAttribute> _productAttributes = new List<ProductAttribute>();

            // With no network the method returns the empty list rather than throwing, so callers
            // cannot tell this apart from a response that held no docs.
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return _productAttributes;
            }

            try
            {
                using (var httpClient = WebClients.GetHttpClient())
                {
                    // The token is requested for the relying party URL held in
                    // youtubeProxyServiceRelyingPartyUrl and sent in the Authorization header with
                    // a "SAML " prefix.
                    string SecurityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.youtubeProxyServiceRelyingPartyUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", SecurityToken);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", Client.Framework.Manager.GetClientUserAgent().ToString());
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The setting is in seconds and is converted to milliseconds, so a setting of
                    // 30 gives a timeout of 30000 ms.
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                    // Blocks until the response arrives; the body is read whatever the status
                    // code, and errors surfacing through Result arrive wrapped in an
                    // AggregateException.
                    HttpResponseMessage response = httpClient.GetAsync(url).Result;
                    string httpReturnedValue = response.Content.ReadAsStringAsync().Result;
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                        Logger.Debug("DeserializeFromFile for Productattributes returned: " + httpReturnedValue);
                    if (!string.IsNullOrEmpty(httpReturnedValue))
                    {
                        ProductAttributeslist _productAttributesSearch = JsonConvert.DeserializeObject<ProductAttributeslist>(httpReturnedValue);
                        // A null result, a null response or an empty docs collection leaves the
                        // returned list empty.
                        if (_productAttributesSearch != null && _productAttributesSearch.response != null && _productAttributesSearch.response.docs.Count > 0)
                        {
                            foreach (var item in _productAttributesSearch.response.docs)
                            {
                                _productAttributes.Add(item);
                            }
                        }
                    }
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        ServiceCallsLogger.Log("GET", url, response);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to deserialize Productattributes from url : " + url + ex.Message);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in DeserializeFromProductAttributesUrl", ex);
                }
                // Rethrows after logging, so unlike the no-network case a failed request reaches
                // the caller.
                throw;
            }

            return _productAttributes;
        }

        #endregion Methods
    }
}
