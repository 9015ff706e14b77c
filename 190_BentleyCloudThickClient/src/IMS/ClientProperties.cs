/*
 * A string dictionary of the client properties, with the application id stored under AppId by the
 * constructor. The login context entry grows as key=value pairs joined by the "{|}" separator.
 */
using System.Collections.Generic;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// A dictionary of well-known client properties that IMS will accept in the token-request XML
    /// </summary>
    public class ClientProperties : System.Collections.Generic.Dictionary<string, string>
    {
        public static readonly string KEY_MACHINEHASH = "MachineBSID";
        public static readonly string KEY_USERHASH = "UserBSID";
        public static readonly string KEY_APPID = "AppId";
        public static readonly string KEY_SITEID = "SiteId";
        public static readonly string KEY_LOGINCONTEXT = "LoginContext";

        public ClientProperties(string appId)
            : base()
        {
            base[KEY_APPID] = appId;
        }

        public void AddToLoginContext(string key, string val)
        {
            string loginContext = null;

            this.TryGetValue(ClientProperties.KEY_LOGINCONTEXT, out loginContext);

            string loginContextNN = null;
            if (!string.IsNullOrEmpty(loginContext))
            {
                loginContextNN += "{|}";
            }

            loginContextNN += string.Format("{0}={1}", key, val);

            // With "a=1" already stored, AddToLoginContext("b", "2") builds "{|}b=2" and stores
            // "a=1{|}b=2". When the entry is absent or empty, it stores just "b=2". A repeated key
            // is appended again, not replaced.
            this[KEY_LOGINCONTEXT] = (!string.IsNullOrEmpty(loginContext)) ? loginContext + loginContextNN : loginContextNN;
        }
    }
}
