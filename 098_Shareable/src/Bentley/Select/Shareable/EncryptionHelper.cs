using System;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Protects text that is stored on this machine (cached tokens) with the current user's data protection
    /// key; the protected form is Base64 text.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string Protect(string clearText)
        {
            byte[] protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(clearText), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(protectedBytes);
        }

        /// <summary>
        /// The clear text of a value made by Protect. Text that is not Base64 throws a FormatException, and
        /// data that does not unprotect (another user's, or damaged) a CryptographicException.
        /// </summary>
        public static string Unprotect(string protectedText)
        {
            byte[] clearBytes = ProtectedData.Unprotect(Convert.FromBase64String(protectedText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(clearBytes);
        }
    }
}
