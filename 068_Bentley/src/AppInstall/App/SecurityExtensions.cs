/*
 * Decrypt turns a Base64-encoded DPAPI blob, protected for the current user with no extra entropy,
 * back into a UTF-16 string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.AppInstall.App
{
    public static class SecurityExtensions
    {
        public static string Decrypt(this string cipher)
        {
            if (cipher == null) throw new ArgumentNullException(nameof(cipher));

            return Encoding.Unicode.GetString(ProtectedData.Unprotect(Convert.FromBase64String(cipher), null, DataProtectionScope.CurrentUser));
        }
    }
}
