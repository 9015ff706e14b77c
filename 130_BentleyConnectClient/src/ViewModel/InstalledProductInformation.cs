// The installed products that the learning pages filter their content by, written from their callers
// (ProductivityControlViewModel fills it in the background; the webinar, training and common-content view
// models read it): one entry per installed product, with its name and version.
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.UI.Models;

namespace Bentley.Connect.Client.ViewModel
{
    public static class InstalledProductInformation
    {
        static List<CallingProductInformation> s_callingProducts = new List<CallingProductInformation>();

        public static List<CallingProductInformation> CallingProducts
        {
            get { return s_callingProducts; }
        }

        public static void SetInstalledProduct()
        {
            s_callingProducts = Utils.GetInstalledProductList().Select((product, index) =>
            {
                System.Version version;
                return new CallingProductInformation
                {
                    Index = index,
                    DisplayName = product.GetName(),
                    BrandName = product.GetName(),
                    ReleaseLabel = product.GetVersion(out version) ? version.ToString() : ""
                };
            }).ToList();
        }
    }
}
