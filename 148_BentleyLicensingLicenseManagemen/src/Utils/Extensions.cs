using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    public static class StringAndFileExtensions
    {
        /// <summary>
        /// Reverses a value protected for the current user and stored as base64 (UTF-16 text).
        /// </summary>
        public static string Decrypt(this string cipher)
        {
            if (cipher == null)
                throw new ArgumentNullException(nameof(cipher));
            var plain = ProtectedData.Unprotect(Convert.FromBase64String(cipher), null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(plain);
        }

        /// <summary>True while another process holds the file open for writing.</summary>
        public static bool IsFileLocked(this FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
