/*
 * Static helpers for the advisor UI. They fetch and deserialize web content: RSS as XML, learning,
 * course, transcript and search data as JSON, and YouTube channel data. They resolve service
 * addresses through the discovery client and send feature-usage events to FeatureTracking. Apart
 * from the YouTube and search-posting methods, each fetch first calls IsNetworkAvailable, which
 * runs CheckForInternetConnection's three parallel probes, and returns null or an empty result
 * without a request when they all fail. The region methods must run before the code that reads
 * their fields: GetSearchStringServiceUrlByRegionCode fills the search fields used by
 * PostSearchString, and GetLearnUrlByRegionCode fills the Learn and STS fields. Shared static
 * state includes the request timeout, the lazily built discovery client, the cached userBPID and
 * the userData dictionary that the feature calls lock and refill.
 */
using LearnModel = Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.PersonalLearn;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.Entity;
using FeaturedChannels = Bentley.Connect.Advisor.Entity.FeaturedChannels.FeaturedChannels;
using UserModel = Bentley.Connect.Advisor.UI.Model.UserModel;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client.API.V1;
using Bentley.Discovery;
using Google.Apis.YouTube.v3.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace Bentley.Connect.Advisor.UI
{
    public static class Utilities
    {
        /// <summary>
        /// Created by the first GetUrlFromBUDDI call and reused afterwards. SetWebProxy is applied
        /// only at that creation, so proxy settings that change later do not reach this client.
        /// </summary>
        static private Bentley.Discovery.BUDDIClient s_buddiClent = null;

        /// <summary>
        /// Set only by GetLearnUrlByRegionCode, together with userNamePassword, learnUrl,
        /// learnReachUrl and learnEmbeddedVideoUrl. All five stay empty until that method receives
        /// one of the codes it handles.
        /// </summary>
        public static string activeSTSURL = string.Empty;
        public static string userNamePassword = string.Empty;
        public static string learnUrl = string.Empty;
        public static string learnReachUrl = string.Empty;
        public static string learnEmbeddedVideoUrl = string.Empty;
        /// <summary>
        /// Filled by GetSearchStringServiceUrlByRegionCode: this field is the discovery address
        /// plus Constants.SearchServiceRoute, and the next is the bare address used as the relying
        /// party for the token. PostSearchString returns without posting while this field is still
        /// empty.
        /// </summary>
        public static string searchServiceUrl = string.Empty;
        public static string searchServiceRelyingPartyUrl = string.Empty;
        /// <summary>
        /// Scratch dictionary shared by the MarkFeature and StartFeature overloads. Each call locks
        /// it, clears it and refills it before handing it to FeatureTracking, so it never carries
        /// pairs from an earlier call. StringDictionary compares its keys case-insensitively.
        /// </summary>
        public static StringDictionary userData = new StringDictionary();
        /// <summary>
        /// Maps a country ID to its display name. It is filled once by the static constructor, and
        /// its keys are stored lower-cased so GetCountryName can match an ID given in any case.
        /// </summary>
        private static readonly Dictionary<String, String> s_CountryIDs = new Dictionary<String, String>();
       
        /// <summary>
        /// Per-request timeout in seconds for the web calls below; it starts at 0 and only the
        /// property setter changes it. The HttpClient calls turn it into milliseconds, so 3 becomes
        /// 3000 ms. The RSS fetch keeps the request's own default while it is 0.
        /// </summary>
        private static int s_TimeoutForWebServicesInSeconds = 0;
        public static int DEFAULT_TimeTimeoutForWebServicesInSeconds = 3;
        public static int DEFAULT_AUTOREFRESH_TIMEOUT_RATE = 60;
        /// <summary>
        /// One shared generator for GetRandomYoutubeKey. Creating a new Random on every call could
        /// give generators seeded from the same clock value, and so the same key, for calls made
        /// close together.
        /// </summary>
        private static Random getRandom = new Random();
        /// <summary>
        /// Business partner ID cached by GetLearnVideoUrl. It is looked up only while empty, so
        /// once a lookup succeeds its value is reused for the rest of the process.
        /// </summary>
        public static string userBPID = string.Empty;
        public static int TimeoutForWebServicesInSeconds
        {
            get
            {
                return s_TimeoutForWebServicesInSeconds;
            }

            set
            {
                s_TimeoutForWebServicesInSeconds = value;
            }
        }
        
        /// <summary>
        /// Runs once before the first use of any static member, so s_CountryIDs is already filled
        /// when GetCountryName is first called.
        /// </summary>
        static Utilities()
        {      
            PopulateCountryIDs();
        }

        //Temporary Hardcoded Data
        static void PopulateCountryIDs()
        {
            // Dictionary.Add throws on a repeated key. The catch below then ends the fill: entries
            // added before the failure remain and later ones are not added. Different IDs may
            // share a name, as the two entries for Luxembourg and the two for Serbia do.
            try
            {
                // Each key is lower-cased on insertion to match the lower-casing of the lookup in
                // GetCountryName.
                s_CountryIDs.Add("60bad291-387e-4e9f-a394-0eb3683952db".ToLower(), "United States");
                s_CountryIDs.Add("405a97ee-fbea-443c-83ae-fa6f0ce26573".ToLower(), "France");
                s_CountryIDs.Add("d2c08e86-95da-47a4-9270-30a5e8303f8a".ToLower(), "China");
                s_CountryIDs.Add("c7d5aac0-c199-4f5e-b2fe-1872753eab97".ToLower(), "Brazil");
                s_CountryIDs.Add("59f3fb96-f755-42fa-8ac2-c420d6a03d53".ToLower(), "Canada");
                s_CountryIDs.Add("32e4a38f-b2e2-47ef-9561-c60fd012a6f4".ToLower(), "Austria");
                s_CountryIDs.Add("9ef243aa-ff6e-461c-87cb-ed40a38c8b89".ToLower(), "Azerbaijan");
                s_CountryIDs.Add("6256d649-2ae5-463d-bd62-3e4157f2422c".ToLower(), "Belarus");
                s_CountryIDs.Add("fc4d637a-bb23-4623-aa19-2e136d2ab5b8".ToLower(), "Belgium");
                s_CountryIDs.Add("b69ef6c2-cf60-4357-8650-f791a409020a".ToLower(), "Bosnia and Herzegovina");
                s_CountryIDs.Add("fad16168-04d2-4126-8411-0da6e8a1c15f".ToLower(), "Bulgaria");
                s_CountryIDs.Add("ec49e739-2608-46e8-a397-1b7113df4f0e".ToLower(), "Croatia");
                s_CountryIDs.Add("12f0b209-8ec2-4367-af0f-5a270d0f776f".ToLower(), "Czech Republic");
                s_CountryIDs.Add("9baa1319-1f6d-4609-a1ca-3c661bf533fe".ToLower(), "Denmark");
                s_CountryIDs.Add("8c6070b9-ed52-42da-b288-02b3d0726173".ToLower(), "Estonia");
                s_CountryIDs.Add("c0a3dbc5-da4d-4c05-8ee4-0626949f196c".ToLower(), "Finland");
                s_CountryIDs.Add("3cd86291-c773-48ac-afbe-aba872762583".ToLower(), "Germany");
                s_CountryIDs.Add("325ba9f2-b249-47f2-b4df-0159b9999a01".ToLower(), "Greece");
                s_CountryIDs.Add("92c4726f-675d-4dd8-a5b8-94d1187be532".ToLower(), "Hungary");
                s_CountryIDs.Add("1f11e328-e46b-467d-bb6b-3ef3223e85ec".ToLower(), "Iceland");
                s_CountryIDs.Add("676154a6-888d-4011-96b4-70a6bc3c42fc".ToLower(), "Italy");
                s_CountryIDs.Add("36106e5d-107f-452b-ae0a-0f2dc87187df".ToLower(), "Kazakhstan");
                s_CountryIDs.Add("19e56562-c5bf-467e-bbf8-1eff238dc3af".ToLower(), "Latvia");
                s_CountryIDs.Add("d8208e64-5c9e-4fbb-86b6-7ce529108295".ToLower(), "Lithuania");
                s_CountryIDs.Add("570b839c-ae23-44e0-88c2-25d507160f3e".ToLower(), "Luxembourg");
                s_CountryIDs.Add("d2c62a80-d72e-4707-b95c-64e978c3a8b3".ToLower(), "Netherlands");
                s_CountryIDs.Add("7ecbb39b-af1f-4bf7-abbd-d71cd9db9eae".ToLower(), "Norway");
                s_CountryIDs.Add("83908c4f-c172-4b48-a931-dfe0a7f103bb".ToLower(), "Poland");
                s_CountryIDs.Add("35505aaa-5620-461c-852d-73666c8c3bbb".ToLower(), "Portugal");
                s_CountryIDs.Add("2537a8c0-a820-4bb0-a278-0629719217eb".ToLower(), "Romania");
                s_CountryIDs.Add("112926ce-0408-4ed5-abb2-8fd30c2fd102".ToLower(), "Serbia");
                s_CountryIDs.Add("8d4463e4-7c5f-4ccf-bef5-d79b8aef9964".ToLower(), "Slovakia");
                s_CountryIDs.Add("2be130a7-0793-40bd-9817-e7d1b64a866d".ToLower(), "Slovenia");
                s_CountryIDs.Add("e8e1ff56-0a69-4b5b-a269-716a9ca17f10".ToLower(), "Spain");
                s_CountryIDs.Add("be578d72-3053-4653-b3fe-8fe2594d7312".ToLower(), "Sweden");
                s_CountryIDs.Add("8ac41c60-425d-4504-aecf-21e8a4a5ff60".ToLower(), "Switzerland");
                s_CountryIDs.Add("8a8670f9-4f5f-4b70-af4a-bee1af7cf2ec".ToLower(), "United Kingdom");
                s_CountryIDs.Add("b86ef680-25fa-4212-b63a-7b089a0abf04".ToLower(), "Argentina");
                s_CountryIDs.Add("f5ef919c-c836-414a-9dbe-74cd6205374a".ToLower(), "Bolivia");
                s_CountryIDs.Add("7c0437f1-062c-4e15-a1ed-c82c338da7a1".ToLower(), "Chile");
                s_CountryIDs.Add("bba40f21-9568-4e7b-9667-c834f3e28283".ToLower(), "Colombia");
                s_CountryIDs.Add("1c5f9129-f753-44e6-838e-98abaad6d495".ToLower(), "Ecuador");
                s_CountryIDs.Add("87b0e6ba-7daf-482d-a8ae-628e83064434".ToLower(), "Mexico");
                s_CountryIDs.Add("6864b9ea-4773-470f-b080-de2c4de4ad96".ToLower(), "Panama");
                s_CountryIDs.Add("43a303bf-99a0-4765-98ba-3e06c2d75d56".ToLower(), "Peru");
                s_CountryIDs.Add("fe5d7fd1-af55-4e46-8d98-a3734377f454".ToLower(), "Venezuela");
                s_CountryIDs.Add("f2f616c7-690a-4ef9-8899-7bc4c9d96f85".ToLower(), "Angola");
                s_CountryIDs.Add("f19bc616-0325-404b-8e85-42b4cb3235c3".ToLower(), "Bahrain");
                s_CountryIDs.Add("95a737e5-d11c-4d0a-a249-d0dd17f0601c".ToLower(), "Cyprus");
                s_CountryIDs.Add("9ba0e78d-a38b-42f2-ab33-590c4233afcf".ToLower(), "Egypt");
                s_CountryIDs.Add("76ac8c55-c371-4c5c-a733-52e9b7e8cc63".ToLower(), "Ethiopia");
                s_CountryIDs.Add("36d304af-2a69-454d-98f8-1d6814d3cf03".ToLower(), "Israel");
                s_CountryIDs.Add("8adc09e4-5646-4d32-94b4-481594d622d0".ToLower(), "Iraq");
                s_CountryIDs.Add("5f776a2a-a001-4232-8c60-f33b6050bf72".ToLower(), "Jordan");
                s_CountryIDs.Add("6bbec132-f64b-4556-b6b1-17fb9863a99a".ToLower(), "Kenya");
                s_CountryIDs.Add("fb296cf9-77d4-4b58-9c19-cc7588d5814d".ToLower(), "Kuwait");
                s_CountryIDs.Add("deb54b84-881e-4c6f-a9ac-2e83370a51e9".ToLower(), "Nigeria");
                s_CountryIDs.Add("ea97ba19-530e-4635-9a56-5900a8df6077".ToLower(), "Oman");
                s_CountryIDs.Add("7698ae12-de46-48b4-8a32-04760cb5ae42".ToLower(), "Qatar");
                s_CountryIDs.Add("d702b4f8-85c6-4147-9c61-d62217703957".ToLower(), "Saudi Arabia");
                s_CountryIDs.Add("c1680cc9-b209-4f18-b1fb-90ccf0a0dc18".ToLower(), "South Africa");
                s_CountryIDs.Add("d9d35f70-e7ad-46dc-ace6-e7d7e0c3ca6b".ToLower(), "Turkey");
                s_CountryIDs.Add("0c5d3285-d633-445e-9b32-f1ccf46ba2ba".ToLower(), "United Arab Emirates");
                s_CountryIDs.Add("384c9104-2432-41c0-a1ce-48f2e9ac8654".ToLower(), "Zambia");
                s_CountryIDs.Add("ff645c64-5401-44dc-94e5-0ede041baa20".ToLower(), "Zimbabwe");
                s_CountryIDs.Add("e1943d75-f0b1-40ab-924c-3ee9f4ee76d1".ToLower(), "Australia");
                s_CountryIDs.Add("e6f051d9-da1c-4f83-9151-2d1414a07c09".ToLower(), "Bangladesh");
                s_CountryIDs.Add("7b6561db-e3d1-4668-bd21-c75d93face5a".ToLower(), "Hong Kong");
                s_CountryIDs.Add("bfac9752-a223-45e2-9547-c31e8532fb47".ToLower(), "India");
                s_CountryIDs.Add("009afd9f-17e2-4c06-9367-8376930c67c0".ToLower(), "Indonesia");
                s_CountryIDs.Add("db4c1644-c020-4e0c-be98-f5e45f908809".ToLower(), "Japan");
                s_CountryIDs.Add("2fb90cf5-17a7-484f-8569-077f78f7e912".ToLower(), "Malaysia");
                s_CountryIDs.Add("51c17356-1368-4ba7-9515-991b06862c01".ToLower(), "Nepal");
                s_CountryIDs.Add("6b26e496-df24-4bda-bd21-2267f95a7d57".ToLower(), "New Zealand");
                s_CountryIDs.Add("61e5391c-0316-47c5-97de-249537f2297c".ToLower(), "Pakistan");
                s_CountryIDs.Add("2665b76c-a0d6-4d47-fenlerio7-e2ad5d1c72a6".ToLower(), "Philippines");
                s_CountryIDs.Add("5e27c45c-0283-4d28-95e1-171345886db1".ToLower(), "Singapore");
                s_CountryIDs.Add("fb0f92b8-3e9b-42f5-b913-0b010bc029fe".ToLower(), "South Korea");
                s_CountryIDs.Add("8d82cc19-46ec-4ea5-8f6f-bb916fc4e6ad".ToLower(), "Sri Lanka");
                s_CountryIDs.Add("85306688-ec57-4a7f-b5fb-6073bb09fea0".ToLower(), "Taiwan");
                s_CountryIDs.Add("3a83292e-e950-49d1-a3f8-5077afa9d1ae".ToLower(), "Thailand");
                s_CountryIDs.Add("8341302d-7e50-4004-8b29-6e28316066f3".ToLower(), "Ghana");
                s_CountryIDs.Add("72b6341d-73e5-4a6a-9a8d-02ee64a85237".ToLower(), "Botswana");
                s_CountryIDs.Add("97383ef2-78e9-44eb-924c-78da16adfc06".ToLower(), "Lebanon");
                s_CountryIDs.Add("4e350da0-5e57-4a57-b83e-79109b63acd7".ToLower(), "Paraguay");
                s_CountryIDs.Add("de8549d2-46de-4a3a-b324-616a46b427a3".ToLower(), "Uruguay");
                s_CountryIDs.Add("8bb1faad-cf6b-4a87-973e-215a0dd4c67b".ToLower(), "Mali");
                s_CountryIDs.Add("5fbaa893-8347-4fb0-9231-e71f7a277a5a".ToLower(), "Algeria");
                s_CountryIDs.Add("c4419fe8-2c5a-466b-b4f0-d292272bad79".ToLower(), "Cambodia");
                s_CountryIDs.Add("f2c2a41e-dd4d-49d3-a0ea-bf22cd56f61b".ToLower(), "Ireland");
                s_CountryIDs.Add("4e6d2909-fcc7-4213-aa96-5a30f8795160".ToLower(), "Luxembourg");
                s_CountryIDs.Add("13c03fb2-6e87-4e7b-bb55-25bf4d56bd9e".ToLower(), "Namibia");
                s_CountryIDs.Add("2b39b714-82c7-43ba-beee-930726c0f466".ToLower(), "Ukraine");
                s_CountryIDs.Add("71abaac3-96b0-42a2-b72e-9d684c5046b8".ToLower(), "Uganda");
                s_CountryIDs.Add("fe62341e-5e5c-4ab2-acb5-8750ec4c63c4".ToLower(), "Albania");
                s_CountryIDs.Add("11228436-9fe3-4749-b124-bb0369f76087".ToLower(), "Serbia");
                s_CountryIDs.Add("410be91e-7c8d-479c-92f0-811a55581b4f".ToLower(), "Russia");
                s_CountryIDs.Add("5e5aadb0-e15e-4b14-9512-c5191b44df8f".ToLower(), "Global");
            }
            catch (Exception e)
            {
                // Logged and not rethrown, because an exception escaping a static constructor
                // turns every later access to Utilities into a TypeInitializationException.
                CALogger.Instance.Error("CountryIDs static constructor",e);
            }
        }
        /// <summary>
        /// Returns null for a null CountryID, and also for an unknown one. On a miss TryGetValue
        /// overwrites the out variable with default(string), so the "" starting value never reaches
        /// the caller. Matching ignores case: an upper-case form of a stored ID finds the same
        /// entry.
        /// </summary>
        public static String GetCountryName(String CountryID)
        {
            if (s_CountryIDs != null && CountryID != null)
            {
                String countryName = "";
                s_CountryIDs.TryGetValue(CountryID.ToLower(), out countryName);
                return countryName;
            }
            return null;
        }
        /// <summary>
        /// Decides whether position index lies between a tagStart and a tagEnd by looking only at
        /// which tag comes next after index, compared case-insensitively. Example with
        /// "a&lt;b&gt;x&lt;/b&gt;y", "&lt;b&gt;" and "&lt;/b&gt;": index 4 ('x') finds no
        /// "&lt;b&gt;" ahead and "&lt;/b&gt;" at 5, so the result is true. Index 0 finds
        /// "&lt;b&gt;" at 1 before "&lt;/b&gt;" at 5, so the result is false.
        /// </summary>
        internal static bool IsIndexInsideTag(String content, int index, String tagStart, String tagEnd)
        {
            if (!String.IsNullOrEmpty(content) && content.Length > index && index >= 0)
            {
                // Both searches start at index and move forward only. Tags that appear before
                // index never influence the result.
                int startTagIndex = content.IndexOf(tagStart, index, System.StringComparison.CurrentCultureIgnoreCase);
                int endTagIndex = content.IndexOf(tagEnd, index, System.StringComparison.CurrentCultureIgnoreCase);
                // No tag of either kind follows, so the index is read as outside.
                if (startTagIndex < 0 && endTagIndex < 0)
                {
                    return false;
                }
                // Only a closing tag follows, so the index is read as inside an open pair.
                if (startTagIndex < 0 && endTagIndex > 0)
                {
                    return true;
                }
                if (startTagIndex > 0 && endTagIndex < 0)
                {
                    return false;
                }
                // An opening tag comes before the next closing tag, so that closing tag belongs to
                // a later pair and the index is outside.
                if (startTagIndex > 0 && endTagIndex > 0 && endTagIndex > startTagIndex)
                {
                    return false;
                }
                // A closing tag comes first, so the index sits before the end of the current pair
                // and counts as inside.
                if (startTagIndex > 0 && endTagIndex > 0 && endTagIndex < startTagIndex)
                {
                    return true;
                }
            }
            // Reached for empty content, for an index out of range, and for a tag found at
            // position 0, since the tests above use > 0. All of these return true.
            return true;
        }
        /// <summary>
        /// Returns the discovery URL for urlName in regionCode, which defaults to 1. When the
        /// connectivity probe fails it returns an empty string without contacting discovery.
        /// </summary>
        public static string GetUrlFromBUDDI(string urlName,int regionCode=1)
        {            
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping google.com");
                return String.Empty;
            }
            // The client is built and given proxy settings only once; later calls reuse it
            // unchanged.
            if (s_buddiClent == null)
            {
                s_buddiClent = new BUDDIClient();
                SetWebProxy(s_buddiClent);
            }

            return s_buddiClent.GetUrl(urlName,regionCode);
        }

        //Get Random Youtube Application key defiend for CA.
        //CA application has 5 application keys defined in Resource file
        public static string GetRandomYoutubeKey()
        {
            // The starting value survives only when the resource lookup throws.
            // ResourceManager.GetString returns null for a name it does not find, so a missing
            // numbered key yields null, not this fallback.
            string val = Constants.youtubeApiKey0;
            try
            {
                // Next(0, 5) gives 0 to 4, so the name is youtubeApiKey0 through youtubeApiKey4; a
                // draw of 3 reads "youtubeApiKey3". Repeated calls therefore spread over the five
                // keys.
                val = Constants.ResourceManager.GetString("youtubeApiKey" + getRandom.Next(0, 5));
            }
            catch (Exception e)
            {                
                CALogger.Instance.Error("GetRandomYoutubeKey", e);                
            }
            return val;
        }

        /// <summary>
        /// Downloads url and deserializes the body as RSSXML with the serializer cached by
        /// SerializerHelper. It returns null without a request when the probe fails. Request and
        /// parse errors are logged with the URL and rethrown, so callers must handle both a null
        /// result and exceptions.
        /// </summary>
        public static RSSXML DeserializeFromUrl(string url)
        {
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return null;
            }
            
            RSSXML result = null;
            using (var logger = new CAScopedLogger("DeserializeFromUrl", true))
            {
                try
                {
                    // KeepAlive false closes the connection after this single request rather than
                    // leaving it open for reuse.
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.Method = "Get";
                    req.KeepAlive = false;
                    // A setting still 0 (none read from the configuration) keeps the request's default timeout.
                    if (TimeoutForWebServicesInSeconds > 0)
                    {
                        req.Timeout = TimeoutForWebServicesInSeconds * 1000;
                    }

                    // GetResponse throws WebException for a non-success status; the catch below
                    // logs it and rethrows.
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(resp.GetResponseStream()))
                        {
                            System.Xml.Serialization.XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(RSSXML));
                            result = (RSSXML)serializer.Deserialize(reader);

                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Debug("DeserializeFromUrl request url: " + url);
                                CALogger.Instance.Debug("DeserializeFromUrl for RSS returned: " + result.ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("DeseriaizefromURL : " + url, ex);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the learning items from the response's docs array. It skips any item the list
        /// already Contains, as judged by CommonItem's equality, so a repeated doc is added once.
        /// When offline it returns an empty list without a request; other failures are logged and
        /// rethrown.
        /// </summary>
        public static List<CommonItem> DeserializeFromUrl(string url, string token)
        {
            List<CommonItem> result = new List<CommonItem>();
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return result;
            }
            try
            {
                // A new HttpClient for each call, disposed at the end. The token is sent verbatim
                // as the Authorization header, so callers include any scheme prefix themselves.
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    // A fixed user agent and English Accept-Language. The same three headers recur
                    // in the search and Learn video helpers below.
                    string agentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    client.DefaultRequestHeaders.Add("User-Agent", agentString.ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // TimeSpan(days, hours, minutes, seconds, milliseconds): a setting of 3
                    // seconds gives 3000 ms.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    // Blocks on .Result. A failed request surfaces as an AggregateException, which
                    // the catch logs and rethrows.
                    var response = client.GetAsync(url).Result;
                    // The status code is not examined. Whatever body arrives goes to the JSON
                    // parser, and a body that does not parse ends in the catch.
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Request URL is : " + url);
                        CALogger.Instance.Debug("Response is : " + response.ToString());
                        CALogger.Instance.Debug("DeserializeFromUrl for LEARN returned: " + responseString);
                    }

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        LearnModel.RootObject results = JsonConvert.DeserializeObject<LearnModel.RootObject>(responseString);

                        // A body without a response object leaves the list empty instead of
                        // failing.
                        if (results.response != null)
                        {
                            foreach (var item in results.response.docs)
                            {
                                if (!result.Contains(item))
                                {
                                    result.Add(item);
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeseriaizefromURL : " + url, ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Uses the same request pattern as the learning-items overload but returns the whole
        /// deserialized RootObject. An empty RootObject comes back when offline or when the body is
        /// empty; request and parse errors are rethrown.
        /// </summary>
        public static LearnModel.RootObject DeserializeCoursesFromUrl(string url, string token)
        {
            LearnModel.RootObject results = new LearnModel.RootObject();
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return results;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Request URL is : " + url);
                        CALogger.Instance.Debug("Response is : " + response.ToString());
                        CALogger.Instance.Debug("DeserializeCoursesFromUrl for LEARN returned: " + responseString);
                    }

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        results = JsonConvert.DeserializeObject<LearnModel.RootObject>(responseString);
                    }
                }

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeserializeCoursesFromUrl : " + url, ex);
                throw;
            }
            return results;
        }
        /// <summary>
        /// Returns the LearningPathsAPI parsed from the body. It returns an empty instance when
        /// offline or when the body is empty, and rethrows on errors. The return sits inside the
        /// try, so the catch is the only path that ends without a value.
        /// </summary>
        public static LearningPathsAPI DeserializeLearningPathsFromUrl(string url, string token)
        {
            LearningPathsAPI results = new LearningPathsAPI();
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return results;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Request URL is : " + url);
                        CALogger.Instance.Debug("Response is : " + response.ToString());
                        CALogger.Instance.Debug("DeserializeLearningPathsFromUrl for LearningPaths returned: " + responseString);
                    }

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        results = JsonConvert.DeserializeObject<LearningPathsAPI>(responseString);
                    }
                }
                return results;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeserializeLearningPathsFromUrl : " + url, ex);
                throw;
            }
        }

        /// <summary>
        /// Same contract as DeserializeLearningPathsFromUrl, with the body typed as
        /// LearningPathsCoursesAPI.
        /// </summary>
        public static LearningPathsCoursesAPI DeserializeLearningPathsCoursesFromUrl(string url, string token)
        {
            LearningPathsCoursesAPI results = new LearningPathsCoursesAPI();
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return results;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Request URL is : " + url);
                        CALogger.Instance.Debug("Response is : " + response.ToString());
                        CALogger.Instance.Debug("DeserializeLearningPathsCoursesFromUrl for LearningPathsCourses returned: " + responseString);
                    }

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        results = JsonConvert.DeserializeObject<LearningPathsCoursesAPI>(responseString);
                    }
                }
                return results;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeserializeLearningPathsCoursesFromUrl : " + url, ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other learning fetches, this one never rethrows. A failure is logged and the
        /// caller still receives the empty UserTranscriptAPI created here, so an error and an empty
        /// transcript look the same to callers.
        /// </summary>
        public static UserTranscriptAPI DeserializeUserTranscriptFromUrl(string url, string token)
        {
            UserTranscriptAPI results = new UserTranscriptAPI();
            if (!IsNetworkAvailable())
            {
                CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                return results;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Request URL is : " + url);
                        CALogger.Instance.Debug("Response is : " + response.ToString());
                        CALogger.Instance.Debug("DeserializeUserTranscriptFromUrl for usertranscript returned: " + responseString);
                    }

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        results = JsonConvert.DeserializeObject<UserTranscriptAPI>(responseString);
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeserializeUserTranscriptFromUrl : " + url, ex);
            }

            return results;
        }
        /// <summary>
        /// Returns channelId first, followed by the featured-channel URLs from that channel's
        /// brandingSettings in the YouTube Data API. There is no connectivity probe. Any failure,
        /// including a response with no items where index 0 throws, is logged and returns null, so
        /// callers must check for null rather than for an empty list.
        /// </summary>
        public static List<String> DeserializeYoutubeItemsFromUrl(string channelId)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                    List<String> youTubeChannelsList = new List<String>();

                    // Each call picks one API key at random; part=brandingSettings limits the
                    // response to branding data.
                    var chanResultURL = string.Format(@"https://www.googleapis.com/youtube/v3/channels?part=brandingSettings&id={0}&key={1}", channelId, GetRandomYoutubeKey());
                    var resp = client.GetAsync(chanResultURL);
                    string respString = resp.Result.Content.ReadAsStringAsync().Result;
                    // JavaScriptSerializer maps the JSON onto FeaturedChannels by matching
                    // property names.
                    FeaturedChannels featurdChannels = (FeaturedChannels)new JavaScriptSerializer().Deserialize(respString, typeof(FeaturedChannels));
                    youTubeChannelsList.Add(channelId); // adding current channel ID firt in list
                    // Null when the channel lists no featured channels; the list then holds only
                    // channelId.
                    if (featurdChannels.items[0].brandingSettings.channel.featuredChannelsUrls != null)
                    {
                        youTubeChannelsList.AddRange(featurdChannels.items[0].brandingSettings.channel.featuredChannelsUrls);
                    }
                    return youTubeChannelsList;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Deserialize Youtube Items URL", ex);
                return null;
            }


        }

        /// <summary>
        /// Fetches search suggestions asynchronously. The body is a JSON array of SearchResponse,
        /// and only the first five searchString values are kept: eight responses yield five
        /// strings, three yield three. When offline or on any failure it returns the empty list;
        /// errors are logged, not rethrown.
        /// </summary>
        public static async Task<List<string>> DeserializeFromSearchUrl(string url, string token)
        {
            using (var logger = new CAScopedLogger("DeserializeFromSearchUrl : ", true))
            {
                List<string> results = new List<string>();
                if (!IsNetworkAvailable())
                {
                    CALogger.Instance.Error(@"Network is not available, unable to ping www.bentley.com");
                    return results;
                }
                try
                {
                    using (var client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Add("Authorization", token);
                        string agentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                        client.DefaultRequestHeaders.Add("User-Agent", agentString.ToString());
                        client.DefaultRequestHeaders.Add("Accept-Language", "en");
                        client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                        var response = await client.GetAsync(url);
                        string responseString = await response.Content.ReadAsStringAsync();

                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Debug("Request URL is : " + url);
                            CALogger.Instance.Debug("Response is : " + response.ToString());
                            CALogger.Instance.Debug("DeserializeFromUrl for LEARN returned: " + responseString);
                        }

                        if (!string.IsNullOrEmpty(responseString))
                        {
                            List<SearchResponse> searchResponse = JsonConvert.DeserializeObject<List<SearchResponse>>(responseString);
                            // Take(5) keeps at most five values, in the order of the response.
                            results = searchResponse.Select(item => item.searchString).Take(5).ToList();
                        }
                    }

                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("DeserializeFromSearchUrl : " + url, ex);
                }
                return results;
            }
        }

        /// <summary>
        /// Posts productID, searchString and source as JSON to searchServiceUrl, with a SAML token
        /// issued for searchServiceRelyingPartyUrl. It returns quietly until
        /// GetSearchStringServiceUrlByRegionCode has filled the URL. Every error, including a null
        /// searchString failing at Trim, is logged rather than thrown. The response is logged only
        /// in developer mode.
        /// </summary>
        public static async Task PostSearchString(string searchString)
        {
            using (var logger = new CAScopedLogger("PostSearchString" + searchString, true))
            {
                try
                {
                    string url = Utilities.searchServiceUrl;
                    if (url == string.Empty)
                        return;
                    // The bare relying-party address, without the route, names the service the
                    // token is issued for.
                    var authToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.searchServiceRelyingPartyUrl);
                    SearchRequestAPI searchRequestAPIObj = new SearchRequestAPI();
                    searchRequestAPIObj.productID = SmartAdvisorInformation.ProductId.ToString();
                    // Normalized before sending: "  Bridge Design " becomes "bridge design".
                    searchRequestAPIObj.searchString = searchString.Trim().ToLower();
                    searchRequestAPIObj.source = "CONNECTAdvisor";
                    SearchRequestAPI searchRequestAPI = searchRequestAPIObj;
                    var searchJsonBody = new StringContent(JsonConvert.SerializeObject(searchRequestAPI), Encoding.UTF8, "application/json");
                    using (var client = new HttpClient())
                    {
                        
                        client.DefaultRequestHeaders.Add("Authorization", authToken);
                        string agentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                        client.DefaultRequestHeaders.Add("User-Agent", agentString.ToString());
                        client.DefaultRequestHeaders.Add("Accept-Language", "en");
                        client.Timeout = new TimeSpan(0, 0, 0, 0, TimeoutForWebServicesInSeconds * 1000);
                        var response = await client.PostAsync(url, searchJsonBody);

                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Debug("Request URL is : " + url);
                            CALogger.Instance.Debug("Response is : " + response.ToString());
                            CALogger.Instance.Debug("PostSearchString for Search returned: " + searchJsonBody);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("SearchService PostSearchString", ex);
                }
            }
        }

        /// <summary>
        /// Delegates to CheckForInternetConnection on every call. Each helper that checks first
        /// therefore makes the probe requests before its own request.
        /// </summary>
        public static bool IsNetworkAvailable(bool force=false)
        {
            return CheckForInternetConnection();
        }

        /// <summary>
        /// WebClient whose requests time out after 6000 ms, which bounds each connectivity probe at
        /// about six seconds.
        /// </summary>
        public class WebClientWithTimeout : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var result = base.GetWebRequest(address);
                result.Timeout = 6000;

                return result;
            }
        }
        /// <summary>
        /// Result of the most recent CheckForInternetConnection; null until the first check
        /// finishes.
        /// </summary>
        static public Nullable<bool> s_isInternetConnection = null;
        /// <summary>
        /// Starts three probes at once, against the Google, Communities and Learn URLs from
        /// Constants, then checks them in that order and returns true at the first success. Because
        /// the probes run in parallel, the wait is bounded by the slowest probe needed, not by the
        /// sum of all three. Probes not yet checked keep running after an early return, and their
        /// failures are still logged.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            var t1 = Task<bool>.Run(() =>
            {
                try
                {
                    // Opening the stream is enough to show the host answered; nothing is read from
                    // it.
                    using (var client = new WebClientWithTimeout())
                        using (var stream = client.OpenRead(Constants.GoogleURL))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("CheckforInternetConnection for google "+ Constants.GoogleURL, ex);
                    return false;
                }
            });

            var t2 = Task<bool>.Run(() =>
            {
                try
                {
                    using (var client = new WebClientWithTimeout())
                    using (var stream = client.OpenRead(Constants.Communities_URL))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("CheckforInternetConnection with communities site "+ Constants.Communities_URL, ex);
                    return false;
                }
            });

            var t3 = Task<bool>.Run(() =>
            {
                try
                {
                    using (var client = new WebClientWithTimeout())
                    using (var stream = client.OpenRead(Constants.Learn_URL))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("CheckforInternetConnection at learn url "+ Constants.Learn_URL, ex);
                    return false;
                }
            });

            // Each task catches its own exceptions and returns false, so Wait does not throw here;
            // the status test is a further guard before reading Result.
            t1.Wait();
            if (t1.Status == TaskStatus.RanToCompletion && t1.Result)
            {
                s_isInternetConnection = true;
                return true;
            }

            t2.Wait();
            if (t2.Status == TaskStatus.RanToCompletion && t2.Result)
            {
                s_isInternetConnection = true;
                return true;
            }

            t3.Wait();
            if (t3.Status == TaskStatus.RanToCompletion && t3.Result)
            {
                s_isInternetConnection = true;
                return true;
            }         

            // All three probes failed.
            s_isInternetConnection = false;
            return false;
        }

        /// <summary>
        /// Builds the handshake string passed to LicenseClient.GetProxyInformation. It takes the
        /// padded computer name's first and last four characters, first in lower case and then in
        /// upper case, so "ws01" gives "ws01ws01WS01WS01". That text is rotated by a random offset
        /// of 0 to 9 and hashed with SHA-1 127 + offset times. The result is one character of code
        /// 67 + offset followed by the 28-character Base64 of the 20-byte digest.
        /// </summary>
        private static string GenerateProxyHandshack()
        {
            //get computer name
            string cn = Bentley.SelectServer.Client.LicenseClient.GetComputerName();

            // PadRight(4) keeps the Substring calls below in range for names shorter than four
            // characters.
            cn = cn.PadRight(4);

            string s1 = cn.ToLower();
            string s2 = cn.ToUpper();

            string hs = "";
            hs += s1.Substring(0, 4);
            hs += s1.Substring(s1.Length - 4, 4);
            hs += s2.Substring(0, 4);
            hs += s2.Substring(s2.Length - 4, 4);


            //obfuscate it
            Random rnd = new Random();
            // Next() is never negative, so offset is 0 to 9. With offset 3, hs becomes
            // hs.Substring(3) + hs.Substring(0, 3).
            int offset = (rnd.Next() % 10);
            string code = hs.Substring(offset);
            code += hs.Substring(0, offset);

            byte[] result;
            // The UTF-16 bytes (Encoding.Unicode) are hashed; encoding the same text differently
            // would change the handshake.
            byte[] clear = Encoding.Unicode.GetBytes(code);
            System.Security.Cryptography.SHA1 sHashCode = new System.Security.Cryptography.SHA1CryptoServiceProvider();

            int i;
            // Each pass hashes the previous digest; with offset 3 the loop runs 130 times.
            for (i = 0; i < 127 + offset; i++)
            {
                result = clear;
                clear = sHashCode.ComputeHash(result);
            }

            // The leading character depends only on offset, from code 67 at offset 0 to 76 at
            // offset 9.
            string handshake = (new string((char)(67 + offset), 1));
            handshake += System.Convert.ToBase64String(clear);
            return handshake;
        }
        
        /// <summary>
        /// Serializes SetWebProxy, so concurrent callers do not interleave the proxy query with the
        /// update of the default proxy credentials.
        /// </summary>
        static private object LOCK_SET_WEB_PROXY = new object();
        /// <summary>
        /// Asks the license client for proxy settings and applies them; with no proxy URL nothing
        /// changes. With authentication, the credentials go on the shared
        /// WebRequest.DefaultWebProxy and, when buddiClient is given, on a new WebProxy for that
        /// client. Without authentication only the given client gets a plain WebProxy.
        /// </summary>
        public static void SetWebProxy(BUDDIClient buddiClient = null)
        {
            lock (LOCK_SET_WEB_PROXY)
            {
                string proxyUrl = null;
                string user = null;
                string pass = null;
                bool auth = false;
                Bentley.SelectServer.Client.LicenseClient.GetProxyInformation(ref proxyUrl, ref auth, ref user, ref pass, GenerateProxyHandshack());
                if (!string.IsNullOrEmpty(proxyUrl))
                {
                    if (auth)
                    {
                        NetworkCredential credentials = new NetworkCredential();
                        // A user of the form DOMAIN\name is split at the first backslash, so
                        // "CORP\jdoe" gives domain "CORP" and user "jdoe". A backslash at position
                        // 0 is not treated as a separator.
                        if (user.IndexOf('\\') > 0)
                        {
                            string domain = user.Substring(0, user.IndexOf('\\'));
                            user = user.Substring(user.IndexOf('\\') + 1);
                            credentials = new NetworkCredential(user, pass, domain);
                        }
                        else
                        {
                            credentials = new NetworkCredential(user, pass);
                        }
                        if (buddiClient != null)
                        {
                            // false means local addresses still go through the proxy; null means
                            // there is no bypass list.
                            buddiClient.Proxy = new WebProxy(proxyUrl, false, null, credentials);
                        }
                        // Applied even without buddiClient, so any request that uses the default
                        // proxy authenticates with these credentials.
                        WebRequest.DefaultWebProxy.Credentials = credentials;
                    }
                    else if (buddiClient != null)
                    {
                        buddiClient.Proxy = new WebProxy(proxyUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Checks local adapters only and contacts no host. It returns true for the first adapter
        /// that is up, is not a tunnel or loopback adapter, and is faster than minimumSpeed in bits
        /// per second. That adapter must also have a DNS suffix and a DHCP server, and must have
        /// both sent and received bytes.
        /// </summary>
        private static bool IsNetworkAvailable(long minimumSpeed)
        {
            // A quick system-wide check before going through the adapters one by one.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // discard because of standard reasons 
                if ((ni.OperationalStatus != OperationalStatus.Up) ||
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Tunnel) ||
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback))
                {
                    continue;
                }

                // discard adapters not faster than the requested minimum speed
                if (ni.Speed <= minimumSpeed)
                {
                    continue;
                }

                IPInterfaceProperties adapterProperties = ni.GetIPProperties();

                // discard adapters without a DNS suffix
                if (adapterProperties.DnsSuffix.Length == 0)
                {
                    continue;
                }

                // discard adapters without a DHCP server
                if (adapterProperties.DhcpServerAddresses.Count == 0)
                {
                    continue;
                }

                IPv4InterfaceStatistics adapterStatistics = ni.GetIPv4Statistics();

                // Discard adapters that have never received bytes 
                if (adapterStatistics.BytesReceived == 0)
                {
                    continue;
                }

                // Discard adapters that have never sent bytes 
                if (adapterStatistics.BytesSent == 0)
                {
                    continue;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves the search service for a region code. "DEV" uses discovery region 103, "QA"
        /// uses 102, and any other code, including null or lower-case "dev", uses region 1. The two
        /// fields are filled by separate discovery calls, each preceded by the connectivity probe.
        /// </summary>
        public static void GetSearchStringServiceUrlByRegionCode(string regioncode)
        {
            try
            {
                if (regioncode == @"DEV")
                {
                    searchServiceUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 103) + Constants.SearchServiceRoute;
                    searchServiceRelyingPartyUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 103);
                }
                else if(regioncode == @"QA")
                {
                    searchServiceUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 102) + Constants.SearchServiceRoute;
                    searchServiceRelyingPartyUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 102);
                }
                else
                {
                    searchServiceUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 1) + Constants.SearchServiceRoute;
                    searchServiceRelyingPartyUrl = Utilities.GetUrlFromBUDDI(Constants.SearchServiceBuddiName, 1);
                }
            }
            catch (Exception e)
            {
                // Errors are logged; fields assigned before the failure keep their new values.
                CALogger.Instance.Error("GetSearchStringServiceUrlByRegionCode", e);
            }
        }

        /// <summary>
        /// Only exact, case-sensitive "PROD", "QA" or "DEV" change anything. Any other code leaves
        /// all five fields as they were.
        /// </summary>
        /// <summary>
        /// Written from the knowledge-map recorder's callers: the product settings service's address for the region
        /// code, from service discovery (empty when discovery has none).
        /// </summary>
        public static string GetProductSettingsServiceUrlByRegionCode(string regioncode)
        {
            return Business.Common.Utilities.GetBuddiUrl("ProductSettingsService.Url", regioncode) ?? string.Empty;
        }

        /// <summary>
        /// Each branch assigns all five fields together, so the STS address, its credentials and
        /// the Learn addresses always come from the same environment.
        /// </summary>
        public static void GetLearnUrlByRegionCode(string regioncode)
        {
            if (regioncode == @"PROD")
            {
                Utilities.learnUrl = Constants.activeSTSReplyingPartyURL_PROD;
                Utilities.learnEmbeddedVideoUrl = Constants.learnEmbeddedVideoURL_PROD;
                Utilities.activeSTSURL = Constants.activeSTSURLToGetSecurityTokenURL_PROD;
                Utilities.userNamePassword = Constants.securityTokenUserNamePassword_PROD;
                Utilities.learnReachUrl = Constants.LearnURL_PROD;
            }
            else if (regioncode == @"QA")
            {
                Utilities.learnUrl = Constants.activeSTSReplyingPartyURL_QA;
                Utilities.learnEmbeddedVideoUrl = Constants.learnEmbeddedVideoURL_QA;
                Utilities.activeSTSURL = Constants.activeSTSURLToGetSecurityToken_QA;
                Utilities.userNamePassword = Constants.securityTokenUserNamePassword_QA;
                Utilities.learnReachUrl = Constants.LearnURL_QA;
            }
            else if (regioncode == @"DEV")
            {
                Utilities.learnUrl = Constants.activeSTSReplyingPartyURL_DEV;
                Utilities.learnEmbeddedVideoUrl = Constants.learnEmbeddedVideoURL_DEV;
                Utilities.activeSTSURL = Constants.activeSTSURLToGetSecurityToken_DEV;
                Utilities.userNamePassword = Constants.securityTokenUserNamePassword_DEV;
                Utilities.learnReachUrl = Constants.LearnURL_DEV;
            }
        }

        public static void InteropKeyboardFix(this Window window)
        {
        }

        /// <summary>
        /// Sends a feature-usage event for guid. When key and value are both non-empty, that pair
        /// is sent as the only entry of userData while it is locked; otherwise the event is sent
        /// without data. Exceptions are logged, not thrown.
        /// </summary>
        public static void MarkFeature(String key,String value,Guid guid)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    // The lock stops concurrent callers from clearing or refilling userData while
                    // FeatureTracking is reading it.
                    lock (userData)
                    {
                        userData.Clear();
                        userData[key] = value;
                        FeatureTracking.MarkFeature(guid, Utilities.userData);
                    }
                }
                else
                {
                    FeatureTracking.MarkFeature(guid);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Featuretracking", ex.InnerException);
            }
        }

        /// <summary>
        /// Sends every pair as the event's data. StringDictionary.Add throws on a repeated key and
        /// compares keys case-insensitively, so [("Tab","a"),("tab","b")] fails, is logged and
        /// sends no event. A null list fails the same way, while an empty list sends an event with
        /// empty data.
        /// </summary>
        public static void MarkFeature(List<KeyValuePair<string,string>> values, Guid guid)
        {
            try
            {                
                    lock (userData)
                    {
                        userData.Clear();
                        foreach (var pair in values)
                        {
                            userData.Add(pair.Key,pair.Value);
                        }                        
                        FeatureTracking.MarkFeature(guid, Utilities.userData);
                    }                
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Featuretracking", ex.InnerException);
            }
        }
        /// <summary>
        /// Start counterpart of MarkFeature(key, value, guid), with the same rules for an empty key
        /// or value and for errors.
        /// </summary>
        public static void StartFeature(String key, String value, Guid guid)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    lock (userData)
                    {
                        userData.Clear();
                        userData[key] = value;
                        FeatureTracking.StartFeature(guid, Utilities.userData);
                    }
                }
                else
                {
                    FeatureTracking.StartFeature(guid);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Featuretracking", ex.InnerException);
            }
        }

        /// <summary>
        /// Start counterpart of MarkFeature(values, guid). A repeated key likewise stops the call
        /// before FeatureTracking.StartFeature runs.
        /// </summary>
        public static void StartFeature(List<KeyValuePair<string,string>> values, Guid guid)
        {
            try
            {
                lock (userData)
                {
                    userData.Clear();
                    foreach (var pair in values)
                    {            
                        userData.Add(pair.Key, pair.Value);                        
                    }
                    FeatureTracking.StartFeature(guid, Utilities.userData);
                }

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Featuretracking", ex.InnerException);
            }
        }
        /// <summary>
        /// Ends the feature started with the same guid; errors are only logged.
        /// </summary>
        public static void EndFeature(Guid guid)
        {
            try
            {
                FeatureTracking.EndFeature(guid);
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Featuretracking", ex.InnerException);
            }
        }

        /// <summary>
        /// Resolves the MP4 URL for a Learn media item. The business partner ID is fetched once
        /// with a delegated SAML token and cached in userBPID, and the user ID comes from
        /// ConnectClientAPI. The media URL fills Constants.LearnLocal_MediaUserUrlFormat with
        /// mediaID, the partner ID and the user ID, in that order, and is requested with Basic
        /// authentication. Any failure returns an empty string.
        /// </summary>
        public static string GetLearnVideoUrl(string mediaID)
        {
            try
            {
                var client = new ConnectClientAPI();
                var userInformation = client.GetUserInformation();
                string security = "";
                // While the cached ID is empty, including after a lookup that returned empty, each
                // call repeats the lookup.
                if (string.IsNullOrEmpty(userBPID))
                {
                    security = "SAML " + client.GetSerializedDelegateSecurityToken(Constants.LearnLocal_UrlRelyingParty);
                    string url = Constants.LearnLocal_UrlBPID;
                    userBPID = Utilities.DeserializeFromUrlToBPID(url, security);
                }

                Guid userId = userInformation.UserId;
                

                string userNamePassword = Constants.LearnLocal_MediaRestServiceUsernamePassword;
                // Basic scheme header: the constant's text, encoded as UTF-8 bytes and then
                // Base64.
                string authentication = string.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(userNamePassword)));
                var userMedialURL = string.Format(Constants.LearnLocal_MediaUserUrlFormat, mediaID, userBPID, userId);
                return Utilities.DeserializeFromUrlToMp4String(userMedialURL, authentication);
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("GetLearnVideoURL", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the BusinessPartnerId of the first doc in the user lookup response. It returns
        /// an empty string when offline, when the body is empty, or on any error, including a
        /// response whose docs array is empty.
        /// </summary>
        private static string DeserializeFromUrlToBPID(string url, string token)
        {
            string result = string.Empty;
            if (!IsNetworkAvailable())
            {
                return result;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    string agentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    client.DefaultRequestHeaders.Add("User-Agent", agentString.ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // Add would throw for Content-Type on request headers; TryAddWithoutValidation
                    // does not throw.
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;
                    if (responseString != "")
                    {
                        // An empty docs array makes [0] throw, and the catch turns that into an
                        // empty result.
                        var results = (UserModel.RootObject)new JavaScriptSerializer().Deserialize(responseString, typeof(UserModel.RootObject));
                        result = results.response.docs[0].BusinessPartnerId;
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("DeseriaizefromURLtoBPID", ex);
            }

            return result;
        }
        /// <summary>
        /// Parses the body as XML and returns the text of the first element whose local name is
        /// MP4URL, at any depth and in any namespace. Otherwise it logs the HTTP status and returns
        /// an empty string. Being offline, a body that is not XML, or a failed request also gives
        /// an empty string.
        /// </summary>
        private static string DeserializeFromUrlToMp4String(string url, string token)
        {

            if (!IsNetworkAvailable())
            {
                return string.Empty;
            }
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    string agentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    client.DefaultRequestHeaders.Add("User-Agent", agentString.ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");
                    var response = client.GetAsync(url).Result;
                    string responseString = response.Content.ReadAsStringAsync().Result;

                    if (responseString != "")
                    {

                        XDocument xmlDoc = XDocument.Parse(responseString);
                        IEnumerable<string> leaf = from e in xmlDoc.Descendants()
                                                   where e.Name.LocalName.Equals("MP4URL")
                                                   select e.Value;
                        if (leaf != null)
                        {
                            if (leaf.Count() > 0)
                            {
                                return leaf.First();
                            }
                        }
                    }
                    // Reached when the body is empty or contains no MP4URL element.
                    CALogger.Instance.Info(response.StatusCode.ToString());
                    return string.Empty;

                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("DeseriaizefromURLToString", e);
                return string.Empty;
            }
        }

        #region File and path related operations
        //Connect advisorc install path   
        public static string getCONNECTAdvisorPathfromRegistry()
        {
            // Scans the product subkeys under HKLM and returns InstallDir from the first whose
            // DisplayProductName contains "CONNECT ADVISOR" in any case. It returns an empty
            // string when nothing matches, when the matching key has no InstallDir, or when
            // reading fails.
            try
            {
                string rootkey = string.Empty;
                // On 64-bit Windows the 32-bit registry view lives under Wow6432Node, so the path
                // depends on the bitness of the operating system.
                if (Environment.Is64BitOperatingSystem)
                {
                    rootkey = @"SOFTWARE\Wow6432Node\Bentley\Installed_Products";
                }
                else
                {
                    rootkey = @"SOFTWARE\Bentley\Installed_Products";
                }

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
                key = key.OpenSubKey(rootkey);
                if (key != null)
                {
                    foreach (string productKeyName in key.GetSubKeyNames())
                    {
                        Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(productKeyName);

                        // ToUpper makes the match ignore case, so "Connect Advisor" also matches.
                        if (subKey.GetValue("DisplayProductName") != null && subKey.GetValue("DisplayProductName").ToString().ToUpper().Contains("CONNECT ADVISOR"))
                        {
                            var result = (string)subKey.GetValue("InstallDir") ?? "";
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("getConnectAdvisorPathFormRegistry", ex);
            }
            return string.Empty;

        }

        /// <summary>
        /// Reads InstallDir from the application's HKLM key, chosen by bitness. A 64-bit process,
        /// or any process on 32-bit Windows, uses Constants.AppRegistryKey; a 32-bit process on
        /// 64-bit Windows uses AppRegistryKey32bit. It returns an empty string when the key or
        /// value is missing or reading fails.
        /// </summary>
        public static string GetAppInstallDir()
        {
            string result = string.Empty;
            string appRegistryKey= string.Empty;
            CALogger.Instance.Debug("Getting Connect Advisor install directory.");

            if (Environment.Is64BitProcess)
            {
                appRegistryKey = Constants.AppRegistryKey;
            }
            else if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                appRegistryKey = Constants.AppRegistryKey32bit;
            }
            else
            {
                appRegistryKey = Constants.AppRegistryKey;
            }
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(appRegistryKey);
                if (key != null)
                {
                    object keyValue = key.GetValue("InstallDir");
                    if (keyValue != null)
                    {
                        result = keyValue.ToString();
                    }
                    CALogger.Instance.Debug("Connect Advisor install directory : " + result);
                }
                else
                {
                    CALogger.Instance.Debug("Cannot find install directory for Connect Advisor.");
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error getting install directory.", ex);
            }

            return result;
        }

        //Show CA help
        public static void ShowCAHelp()
        {
            // Opens the help PDF at Constants.CAHelpFilePath, relative to the running assembly's
            // directory. It uses the default PDF handler when one is registered and IExplore.exe
            // otherwise. Failures such as a missing file are logged.
            try
            {
                CALogger.Instance.Debug("Display advisor help document.");

                // CodeBase is a URI, so new Uri(...).LocalPath turns it into a file-system path
                // before the directory is taken.
                var location = System.IO.Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);  // fetch the current installed path

                if (!string.IsNullOrEmpty(location))
                {
                    string pdfExecutableName = FileExtentionInfo(AssocStr.Executable, Constants.File_Extension_Pdf); // finding the default application registered for viewing pdf files

                    string filePath = location + "\\" + Constants.CAHelpFilePath; // Advisor help document location

                    if (string.IsNullOrEmpty(pdfExecutableName)) // default application not found for viewing PDF file,So open file in Internet explorer
                    {
                        System.Diagnostics.Process.Start("IExplore.exe", filePath);
                        CALogger.Instance.Debug("Cannot find application associated for viewing PDF files so started IE Explorer and displayed the same");
                    }
                    else
                    {
                        // Process.Start on a file path opens the file through its shell
                        // association.
                        System.Diagnostics.Process.Start(filePath);
                    }
                }
                else
                {
                    CALogger.Instance.Debug("ConnectAdvisor not installed on this machine.");
                }

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("ShowCAHelp", ex);
            }
        }

        /// <summary>
        /// Attributes that can be combined and passed as a parameter in the AssocQueryString function
        /// </summary>
        [Flags]
        public enum AssocF : int
        {
            Init_NoRemapCLSID = 0x1,
            /// <summary>
            /// Init_ByExeName and Open_ByExeName both have the value 0x2, so they are the same
            /// flag.
            /// </summary>
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200,
        }

        /// <summary>
        /// Attributes that pass into the pszStr of the AssocQueryString function
        /// </summary>
        public enum AssocStr : int
        {
            /// <summary>
            /// Numbering starts at 1 and rises by one, so Executable is 2 and DDETopic is 10.
            /// </summary>
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        /// <summary>
        /// Import the AssocQueryString function from the SHLWAPI.DLL 
        /// </summary>
        /// <param name="flags">Passed combination of Access Rights</param>
        /// <param name="str">Passed one of the values from AssocStr enum</param>
        /// <param name="pszAssoc">The File extension that should be something like ".exe"</param>
        /// <param name="pszExtra">Null!</param> 
        /// <param name="pszOut">A pointer to the output buffer</param>
        /// <param name="pcchOut">The Buffersize and the later the length of the output</param>
        /// <returns>If the function did not succeed, it will be nonzero </returns>
        [DllImport("Shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern UInt32 AssocQueryString(
        AssocF flags,
        AssocStr str,
        string pszAssoc,
        string pszExtra,
        [Out]System.Text.StringBuilder pszOut,
        [In][Out]ref UInt32 pcchOut);

        /// <summary>
        /// Wrapper function  for AssocQueryString function by which we can get the associated application from registry for that extention
        /// </summary>
        /// <param name="assocStr"> One of the values from AssocStr enum</param>
        /// <param name="doctype">The File extension that should be something like ".exe"</param>
        /// <returns>The value of the Registry key</returns>
        public static string FileExtentionInfo(AssocStr assocStr, string doctype)
        {
            // Two-call pattern: the first call, with a null buffer, only reports the needed length
            // in pcchOut, counting the terminating null. A length of 0 means no association was
            // found, and an empty string is returned.
            uint pcchOut = 0;
            AssocQueryString(AssocF.Verify, assocStr, doctype, null, null, ref pcchOut);

            if (pcchOut > 0)
            {
                // The buffer is sized from the first call; the second call writes the string into
                // it.
                System.Text.StringBuilder pszOut = new System.Text.StringBuilder((int)pcchOut);
                AssocQueryString(AssocF.Verify, assocStr, doctype, null, pszOut, ref pcchOut);
                return pszOut.ToString();
            }
            else
            {
                return string.Empty;
            }

        }
        #endregion

        #region Fetches PRODUCT buddi name and youtube channel based on ID
        /// <summary>
        /// Looks up ProductID in the XML file beside the assembly. The first add element whose key
        /// attribute equals the ID's decimal text gives a value "buddiName;channelName", so
        /// "ProductBuddi;ProductChannel" sets BuddiName to the first part and YoutubeChannelName to
        /// the second. An empty value, a missing key (First throws) or a value without ';' (index 1
        /// throws) all end with the defaults. A missing file only logs and leaves both unchanged.
        /// </summary>
        public static void setProductInfobyProductID(int ProductID)
        {
            try
            {
                var location = System.IO.Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);// fetch the current installed path
                var filePath = location + "\\" + Constants.CA_AdditionalInfo_XML;// XML file name
                if (System.IO.File.Exists(filePath))
                {
                    var configValue = XDocument.Load(filePath)
          .Descendants("add")
          .First(node => (string)node.Attribute("key") == ProductID.ToString())
          .Attribute("value").Value;
                    string productInfo = configValue;
                    if (string.IsNullOrEmpty(productInfo))
                    {
                        SmartAdvisorInformation.BuddiName = Constants.DefaultBuddiName;
                        SmartAdvisorInformation.YoutubeChannelName = Constants.DefaultYouTubeChannel;
                    }
                    else
                    {
                        // Parts after the second are ignored.
                        string[] buddiAndChannel = productInfo.Split(';');
                        SmartAdvisorInformation.BuddiName = buddiAndChannel[0];
                        SmartAdvisorInformation.YoutubeChannelName = buddiAndChannel[1];
                    }
                }
                else
                {
                    CALogger.Instance.Info("Product related information xml file not found, File path:" + filePath);
                }
            }
            catch (Exception ex)
            {
                SmartAdvisorInformation.BuddiName = Constants.DefaultBuddiName;
                SmartAdvisorInformation.YoutubeChannelName = Constants.DefaultYouTubeChannel;
                CALogger.Instance.Error("setProductInfo", ex);
            }
        }
        #endregion



    }
}
