using System.Collections.Generic;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// DataTransfer object to specify client-specific properties - machine hash, user hash, app id and site id.
    /// </summary>
    public class ClientProperties : Dictionary<string, string>
    {
        /// <summary>
        /// Machine hash key
        /// </summary>
        public static readonly string KEY_MACHINEHASH = "MachineBSID";

        /// <summary>
        /// User hash key
        /// </summary>
        public static readonly string KEY_USERHASH = "UserBSID";

        /// <summary>
        /// App Id key.
        /// </summary>
        public static readonly string KEY_APPID = "AppId";

        /// <summary>
        /// Site id key.
        /// </summary>
        public static readonly string KEY_SITEID = "SiteId";

        /// <summary>
        /// Login context key.
        /// </summary>
        public static readonly string KEY_LOGINCONTEXT = "LoginContext";

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="appId">App id this client is running with. Cannot be empty</param>
        public ClientProperties(string appId)
        {
            // A null or empty appId is stored as given, because Dictionary allows null values.
            this[KEY_APPID] = appId;
        }

        /// <summary>
        /// Add extra key and value pair to login context. Login context is passed as part of RSAT request in LoginContext parameter.
        /// This is not a required parameter for RSAT, however some systems using RSAT may require specific LoginContext key-values for logging during token generation.
        /// </summary>
        /// <param name="key">Key part of login context key value pair</param>
        /// <param name="val">Value part of login context kye value pair</param>
        public void AddToLoginContext(string key, string val)
        {
            string existingLoginContext = null;
            // If the key is absent, TryGetValue leaves existingLoginContext null.
            this.TryGetValue(KEY_LOGINCONTEXT, out existingLoginContext);
            string keyValPair = "";
            // An existing empty value is treated like a missing one, so the result never starts
            // with the separator.
            if (!string.IsNullOrEmpty(existingLoginContext))
            {
                keyValPair += "{|}"; //Multiple LoginContext must be separated by this characters
            }
            keyValPair += string.Format("{0}={1}", key, val);
            // The value is a single string that grows with each call. For example, adding
            // ("a","1") and then ("b","2") gives "a=1{|}b=2". Keys and values are stored exactly
            // as given.
            this[KEY_LOGINCONTEXT] = string.IsNullOrEmpty(existingLoginContext) ? keyValPair : existingLoginContext + keyValPair;
        }
    }
}
