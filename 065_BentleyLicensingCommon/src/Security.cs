using System;
using System.Security.Cryptography;
using System.Text;
using Common.Logging;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Protects strings kept in the licensing database (refresh token data, cloud tokens) with the
    /// current user's data protection key, stored as Base64 text.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Returns the protected form of value; null or empty stays as it is, and a failure is
        /// logged and gives null.
        /// </summary>
        public static string DataProtectString(string value, ILog logger = null)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            try
            {
                byte[] protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(protectedBytes);
            }
            catch (Exception e)
            {
                logger?.Error("DataProtectString - could not protect the value", e);
                return null;
            }
        }

        /// <summary>
        /// Returns the plain text of a value made by DataProtectString; null or empty stays as it
        /// is, and a value that does not unprotect (another user, damaged data) is logged and gives null.
        /// </summary>
        public static string RetrieveDataProtectedString(string value, ILog logger = null)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            try
            {
                byte[] plainBytes = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(plainBytes);
            }
            catch (Exception e)
            {
                logger?.Error("RetrieveDataProtectedString - could not unprotect the value", e);
                return null;
            }
        }

        /// <summary>
        /// The key that proves a client fail-safe setting (mode, expiry date text, environment) was issued
        /// by the licensing server: an HMAC-SHA256 under the server's signing secret. That secret is not
        /// available on this machine, so the key is a fresh random one for each process and no key issued
        /// elsewhere matches.
        /// </summary>
        public static string GenerateClientFailSafeHash(string mode, string expirationDate, string environment)
        {
            using (var hmac = new HMACSHA256(s_clientFailSafeSecret))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes($"{mode}|{expirationDate}|{environment}")));
            }
        }

        private static readonly byte[] s_clientFailSafeSecret = CreateSecret();

        private static byte[] CreateSecret()
        {
            var secret = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(secret);
            }
            return secret;
        }
    }
}
