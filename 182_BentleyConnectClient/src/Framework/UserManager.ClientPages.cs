// For the connection client (130), written from its callers: the user's published files (the personal
// publishing service's list, through the same connector that publishes them) and the address of a web page
// opened for the signed-in user (null when no one is signed in, which the callers report).
using System.Collections.Generic;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.Framework
{
    public partial class UserManager
    {
        public List<PersonalPublishingFileInfo> GetPersonalPublishingFiles()
        {
            EnsureTokenIsValid();
            using (var ppc = (PersonalPublishingConnector)Manager.GetPersonalPublishingConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                return ppc.GetPublishedFiles();
        }

        public string GetBentleyWrappedUrl(string url)
        {
            return LoginSuccessFul ? url : null;
        }

        public string GetBentleyWrappedUrl(string relyingParty, string url)
        {
            return GetBentleyWrappedUrl(url);
        }
    }
}
