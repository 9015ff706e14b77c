/*
 * Supplies two fixed sets of IIMSConfig values as read-only properties returning constant strings.
 * The two classes differ only in Root; the reset link, product name and relying party are
 * identical.
 */
namespace Bentley.IModel.Core.IMSLogin
    {
    class DevIMSConfig: IIMSConfig
        {
        public string Root { get { return "https://qa-ims.example/"; } }
        public string PasswordResetLink { get { return "https://ims.example/IMS/Account/PasswordReset"; } }
        public string ProductName { get { return "Desktop i-model SDK"; } }
        public string RelyingParty { get { return "https://connect-prev.example/"; } }
        }

    class ProdIMSConfig: IIMSConfig
        {
        public string Root { get { return "https://ims.example/"; } }
        public string PasswordResetLink { get { return "https://ims.example/IMS/Account/PasswordReset"; } }
        public string ProductName { get { return "Desktop i-model SDK"; } }
        public string RelyingParty { get { return "https://connect-prev.example/"; } }
        }
    }
