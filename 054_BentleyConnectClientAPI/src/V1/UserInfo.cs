/*
 * Data class implementing IUserInfo whose setters are internal, so only code in this assembly can
 * fill a profile while any caller can read it. COM clients see only the IUserInfo members because
 * no class interface is generated.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    [ComVisible(true), Guid("9A3CF566-055C-4195-BA04-F2F4CABE643D"), ClassInterface(ClassInterfaceType.None), ProgId("API.V1.UserInfo")]
    public class UserInfo : IUserInfo
    {
        /// <summary>
        /// The Obsolete attribute is repeated here so .NET callers using the concrete class also
        /// get the warning, which the interface attribute alone does not give them.
        /// </summary>
        [Obsolete("Do Not Use Anymore", false)]
        public string UserBPID { get; internal set; }

        public string UserFullName { get; internal set; }
        public string UserEmail { get; internal set; }
        public string UserName { get; internal set; }
        public string UserCountry { get; internal set; }
        public string UserLanguage { get; internal set; }
        public string UserUltimateSite { get; internal set; }
        public Guid UserId { get ; internal set ; }
        public bool IsMarketingProspect { get; internal set; }
        public bool IsBentleyEmployee { get; internal set; }
        public bool HasSelect { get; internal set; }
        public string Organization { get; internal set; }
    }
}
