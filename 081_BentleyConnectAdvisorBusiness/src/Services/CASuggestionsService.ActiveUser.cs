using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Written from the advisor view model (039), which posts the active user once per the organization's interval and
    /// reads the time of the last post from the local cache. No file gives the route: "activeuser" is named here.
    /// </summary>
    public static partial class CASuggestionsService
    {
        /// <summary>Tells the service the user is active in this product and records the time of the post.</summary>
        public static void PostActiveUser()
        {
            if (!Utilities.IsNetworkAvailable(false))
                return;
            var request = new ActiveUserRequest
            {
                ProductId = CASessionInformation.ProductId.ToString(),
                Language = (CASessionInformation.ApplicationCulture ?? CultureInfo.CurrentUICulture).Name,
                Generation = CASessionInformation.Generation,
                Releaselabel = CASessionInformation.ReleaseLabel,
                Metadata = new Dictionary<string, string>()
            };
            AdvisorServiceClient.Post(Utilities.caSuggestionServiceUrl + "activeuser", Utilities.caSuggectionsServiceRelyingPartyUrl, request);
            LocalCacheDatabase.UpdateActiveUserTime();
        }
    }
}
