using System;
using System.Security.Cryptography;
using System.Text;
namespace Bentley.Connect.Client.Oidc
{
    /// <summary>
    /// Simple container for holding the input symbol (the "Verifier") and the output of 
    /// the PKCE transformation, Challenge.
    /// </summary>
    public class PKCE: IPKCE
    {
        public string Verifier { get; set; }
        public string Challenge { get; set; }
        // S256 is the required transformation, plain is historic artifact, DO NOT use plain in this class
        public string Method => "S256";
    }

    public static class PKCEExtensions
    {
        /// <summary>
        /// Fills the array in place with cryptographically strong random bytes.
        /// </summary>
        public static void FillRandom(this byte[] ba)
        {
            using (var rngProvider = new RNGCryptoServiceProvider())
            {
                rngProvider.GetBytes(ba);
            }
        }

        /// <summary>
        /// Two lowercase hex digits per byte, so 16 bytes give 32 characters.
        /// </summary>
        public static string ToHexString(this byte[] ba)
        {
            var hex = new StringBuilder(ba.Length * 2);
            foreach(var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        // do a SHA256 transform, then base64url-encode the transform
        public static string ToCodeChallenge(this string input)
        {
            // ASCII is safe here because verifiers produced by Base64UrlEncode contain only ASCII
            // characters.
            var ba = System.Text.Encoding.ASCII.GetBytes(input);
            var sha = Sha256(ba);
            return Base64UrlEncode(sha);
        }

        /// <summary>
        /// Standard Base64 output with padding, not base64url, and an empty string for blank input.
        /// It is not suitable as a PKCE challenge.
        /// </summary>
        public static string Sha256(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return string.Empty;

            using (SHA256 sha256Hash = SHA256.Create())
            {
                var data = Encoding.UTF8.GetBytes(input);
                var buffer = sha256Hash.ComputeHash(data);
                var tmp = Convert.ToBase64String(buffer);
                return tmp;
            }
        }


        public static byte[] Sha256(this byte[] input)
        {
            if (input == null)
                return null;

            using (SHA256 sha256Hash = SHA256.Create())
            {
                var rv = sha256Hash.ComputeHash(input);
                return rv;
            }
        }

        /// <summary>
        /// The string is converted to bytes as ASCII, so non-ASCII characters become '?' before
        /// encoding.
        /// </summary>
        public static string Base64UrlEncode(this string stringToEncode)
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(stringToEncode))
            .TrimEnd(new char[] { '=' })
            .Replace('+', '-')
            .Replace('/', '_');
        }

        /// <summary>
        /// Base64url without padding. For example, bytes producing "a+b/c==" become "a-b_c".
        /// </summary>
        public static string Base64UrlEncode(this byte[] byteArrayToEncode)
        {
            return Convert.ToBase64String(byteArrayToEncode)
            .TrimEnd(new char[] { '=' })
            .Replace('+', '-')
            .Replace('/', '_');
        }
        public static string Base64UrlDecode(this string incomingString)
        {
            string restoredString = incomingString.Replace('_', '/').Replace('-', '+');
            // This restores the padding stripped on encode. A length of 1 mod 4 is invalid, and
            // FromBase64String will throw.
            switch (incomingString.Length % 4)
            {
                case 2: restoredString += "=="; break;
                case 3: restoredString += "="; break;
            }

            byte[] bytes = Convert.FromBase64String(restoredString);
            // Decoded bytes are read as ASCII, so any byte above 127 becomes '?'.
            string rv = Encoding.ASCII.GetString(bytes);
            return rv;
        }
    }

    public static class PKCEGenerator
    {
        /// <summary>
        /// Creates a PKCE pair: a verifier (input to transform) and a challenge (output of transform)
        /// </summary>
        /// <returns></returns>
        public static IPKCE Generate()
        {
            try
            {
                // 64 random bytes encode to 86 base64url characters. That is within the 43 to 128
                // characters PKCE allows for a verifier.
                var verifier = CreateRandomFilledByteArray(64).Base64UrlEncode(); // CreateVerifier() = B64(Rand(0..255), 64)
                // SHA-256 of the verifier's ASCII bytes gives 32 bytes, which encode to a
                // 43-character challenge.
                var challenge = verifier.ToCodeChallenge(); // Challenge = B64(SHA256(Verifier))
                
                var pair = new PKCE
                {
                    Verifier = verifier,
                    Challenge = challenge
                };
                return pair;
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }

        /// <summary>
        /// Creates a filled byte array of the given size, filled with cryptographically strong random numbers
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] CreateRandomFilledByteArray(int length)
        {
            var rv = new byte[length];
            rv.FillRandom();
            return rv;
        }
    }

    public interface IPKCE
    {
        string Verifier { get; set; }
        string Challenge { get; set; }
        string Method { get; }
    }


}
