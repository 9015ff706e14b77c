/*
 * Finds the organization ID of the signed-in user by posting that user's ID to the proxy service's
 * getcontactlist endpoint. The request carries a SAML token, and the call blocks until the
 * response arrives. The JSON reply is read as a list of organization items, and the ID of the last
 * item is returned. Any failure is logged and yields an empty string. In developer mode, the
 * request, the response and any error are also logged through ServiceCallsLogger.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Bentley.Connect.Advisor.Entity.RecommendToOthersModel;

namespace Bentley.Connect.Advisor.Business.Helpers
{
    public static class OrganizationIdProvider
    {
        static ILog Logger = LogManager.GetLogger(typeof(OrganizationIdProvider));
        public static string GetOrganizationId()
        {
            string result = string.Empty;
            try
            {
                string userId = Manager.GetManager().UserManager.UserId.ToString();
                string responseString = string.Empty;
                // The token is requested for the same relying-party URL that is called below, and
                // the "SAML " prefix sets the Authorization scheme.
                string SAMLToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.youtubeProxyServiceRelyingPartyUrl);
                ObservableCollection<Doc> listOfContacts = new ObservableCollection<Doc>();
                string getContactsAPIUrl = Utilities.youtubeProxyServiceRelyingPartyUrl + "/api/v1/youtube/getcontactlist";

                RequestObject reqObj = new RequestObject();

                reqObj.Users = new List<string>();
                // The current user is the only entry in the request's Users list.
                reqObj.Users.Add(userId);

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", SAMLToken);
                    client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The setting is in seconds and is converted to milliseconds, so 30 becomes
                    // 30000 ms, a 30-second limit. A timeout throws and is caught below.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                    string postData = JsonConvert.SerializeObject(reqObj);
                    byte[] myData = System.Text.Encoding.UTF8.GetBytes(postData);
                    var myContent = new ByteArrayContent(myData);

                    myContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    DateTime requestTime = DateTime.UtcNow;
                    // The Result calls block the calling thread. The status code is not inspected
                    // before the body is deserialized.
                    var response = client.PostAsync(getContactsAPIUrl, myContent).Result;
                    responseString = response.Content.ReadAsStringAsync().Result;
                    List<OrganizationItem> organizationList = JsonConvert.DeserializeObject<List<OrganizationItem>>(responseString);
                    if (organizationList != null && organizationList.Count > 0)
                    {
                        // Each pass overwrites result, so the last item wins. For example, items A
                        // then B give B's OrganizationID.
                        foreach (OrganizationItem org in organizationList)
                        {
                            result = org.OrganizationID;
                        }
                    }
                    if (CASessionInformation.IsDeveloperMode)
                    {
                        ServiceCallsLogger.Log("POST", getContactsAPIUrl, response, reqObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in GetOrganizationId", ex);
                if (CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in GetOrganizationId.", ex);
                }
            }
            // The result is empty when the call or parse failed, or when the list was null or
            // empty.
            return result;
        }
    }
}
