using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// A licence status code with its message, as ProductInfo.LastLicenseStatus carries it.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LicenseStatus : ILicenseStatus
    {
        public LicenseStatusCode Code { get; set; }
        public string Message { get; set; }
    }
}
