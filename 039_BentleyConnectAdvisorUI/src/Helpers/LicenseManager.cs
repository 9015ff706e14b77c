using System.Web.Security;
using System.Net.NetworkInformation;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// License related methods
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Holds the current license information. For performance reasons this information is cached at add-in plugin load and whenever license changes
        /// </summary>
        public static LicenseType CurrentLicense = LicenseType.Undefined;
    }
}
