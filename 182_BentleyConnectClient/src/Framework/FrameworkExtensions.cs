using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>Small helpers the framework's files call on registry keys, secure strings and stored secrets.</summary>
    internal static class FrameworkExtensions
    {
        public static bool ValueExists(this RegistryKey key, string name)
        {
            return key.GetValueNames().Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The clear text of a secure string (for a request that sends it).</summary>
        public static string Unwrap(this SecureString secure)
        {
            if (secure == null)
                return null;
            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }

        /// <summary>
        /// The clear text of a value the licensing tools stored protected for the current user (Base64 of the
        /// protected UTF-16 text), such as the proxy password.
        /// </summary>
        public static string Decrypt(this string encrypted)
        {
            if (encrypted == null)
                throw new ArgumentNullException(nameof(encrypted));
            byte[] clear = ProtectedData.Unprotect(Convert.FromBase64String(encrypted), null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(clear);
        }
    }
}
