using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// COM-visible record built by client applications to ask about an entitlement without starting
    /// a license. The GUID and ProgId are what COM clients bind to, so changing them breaks
    /// existing registrations.
    /// </summary>
    [GuidAttribute("B5C2802D-9388-49C3-81F6-D0142172FAB9")]
    [ComVisible(true)]
    [ProgId("API.V1.PeekEntitlement")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PeekEntitlementInfo : IPeekEntitlementInfo
    {
        /// <summary>
        /// Id of the product
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// Comma seperated feature list
        /// </summary>
        public string Features { get; set; }

        /// <summary>
        /// Version of the product 
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// License type of type INT
        /// </summary>
        public int LicenseType { get; set; }
    }
}
