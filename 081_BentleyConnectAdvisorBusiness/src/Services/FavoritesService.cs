/*
 * Reads, creates and deletes the current user's favorites in the product settings service. Each
 * call is one blocking HTTP request, authenticated with a SAML token for that service's relying
 * party. Every method checks network availability and builds a fresh HttpClient with the same
 * Authorization, User-Agent, Accept-Language and timeout headers. It waits on .Result for the
 * reply and logs the request and response only in developer mode. GetFavorites returns the stored
 * entries, SetFavorites returns the new entry's Id, and RemoveFavorites reports success as a bool.
 * GetFavorites and RemoveFavorites log failures and return an empty or false result, while
 * SetFavorites logs them and rethrows.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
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
  public static class FavoritesService
  {
    private static ILog Logger = LogManager.GetLogger(typeof (FavoritesService));
    /// <summary>
    /// Cache of the signed-in user's details, filled on the first read of UserDetails and then
    /// shared by every later call, since nothing here resets it.
    /// </summary>
    private static UserInfo userDetails = null;

    private static UserInfo UserDetails
    {
      get
      {
        // The user manager is asked only while the cache is null, so if it hands back null it is
        // asked again on the next read.
        if (FavoritesService.userDetails == null)
          FavoritesService.userDetails = Manager.GetManager().UserManager.UserInfo;
        return FavoritesService.userDetails;
      }
    }

    public static List<FavoritesResponse> GetFavorites()
    {
      List<FavoritesResponse> favoritesResponseList = new List<FavoritesResponse>();
      string serviceUrl = string.Empty;
      string requestUrl = string.Empty;
      string authorization = string.Empty;
      // Without a network the empty list is returned at once, so callers see the same result for
      // being offline as for having no favorites.
      if (!Utilities.IsNetworkAvailable(false))
      {
        FavoritesService.Logger.Error("Network is not available, unable to ping www.bentley.com");
        return favoritesResponseList;
      }
      try
      {
        serviceUrl = Utilities.productSettingsServiceUrl + "settings/getall";
        // The query selects this product's favorites for the cached user: UserId, then ProductId
        // from Constants.CAProductId, then settingtype=Favorites taken from the enum name.
        requestUrl = serviceUrl + "?UserId=" + FavoritesService.UserDetails.UserId.ToString() + "&ProductId=" + Constants.CAProductId + "&settingtype=" + SettingType.Favorites.ToString();
        authorization = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl);
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          httpClient.DefaultRequestHeaders.Add("Authorization", authorization);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          // The arguments are TimeSpan(days, hours, minutes, seconds, milliseconds), so a setting
          // of 30 seconds becomes 30000 ms, which is a 30-second timeout.
          httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
          // This blocks on the async call, so a timeout or transport error surfaces as an
          // AggregateException that the catch below handles.
          HttpResponseMessage result = httpClient.GetAsync(requestUrl).Result;
          string responseBody = result.Content.ReadAsStringAsync().Result;
          // An empty body keeps the empty list instead of passing an empty string to the
          // deserializer.
          if (!string.IsNullOrEmpty(responseBody))
            favoritesResponseList = JsonConvert.DeserializeObject<List<FavoritesResponse>>(responseBody);
          if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            FavoritesService.Logger.Debug("Request URL is : " + requestUrl);
            FavoritesService.Logger.Debug("Response is : " + result.ToString());
            FavoritesService.Logger.Debug("DeserializeFromUrl for Get Favorites returned: " + responseBody);
          }
          if (Entity.Globals.CASessionInformation.IsDeveloperMode)
            ServiceCallsLogger.Log("GET", requestUrl, result, null);
        }
      }
      catch (Exception ex)
      {
        // Any failure, including token, transport or JSON errors, is logged and swallowed. The
        // returned list is whatever was assigned before the exception, which is the empty list
        // unless deserialization had already finished.
        FavoritesService.Logger.Error("Error to Get Favorites List from Product setting Service : " + requestUrl, ex);
        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in GetFavorites of FavoritesService.", ex);
      }
      return favoritesResponseList;
    }

    /// <summary>
    /// Posts one favorite and returns the Id parsed from the response body. The result stays an
    /// empty string when offline or when the body is empty.
    /// </summary>
    public static string SetFavorites(
      string itemType,
      string itemID,
      string userID,
      int productID,
      string itemJsonString,
      string itemSubType)
    {
      string favoriteId = string.Empty;
      string requestUrl = Utilities.productSettingsServiceUrl + "settings/create";
      // The token is fetched before the network check and outside the try, so an error here
      // reaches the caller without the logging in the catch below.
      string authorization = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl);
      if (!Utilities.IsNetworkAvailable(false))
      {
        FavoritesService.Logger.Error("Network is not available, unable to ping www.bentley.com");
        return favoriteId;
      }
      try
      {
        FavoritesRequest favoritesRequest = new FavoritesRequest()
        {
          ItemID = itemID,
          ItemJsonString = itemJsonString,
          ItemType = itemType,
          ProductId = Constants.CAProductId,
          SettingType = SettingType.Favorites.ToString(),
          UserId = userID,
          ItemSubType = itemSubType
        };
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          httpClient.DefaultRequestHeaders.Add("Authorization", authorization);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
          // The request goes out as UTF-8 JSON bytes with an explicit application/json content
          // type.
          string requestJson = JsonConvert.SerializeObject(favoritesRequest);
          byte[] bytes = Encoding.UTF8.GetBytes(requestJson);
          ByteArrayContent content = new ByteArrayContent(bytes);
          content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
          HttpResponseMessage result = httpClient.PostAsync(requestUrl, content).Result;
          string responseBody = result.Content.ReadAsStringAsync().Result;
          if (!string.IsNullOrEmpty(responseBody))
          {
            // The body is read as a single FavoritesResponse, and only its Id is kept.
            favoriteId = JsonConvert.DeserializeObject<FavoritesResponse>(responseBody).Id;
          }
          if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            FavoritesService.Logger.Debug("Request URL is : " + requestUrl);
            FavoritesService.Logger.Debug("Response is : " + result.ToString());
            FavoritesService.Logger.Debug("PostUserSettings: " + favoritesRequest);
            ServiceCallsLogger.Log("POST", requestUrl, result, favoritesRequest);
          }
          // A success status returns the parsed Id. Any other status is only logged, and the
          // method then returns the same variable, holding whatever Id the body yielded.
          if (result.IsSuccessStatusCode)
          {
            FavoritesService.Logger.Debug("Post favorites Success");
            return favoriteId;
          }
          FavoritesService.Logger.Debug("Favorite service failed to add row. response code = " + result.StatusCode.ToString());
        }
      }
      catch (Exception ex)
      {
        FavoritesService.Logger.Error("Error to post Favorites to Product setting Service : " + requestUrl, ex);
        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in SetFavorites ", ex);
        // Unlike the read and delete calls, failures here are rethrown after logging, so callers
        // must handle the exception.
        throw;
      }
      return favoriteId;
    }

    /// <summary>
    /// Deletes by parameters and returns true only for a success status. Being offline, a
    /// non-success status and any exception all give false.
    /// </summary>
    public static bool RemoveFavorites(string id, string itemType, string itemID, string userID)
    {
      string requestUrl = string.Empty;
      string authorization = string.Empty;
      Dictionary<string, object> dictionary = new Dictionary<string, object>();
      try
      {
        requestUrl = Utilities.productSettingsServiceUrl + "settings/DeleteSettingsByParameters";
        // Here the token call sits inside the try, so a failure to get a token also ends as a
        // logged false.
        authorization = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl);
        if (!Utilities.IsNetworkAvailable(false))
        {
          FavoritesService.Logger.Error("Network is not available, unable to ping www.bentley.com");
          return false;
        }
        // All six keys go to DeleteSettingsByParameters as the match parameters: product, setting
        // type, user, item type, item id and the entry's Id.
        dictionary.Add("ProductId", Constants.CAProductId);
        dictionary.Add("SettingType", SettingType.Favorites.ToString());
        dictionary.Add("UserId", userID);
        dictionary.Add("ItemType", itemType);
        dictionary.Add("ItemID", itemID);
        dictionary.Add("Id", id);
        ApiSettingsByParametersRequest parametersRequest = new ApiSettingsByParametersRequest()
        {
          Parameters = dictionary
        };
        using (HttpClient httpClient = WebClients.GetHttpClient())
        {
          httpClient.DefaultRequestHeaders.Add("Authorization", authorization);
          httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
          httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
          httpClient.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
          string requestJson = JsonConvert.SerializeObject(parametersRequest);
          byte[] bytes = Encoding.UTF8.GetBytes(requestJson);
          ByteArrayContent content = new ByteArrayContent(bytes);
          content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
          HttpResponseMessage result = httpClient.PostAsync(requestUrl, content).Result;
          string responseBody = result.Content.ReadAsStringAsync().Result;
          if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          {
            FavoritesService.Logger.Debug("Request URL is : " + requestUrl);
            FavoritesService.Logger.Debug("Response is : " + result.ToString());
            FavoritesService.Logger.Debug("PostUserSettings: User - " + userID + " and Item - " + itemID);
            ServiceCallsLogger.Log("POST", requestUrl, result, parametersRequest);
          }
          // IsSuccessStatusCode covers the whole 200 to 299 range, so a 204 with no body also
          // counts as deleted.
          if (result.IsSuccessStatusCode)
          {
            FavoritesService.Logger.Debug("Delete favorites Success");
            return true;
          }
          FavoritesService.Logger.Debug("Favorite service failed to delete row. response code = " + result.StatusCode.ToString());
        }
      }
      catch (Exception ex)
      {
        FavoritesService.Logger.Error("Error to Delete Favorites from Product setting Service : " + requestUrl, ex);
        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
          ServiceCallsLogger.Error("Failed in RemoveFavorites ", ex);
      }
      return false;
    }
  }
}
