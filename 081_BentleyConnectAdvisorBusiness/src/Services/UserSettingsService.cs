using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity.Session;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Stores the user's advisor settings (session layout and saved state) in the product settings service.
    /// </summary>
    public static class UserSettingsService
    {
        public static void PostUserSettings(UserSettingsCloud userSettingsCloud)
        {
            AdvisorServiceClient.Post(Utilities.productSettingsServiceUrl + "settings/create", Utilities.productSettingServiceRelyingPartyUrl, userSettingsCloud);
        }
    }
}
