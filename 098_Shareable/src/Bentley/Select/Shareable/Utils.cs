using System;
using System.Security;
using System.Security.Principal;

namespace Bentley.Select.Shareable
{
    /// <summary>Helpers of the client service (written from its callers).</summary>
    public static class Utils
    {
        /// <summary>
        /// Whether the user is an administrator: in the Administrators role on Windows, root elsewhere; false when
        /// that can't be read.
        /// </summary>
        public static bool IsUserAdministrator()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    return Environment.UserName == "root";
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Text protected by EncryptionHelper.Protect, unprotected into a read-only secure string.</summary>
        public static SecureString DecryptSecure(this string protectedText)
        {
            SecureString secure = new SecureString();
            foreach (char c in EncryptionHelper.Unprotect(protectedText))
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }
    }
}
