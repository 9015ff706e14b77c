/*
 * Calls the learning services. DeserializeFromUrl reads a response whose response.docs hold
 * LearnItem entries, and UpdateTranscriptRecord posts a TranscriptRecord for a course to the learn
 * API. Each sends one blocking HTTP request from a fresh HttpClient with the shared User-Agent and
 * Accept-Language headers, and logs the exchange in developer mode. DeserializeFromUrl takes the
 * complete Authorization value from its caller and rethrows failures. UpdateTranscriptRecord
 * builds its own SAML header and reports failures as false.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Bentley.Connect.Advisor.Business.Services
{
  public static class LearnService
  {
    private static ILog Logger = LogManager.GetLogger(typeof (LearnService));

    /// <summary>
    /// Returns the distinct docs of the response. Being offline gives an empty list, and any other
    /// failure, including invalid JSON, is logged and rethrown.
    /// </summary>
    public static List<CommonItem> DeserializeFromUrl(string url, string token)
    {
      List<CommonItem> source = new List<CommonItem>();
      if (!Utilities.IsNetworkAvailable(false))
      {
        LearnService.Logger.Error("Network is not available, unable to ping www.bentley.com");
        return source;
      }
      try
      {
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          // The token is used verbatim as the header value, so the caller must include the scheme,
          // for example "SAML " followed by the token.
          httpClient.DefaultRequestHeaders.Add("Authorization", token);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
          HttpResponseMessage result = httpClient.GetAsync(url).Result;
          string responseText = result.Content.ReadAsStringAsync().Result;
          if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            LearnService.Logger.Debug("Request URL is : " + url);
            LearnService.Logger.Debug("Response is : " + result.ToString());
            LearnService.Logger.Debug("DeserializeFromUrl for LEARN returned: " + responseText);
            ServiceCallsLogger.Log("GET", url, result, null);
          }
          if (!string.IsNullOrEmpty(responseText))
          {
            Entity.LearnModel.RootObject rootObject = JsonConvert.DeserializeObject<Entity.LearnModel.RootObject>(responseText);
            // A null response object leaves the result list empty.
            if (rootObject.response != null)
            {
              foreach (Entity.LearnModel.LearnItem doc in rootObject.response.docs)
              {
                // Contains uses LearnItem's Equals, so an item repeated within one response is
                // added once. Each check scans the list, so 100 docs cost up to about 4950
                // comparisons.
                if (!source.Contains(doc))
                  source.Add(doc);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        LearnService.Logger.Error("DeserializeFromUrl : " + url, ex);
        if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in DeserializeFromUrl of LearnService", ex);
        throw;
      }
      return source;
    }

    /// <summary>
    /// Posts a transcript record for courseId and the signed-in user. It returns true only for a
    /// success status, and false for a non-success status or any exception.
    /// </summary>
    public static bool UpdateTranscriptRecord(int courseId)
    {
      bool success = false;
      try
      {
        string url = string.Empty;
        string baseUrl = string.Empty;
        string securityToken = string.Empty;
        // The user id is read from the user manager on every call, not from a cache.
        string uuid = Manager.GetManager().UserManager.UserId.ToString();
        baseUrl = Utilities.GetTranscriptPostAPIUrl();
        url = baseUrl + "api/v1/TranscriptRecord";
        securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnAPIRelyingPartyUrl);
        TranscriptRecord transcriptRecord = new TranscriptRecord(courseId, uuid);
        // The body is the serialized TranscriptRecord, sent as UTF-8 with the application/json
        // media type.
        StringContent content = new StringContent(JsonConvert.SerializeObject(transcriptRecord), Encoding.UTF8, "application/json");
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          httpClient.DefaultRequestHeaders.Add("Authorization", securityToken);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");
          HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
          string responseText = result.Content.ReadAsStringAsync().Result;
          if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            LearnService.Logger.Debug("Request URL is : " + url);
            LearnService.Logger.Debug("Response is : " + result.ToString());
            LearnService.Logger.Debug("PostTranscriptRecord: User - " + uuid + " and Course - " + courseId.ToString());
            ServiceCallsLogger.Log("POST", url, result, content);
          }
          if (result.IsSuccessStatusCode)
          {
            LearnService.Logger.Debug("Update TranscriptRecord Success");
            success = true;
          }
          else
            LearnService.Logger.Debug("Update TranscriptRecord Response: " + result.ReasonPhrase);
        }
      }
      catch (Exception ex)
      {
        LearnService.Logger.Error("UpdateTranscriptRecord", ex);
        if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in UpdateTranscriptRecord of LearnService", ex);
      }
      return success;
    }
  }
}
