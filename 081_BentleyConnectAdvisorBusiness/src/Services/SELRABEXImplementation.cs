/*
 * Fetches settings from the product settings service with a SAML token and turns the JSON replies
 * into dictionaries the client uses. The two GetDatafromPSService methods build the query URL,
 * check the network, send a blocking GET and return the raw body text. The public getters
 * deserialize that text into key/value lists. Organization settings are chosen by matching the
 * user's email domain against regex patterns, read from a local map file named in the app config
 * or else from the service. They are then merged with CA settings and product info fetched in
 * parallel, and stored in the local cache.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.Business.Services
{
    public sealed class SELRABEXImplementation
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SELRABEXImplementation));
        /// <summary>
        /// Shared by all callers and filled lazily inside GetOrganizationCASettingsData; once it
        /// holds a value, nothing here refreshes it, so later calls reuse the first user read.
        /// </summary>
        private static UserInfo UserDetails { get; set; }

        #region Relevance

        public static void GetRelevanceList(out Dictionary<string, double> relevanceDict)
        {
            // Assigned before the try so the caller always receives a dictionary, which is empty
            // when the network is down, the body is empty or the request throws.
            relevanceDict = new Dictionary<string, double>();
            try
            {
                var responseString = GetDatafromPSService(SettingType.Relevance.ToString());
                if (!string.IsNullOrEmpty(responseString))
                {
                    var response = JsonConvert.DeserializeObject<PSServiceResponse>(responseString);
                    if (response != null)
                    {
                        foreach (var item in response.KeyValueList)
                        {
                            relevanceDict.Add(item.Key, Convert.ToDouble(item.Value));

                        }
                        // Runs only after every entry was added without error; the dictionary
                        // built here is not passed to it.
                        Relevance.UpdateRelevanceinLocalDB();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error to Get Relevance List from Product setting Service", ex);
            }
        }

        #endregion Relevance

        #region WhatsNewTag

        public static string GetWhatsNewTagList(int ProductID)
        {
            string whatsnewtag = string.Empty;
            var productId = Convert.ToString(ProductID);
            try
            {
                // Unlike the other getters, the product id comes from the caller rather than the
                // fixed CA product id, and no setting version is sent.
                var responseString = GetDatafromPSServiceForWhatsNewTag(SettingType.WhatsNewTag.ToString(), ProductID.ToString());
                if (!string.IsNullOrEmpty(responseString))
                {
                    var response = JsonConvert.DeserializeObject<PSServiceResponse>(responseString);
                    if (response != null)
                    {

                        // Keys are matched to the current release label ignoring case, e.g. keys
                        // "R1" and "R2" with label "r2" select the value stored under "R2"; the
                        // query is lazy, so a null label or key only throws when Count runs, which
                        // is still inside the try.
                        var list = response.KeyValueList.Where(keyvalue => keyvalue.Key.ToLower() == Entity.Globals.CASessionInformation.ReleaseLabel.ToLower()).Select(keyvalue => keyvalue.Value);
                        // When no key matches, the method returns the empty string set at the top;
                        // if several match, the first in list order wins.
                        if (list.Count() > 0)
                            whatsnewtag = list.First();


                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error getting WhatsNew Tag List from Product setting Service", ex);
            }
            return whatsnewtag;
        }

        #endregion WhatsNewTag

        #region Configuration service instance
        /// <summary>
        /// Get configuration settings from Product setting Service
        ///</summary>
        public static Dictionary<string, string> GetConfigurationSettingsData(string settingtype)
        {
            var cloudSettings = new Dictionary<string, string>();
            try
            {
                var responseString = GetDatafromPSService(settingtype);
                if (!string.IsNullOrEmpty(responseString))
                {
                    var response = JsonConvert.DeserializeObject<PSServiceResponse>(responseString);
                    // A reply without KeyValueList yields an empty dictionary here instead of
                    // throwing.
                    if (response != null && response.KeyValueList != null)
                    {
                        foreach (var item in response.KeyValueList)
                        {
                            // On duplicate keys the first value is kept and later ones are only
                            // logged, e.g. [A=1, A=2] gives A=1.
                            if (!cloudSettings.ContainsKey(item.Key))
                                cloudSettings.Add(item.Key, item.Value);
                            else
                                Logger.Error("Key [" + item.Key + "] already exists in ConfigurationSettingsData, possible duplicate key ");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in GetConfigurationSettingsData ", ex);
            }
            return cloudSettings;
        }
        #endregion Configuration service instance

        /// <summary>
        ///  Get Data from Settings Service.
        /// </summary>
        /// <param name="settingtype">Relevance or Notification etc</param>
        /// <param name="versionNumber">CA versionNumber</param>
        public static string GetDatafromPSService(string settingtype, string versionNumber = null)
        {
            string responseStr = string.Empty;

            Logger.Debug($"GetDatafromPSService() called: settingtype='{settingtype}', version='{versionNumber}'");
            // The user id and product id are fixed constants; only the setting type varies, and a
            // null type is rendered as an empty query value by string interpolation.
            string apiurl =$"{Utilities.productSettingsServiceUrl}settings?UserId={Constants.dummyUserId}&ProductId={Constants.CAProductId}&settingtype={settingtype}";
            // The settingversion parameter is appended only for a non-empty version.
            if (!string.IsNullOrEmpty(versionNumber))
            apiurl += $"&settingversion={versionNumber}";
            // The token is requested before the network check, so it is fetched even when the call
            // then returns early.
            var token = $"SAML {SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl)}";

            // With no network the method returns the empty string without throwing, which callers
            // treat the same as an empty reply.
            if (!Utilities.IsNetworkAvailable())
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return responseStr;
            }

            try
            {
                using (var httpClient = WebClients.GetHttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add("Authorization", token);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The setting is in seconds and is converted to milliseconds, e.g. 30 gives a
                    // 30000 ms timeout.
                    httpClient.Timeout = TimeSpan.FromMilliseconds(ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);

                    // Result blocks the calling thread until the reply arrives; GetAsync does not
                    // throw on an error status, so the body of a failed response is still returned
                    // as text.
                    HttpResponseMessage response = httpClient.GetAsync(apiurl).Result;
                    responseStr = response.Content.ReadAsStringAsync().Result;

                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + apiurl);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug($"GetDatafromPSService returned: {responseStr}");

                        ServiceCallsLogger.Log("GET", apiurl, response);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"GetDatafromPSService : {apiurl}", ex);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in GetDatafromPSService", ex);
                }
                // Rethrows as a plain Exception carrying only the message, so callers see neither
                // the original exception type nor its stack.
                throw new Exception(ex.Message);
            }

            return responseStr;
        }

        /// <summary>
        ///  Get Data from Settings Service for WhatNew Tag for given release version .
        /// </summary>
        /// <param name="settingtype">WhatNewTag</param>
        /// <param name="ProductId">CA Release ProductId</param>
        public static string GetDatafromPSServiceForWhatsNewTag(string settingtype, string ProductId)
        {
            string responseStr = string.Empty;

            // Same request shape as GetDatafromPSService, but with the caller's product id and no
            // version parameter.
            string apiurl = $"{Utilities.productSettingsServiceUrl}settings?UserId={Constants.dummyUserId}&ProductId={ProductId}&settingtype={settingtype}";

            var token = $"SAML {SecurityTokenManager.GetSecurityToken(Utilities.productSettingServiceRelyingPartyUrl)}";

            if (!Utilities.IsNetworkAvailable())
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return responseStr;
            }

            try
            {
                using (var httpClient = WebClients.GetHttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add("Authorization", token);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    httpClient.Timeout = TimeSpan.FromMilliseconds(ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);

                    HttpResponseMessage response = httpClient.GetAsync(apiurl).Result;
                    responseStr = response.Content.ReadAsStringAsync().Result;


                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + apiurl);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug($"GetDatafromPSService returned: {responseStr}");

                        ServiceCallsLogger.Log("GET", apiurl, response);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"GetDatafromPSService : {apiurl}", ex);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in GetDatafromPSService. Settingtype: ", ex);
                }
                // Failures propagate the same way as in GetDatafromPSService; GetWhatsNewTagList
                // catches them and returns an empty tag.
                throw new Exception(ex.Message);
            }

            return responseStr;
        }

        /// <summary>
        /// Get the map of CA Organization configurations to list of regex patterns for
        /// the internet domains that the configuration is meant for.
        /// <para>
        /// This data is retrieved from a local config file or product settings service.
        /// </para>
        /// </summary>
        /// <returns>
        /// Map ["config-name","list of domains regex patterns"]
        /// </returns>
        public static Dictionary<string, List<string>> GetCAOrganization2DomainMap()
        {
            // configured map file within the install folder
            string mapfilepath = null;
            // Reads the entry assembly's own exe config; the map file path comes from its
            // CAOrgConfig2DomainMap app setting when that is present and non-empty.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetEntryAssembly().Location);
            if (config.AppSettings.Settings["CAOrgConfig2DomainMap"] != null && !string.IsNullOrEmpty(config.AppSettings.Settings["CAOrgConfig2DomainMap"].Value))
            {
                mapfilepath = Convert.ToString(config.AppSettings.Settings["CAOrgConfig2DomainMap"].Value);
                Logger.Debug($"configured map file path: '{mapfilepath}'. Does it exist: {File.Exists(mapfilepath)}");
            }

            // load/refresh group membership
            string responseStr = null;
            // File.Exists returns false for a null path, so an unset setting or a missing file
            // both fall through to the service.
            if (File.Exists(mapfilepath))
            {
                Logger.Debug($"reading CA Org2Domain map file['{mapfilepath}'] from disk.");
                responseStr = File.ReadAllText(mapfilepath);
            }
            else
            {
                Logger.Debug($"reading CA Org2Domain map file from service.");
                // This call sits outside the try below, so a service failure propagates to the
                // caller instead of producing an empty map.
                responseStr = GetDatafromPSService(Constants.CAOrgConfig2EmailDomainMap);
            }
           
            
            var msg = new Dictionary<string, List<string>>();
            try
            {
                var javaScriptSerializer = new JavaScriptSerializer();
                // The copy with OrdinalIgnoreCase makes only the top-level key match in any case;
                // group names inside keep their case. The expected shape is
                // {"caorgconfig2domainmap": {"cfgA": ["pattern1", "pattern2"]}}, where
                // JavaScriptSerializer turns objects into Dictionary<string, object> and arrays
                // into ArrayList.
                var d = new Dictionary<string, object>(javaScriptSerializer.Deserialize<Dictionary<string, object>>(responseStr), StringComparer.OrdinalIgnoreCase);
                // A missing top-level key throws KeyNotFoundException and a non-object value
                // leaves groupmap null; both end in the catch and an empty map.
                var groupmap = d["caorgconfig2domainmap"] as Dictionary<string, object>;
                foreach (var group in groupmap.Keys)
                {
                    // A non-string element makes Cast throw, which discards the whole map rather
                    // than just that group.
                    msg.Add(group, (groupmap[group] as System.Collections.ArrayList).Cast<string>().ToList());
                }

                return msg;

            }
            catch (Exception ex)
            {
                // Parse errors go only to the console, not the logger, and the caller gets an
                // empty map.
                Console.WriteLine(ex.Message);
                // noop
            }

            return new Dictionary<string, List<string>>();
        }

        public static string FindCAOrganizationConfigurationSettings(string emailDomain)
        {
            Logger.Info($"Determining ca config for email domain '{emailDomain}'");

            if (!string.IsNullOrEmpty(emailDomain))
            {
                
                try
                {

                    var foundGroups = new List<string>();

                    var ca2domainMap = GetCAOrganization2DomainMap();
                    // Every pattern of every configuration is tested, and a configuration is added
                    // once per matching pattern, so one configuration can appear several times and
                    // trigger the multiple-match warning on its own.
                    foreach (var caconfig in ca2domainMap.Keys)
                    {
                        foreach (var regexPattern in ca2domainMap[caconfig])
                        {
                            // IsMatch is unanchored, so a pattern such as example\.com also
                            // matches "mail.example.com" and "example.com.au"; an invalid pattern
                            // or a match running past the one-second timeout throws and makes the
                            // whole lookup return null.
                            var regex = new Regex(regexPattern, RegexOptions.IgnoreCase, TimeSpan.FromSeconds(1));
                     
                            if (regex.IsMatch(emailDomain))
                                foundGroups.Add(caconfig);
                        }
                    }

                    if (foundGroups == null || foundGroups.Count == 0)
                    {
                        Logger.Info($"No ca org configuration found for domain '{emailDomain}'");
                        return null;
                    }
                    else
                    {
                        if (foundGroups.Count > 1)
                        {
                            Logger.Warn($"**Multiple matching configurations found: '{String.Join(",", foundGroups)}'. First one wins**");
                        }

                        Logger.Info($"CA Org Configuration = {foundGroups[0]}");
                        // The winner is the first match in dictionary enumeration order of the
                        // map, followed by pattern order within each entry.
                        return foundGroups[0];
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    // No op;
                }

            }
            // Null is returned for an empty domain, for no match and for any failure, including
            // one from loading the map.
            return null;
        }
        
        #region CAOrgConfig
        /// <summary>
        /// This method will get organizational defined CA settings if any to show .
        /// </summary>
        public static Dictionary<string, string> GetOrganizationCASettingsData()
        {
            Dictionary<string, string> orgCASettingsData = new Dictionary<string, string>();

            try
            {
                Dictionary<string, string> orgConfigData = new Dictionary<string, string>();
                Dictionary<string, string> CASettings = new Dictionary<string, string>();
                Dictionary<string, string> CCProductInformation = new Dictionary<string, string>();

                /* Improve the performance of startup by reading 
                 * product settings from the service in parallel.
                 */
                Parallel.Invoke(new System.Action[] {

                    /* Find the org config data*/ 
                    () =>
                    {
                        Logger.Debug("BEGIN: Checking for organization settings. ");

                        // find the credential user info
                        if (UserDetails == null)
                            UserDetails = Manager.GetManager().UserManager.UserInfo;
                        var currentUser = UserDetails == null ? string.Empty : UserDetails.UserEmail;
                        
                            // A proprietary configuration name, when set, is used directly instead
                            // of the email lookup; the else branch also runs when the email is
                            // empty, passing whatever that name holds, possibly empty.
                            if (!string.IsNullOrEmpty(currentUser) && string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProprietaryConfiguration))
                        {
                            var orgconfig = FindCAOrganizationConfigurationSettings(currentUser.ToLower().Split(new[] { '@' }, 2)[1]);
                            
                            Logger.Debug($"Searching organization settings [{orgconfig}] for user {currentUser?.ToLower()}");                            
                            orgConfigData = GetConfigurationSettingsData(orgconfig);
                            Logger.Debug($"organization settings [{orgconfig}] found: {orgConfigData != null} ");

                        }
                        else
                        {
                            Logger.Debug($"Searching organization settings [{Entity.Globals.CASessionInformation.ProprietaryConfiguration}]");
                            orgConfigData = GetConfigurationSettingsData(Entity.Globals.CASessionInformation.ProprietaryConfiguration);
                            Logger.Debug($"organization settings [{Entity.Globals.CASessionInformation.ProprietaryConfiguration}] found: {orgConfigData != null} ");

                        }
                        Logger.Debug("END: Checking for organization settings.");
                    },

                    /* Find the CA settings*/
                    () =>
                    {
                        CASettings = GetConfigurationSettingsData(Constants.CASettings);

                    },

                    /* Find the product info*/
                    () =>
                    {
                        CCProductInformation = GetConfigurationSettingsData(Constants.CCProductInfo);

                    }
                });

                // Organization values form the base; when present, this reuses the same dictionary
                // instance, which the merges below then modify.
                if (orgConfigData != null && orgConfigData.Count > 0)
                    orgCASettingsData = orgConfigData;

                if (CASettings != null && CASettings.Count > 0)
                {
                    foreach (var keyValue in CASettings)
                    {
                        if (orgCASettingsData.ContainsKey(keyValue.Key))
                        {
                            // For a key both sources share, the CA value replaces the organization
                            // value only when it is "false" in any case. So org {Feature: true}
                            // with CA {Feature: false} gives false, while org false with CA true
                            // stays false; a null CA value throws here.
                            if (keyValue.Value.ToLower() == "false")
                                orgCASettingsData[keyValue.Key] = keyValue.Value;
                        }
                        else
                        {
                            orgCASettingsData.Add(keyValue.Key, keyValue.Value);
                        }
                    }
                }
                if (CCProductInformation != null && CCProductInformation.Count > 0)
                {
                    foreach (var keyValue in CCProductInformation)
                    {
                        // Product info only fills keys not yet present and never overrides
                        // organization or CA values.
                        if (!orgCASettingsData.ContainsKey(keyValue.Key))
                        {    
                            orgCASettingsData[keyValue.Key] = keyValue.Value;
                        }
                    }
                }

                if (orgCASettingsData != null && orgCASettingsData.Count > 0)
                {
                    // The cache is replaced only when there is data, so an empty result leaves any
                    // previously cached settings in place.
                    LocalCacheDatabase.OrgCASettings = orgCASettingsData;
                    foreach (var item in orgCASettingsData)
                        Logger.Info("OrganizationCASettingsData: Key: " + item.Key + ", Value: " + item.Value);
                }
                else
                {
                    Logger.Info("[CA-PC]: No cloud data found for configuration.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in GetOrganizationCASettingsData ", ex);
            }
            // If a merge step threw, the catch falls through and this returns whatever was merged
            // so far without caching it.
            return orgCASettingsData;
           

        }
        #endregion CAOrgConfig
        
    }
}
