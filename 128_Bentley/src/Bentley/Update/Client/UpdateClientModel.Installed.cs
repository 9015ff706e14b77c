// For the connection client (130), whose application list shows the installed products that this
// library's Utils.GetInstalledProductList (internal) finds.
using System.Collections.Generic;
using Bentley.QueryWindowsInstaller;

namespace Bentley.Update.Client
{
    public partial class UpdateClientModel
    {
        public static ICollection<IProduct> GetInstalledProducts()
        {
            return Utils.GetInstalledProductList();
        }
    }
}
