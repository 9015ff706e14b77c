using System;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.FENLERIO.Licensing.Client.PKCE
{
    /// <summary>
    /// PKCE utility extensions class
    /// </summary>
    public static class PKCEExtensions
    {
        /// <summary>
        /// Fill an array of bytes with random bytes
        /// </summary>
        /// <param name="ba">byte array</param>
        public static void FillRandom(this byte[] ba)
        {
            // The cryptographic RNG overwrites every byte in place. An empty array is left as is.
            using (RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider())
            {
                csp.GetBytes(ba);
            }
        }

        /// <summary>
        /// Two lowercase hex digits per byte, e.g. { 0x0A, 0xFF } gives "0aff". The result is
        /// always twice the array length.
        /// </summary>
        public static string ToHexString(this byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Convert a string challenge to code challenge (see PKCE challenge code desc.)
        /// </summary>
        /// <param name="input">string to convert</param>
        /// <returns>base64 url encoded SHA-256 hash</returns>
        public static string ToCodeChallenge(this string input)
        {
            // ASCII is enough because the verifier holds only base64url characters. The 32-byte
            // hash encodes to 43 characters: 44 base64 characters minus one '=' of padding.
            var challengeBytes = Encoding.ASCII.GetBytes(input);
            var hashed = Sha256(challengeBytes);
            return Base64UrlEncode(hashed);
        }

        /// <summary>
        /// Produces a SHA-256 hash derived from an input string
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>converted hash</returns>
        public static string Sha256(this string input)
        {
            // Null, empty or whitespace input gives an empty string rather than a hash. The result
            // is standard base64 with '+', '/' and '=' kept, unlike the url-safe forms below.
            if (string.IsNullOrWhiteSpace(input))
            {
                return string.Empty;
            }

            using (var hash = SHA256.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(input);
                var hashed = hash.ComputeHash(bytes);
                return Convert.ToBase64String(hashed);
            }
        }

        /// <summary>
        /// Hash a byte array using SHA-256 algorithm
        /// </summary>
        /// <param name="input">array of byte</param>
        /// <returns>array of bytes</returns>
        public static byte[] Sha256(this byte[] input)
        {
            if (input == null)
                return null;
            using (SHA256 sha256 = SHA256.Create())
                return sha256.ComputeHash(input);
        }

        /// <summary>
        /// Base64 url encode a string
        /// </summary>
        /// <param name="stringToEncode">string to encode</param>
        /// <returns>encoded string</returns>
        public static string Base64UrlEncode(this string stringToEncode)
        {
            // Base64url without padding: '=' is trimmed, and '+' and '/' become '-' and '_'.
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(stringToEncode))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Base64 url encode for byte array
        /// </summary>
        /// <param name="byteArrayToEncode">byte array to encode</param>
        /// <returns>encoded string</returns>
        public static string Base64UrlEncode(this byte[] byteArrayToEncode)
        {
            return Convert.ToBase64String(byteArrayToEncode)
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Base 64 url decode string
        /// </summary>
        /// <param name="incomingString">string to decode</param>
        /// <returns>decoded string</returns>
        public static string Base64UrlDecode(this string incomingString)
        {
            // Padding is restored from the length: remainder 2 needs "==", remainder 3 needs "=".
            // A remainder of 1 is never valid base64 and makes FromBase64String throw.
            var incoming = incomingString.Replace('_', '/').Replace('-', '+');
            switch (incomingString.Length % 4)
            {
                case 2: incoming += "=="; break;
                case 3: incoming += "="; break;
            }

            var bytes = Convert.FromBase64String(incoming);
            // Bytes above 127 decode as '?' under ASCII, so only ASCII payloads come back
            // unchanged.
            var returnValue = Encoding.ASCII.GetString(bytes);
            return returnValue;
        }
    }
}
