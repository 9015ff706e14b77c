/*
 * Fetches course details and the current product's knowledge map, and passes knowledge map edits
 * to the product settings service. GetCourseByCourseId goes through the RSS proxy via Retry.Run.
 * FetchKnowledgeMap posts a parameter query on its own HttpClient, while the QA variants hand
 * transport and authentication to AdvisorServiceClient with the settings service's relying party.
 * Both knowledge map reads query with Constants.dummyUserId, the session's product id, a
 * setting-type name and a page size of 1000. They then map each item's CourseLevel text onto the
 * ContentType enum.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Bentley.Connect.Advisor.Business.Services
{
  public static class KnowledgeMapService
  {
    private static ILog Logger = LogManager.GetLogger(typeof (KnowledgeMapService));

    /// <summary>
    /// Returns the course read through the RSS proxy, or the empty LearnItem created first when
    /// retrieval throws.
    /// </summary>
    public static CommonItem GetCourseByCourseId(string courseId)
    {
      CommonItem commonItem = new Entity.LearnModel.LearnItem();
      try
      {
        KnowledgeMapService.Logger.Debug(" Fetching course");
        string url = Utilities.rssProxyServiceUrl + "coursedetails?request.courseid=" + courseId;
        string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);
        // MaxRetries and FailureHandling.HandleFailure are passed to Retry.Run. The lambda
        // captures the url and token built once above, so any repeated attempt reuses that same
        // token.
        commonItem = Retry.Run<CommonItem>(() => CARssProxyService.DeserializeCourseFromUrl(url, securityToken, ContentType.learn.ToString()), ConnectAdvisorSettings.MaxRetries, new Action<Exception>(FailureHandling.HandleFailure));
        KnowledgeMapService.Logger.Debug(" Fetching course complete");
      }
      catch (Exception ex)
      {
        // Only the exception message is logged, without the stack trace, and the default item is
        // returned.
        KnowledgeMapService.Logger.Error("Unable to get GetCourseByCourseId " + ex.Message);
      }
      return commonItem;
    }

    /// <summary>
    /// Returns the published knowledge map. An empty list comes back when offline or when the
    /// status is anything but exactly 200 OK, including 201 or 204, and other failures are
    /// rethrown.
    /// </summary>
    public static List<KnowledgeMapItem> FetchKnowledgeMap()
    {
      List<KnowledgeMapItem> source = new List<KnowledgeMapItem>();
      List<KnowledgeMapItem> knowledgeMapItemList = new List<KnowledgeMapItem>();
      string url = string.Empty;
      string securityToken = string.Empty;
      Dictionary<string, object> dictionary = new Dictionary<string, object>();
      if (!Utilities.IsNetworkAvailable(false))
      {
        KnowledgeMapService.Logger.Error("Network is not available, unable to ping www.bentley.com");
        return source;
      }
      try
      {
        url = Utilities.productSettingsServiceUrl + "settings/GetSettingsByParameters";
        securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl);
        // The query is keyed by the user id in Constants.dummyUserId rather than the signed-in
        // user, plus the session's product id and the KnowledgeMap setting type.
        dictionary.Add("UserId", Constants.dummyUserId);
        dictionary.Add("ProductId", Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId.ToString());
        dictionary.Add("SettingType", SettingType.KnowledgeMap.ToString());
        ApiSettingsByParametersRequest parametersRequest = new ApiSettingsByParametersRequest()
        {
          Parameters = dictionary,
          PageSize = 1000
        };
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          httpClient.DefaultRequestHeaders.Add("Authorization", securityToken);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
          string requestJson = JsonConvert.SerializeObject(parametersRequest);
          byte[] bytes = Encoding.UTF8.GetBytes(requestJson);
          ByteArrayContent content = new ByteArrayContent(bytes);
          content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
          HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
          // Only HttpStatusCode.OK passes; every other status returns the still-empty list without
          // reading the body.
          if (result.StatusCode != HttpStatusCode.OK)
            return source;
          string responseText = result.Content.ReadAsStringAsync().Result;
          if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            KnowledgeMapService.Logger.Debug("Request URL is : " + url);
            KnowledgeMapService.Logger.Debug("Response is : " + result.ToString());
            KnowledgeMapService.Logger.Debug("FetchKnowledgeMap: " + responseText);
            ServiceCallsLogger.Log("POST", url, result, parametersRequest);
          }
          if (!string.IsNullOrEmpty(responseText))
          {
            source = JsonConvert.DeserializeObject<List<KnowledgeMapItem>>(responseText);
            // Both locals now refer to the same list. A body of JSON null deserializes to null,
            // which the check below skips and the method then returns.
            knowledgeMapItemList = source;
            if (knowledgeMapItemList != null)
            {
              foreach (KnowledgeMapItem knowledgeMapItem in knowledgeMapItemList)
              {
                ContentType parsed;
                // Enum.TryParse in this form is case-sensitive. On failure it leaves parsed at the
                // enum's zero value, so an unknown or null CourseLevel gets that default
                // ContentType instead of throwing.
                Enum.TryParse<ContentType>(knowledgeMapItem.CourseLevel, out parsed);
                knowledgeMapItem.Type = parsed;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        KnowledgeMapService.Logger.Error("FetchKnowledgeMap : " + url, ex);
        if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in FetchKnowledgeMap", ex);
        // Rethrown after logging, so callers see every failure apart from the offline and non-200
        // cases handled above.
        throw;
      }
      return knowledgeMapItemList;
    }
      /// <summary>
    /// The knowledge map being recorded (not yet published): the knowledge map settings of the recorder's
    /// temporary setting type, read as FetchKnowledgeMap reads the published one.
    /// </summary>
    public static List<KnowledgeMapItem> FetchKnowledgeMapFromQA()
    {
      // Same query as FetchKnowledgeMap except for the KnowledgeMapBentleyTemp setting type. There
      // is no network check or status test of its own; those are left to
      // AdvisorServiceClient.Post.
      ApiSettingsByParametersRequest parametersRequest = new ApiSettingsByParametersRequest()
      {
        Parameters = new Dictionary<string, object>()
        {
          { "UserId", Constants.dummyUserId },
          { "ProductId", Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId.ToString() },
          { "SettingType", SettingType.KnowledgeMapBentleyTemp.ToString() }
        },
        PageSize = 1000
      };
      string responseText = AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + "settings/GetSettingsByParameters", Utilities.productSettingServiceRelyingPartyUrl, parametersRequest);
      List<KnowledgeMapItem> knowledgeMapItemList = string.IsNullOrEmpty(responseText) ? new List<KnowledgeMapItem>() : JsonConvert.DeserializeObject<List<KnowledgeMapItem>>(responseText);
      // The ?? lets a null deserialization result skip the loop, but that null is still what the
      // method returns.
      foreach (KnowledgeMapItem knowledgeMapItem in knowledgeMapItemList ?? new List<KnowledgeMapItem>())
      {
        ContentType parsed;
        Enum.TryParse<ContentType>(knowledgeMapItem.CourseLevel, out parsed);
        knowledgeMapItem.Type = parsed;
      }
      return knowledgeMapItemList;
    }

    /// <summary>The access list of a recorded knowledge map entry (the service's JSON).</summary>
    public static string GetAccessList(string guid)
    {
      // The guid is escaped so characters such as '&' or '+' stay inside the id value of the query
      // string.
      return AdvisorServiceClient.Get(Utilities.productSettingsServiceUrl + "settings/get?id=" + Uri.EscapeDataString(guid), Utilities.productSettingServiceRelyingPartyUrl);
    }

    /// <summary>Marks recorded entries deleted (the request's JSON as the recorder builds it).</summary>
    public static void UpdateDeleteStatusFromQA(string json) => PostJson("settings/update", json);

    /// <summary>Stores new recorded entries.</summary>
    public static void UploadKMapToQA(string json) => PostJson("settings/create", json);

    /// <summary>Replaces recorded entries.</summary>
    public static void UpdateKMapToQA(string json) => PostJson("settings/update", json);

    /// <summary>
    /// JToken.Parse runs first, so malformed JSON throws a JsonReaderException before any request
    /// is made, and the parsed token is what gets posted. Marking entries deleted and replacing
    /// them both use settings/update; only the caller's JSON tells them apart.
    /// </summary>
    private static void PostJson(string route, string json)
    {
      AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + route, Utilities.productSettingServiceRelyingPartyUrl, Newtonsoft.Json.Linq.JToken.Parse(json));
    }
  }
}
