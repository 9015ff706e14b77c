/*
 * Static entry points: one builds ClassicLicense objects, and one asks the native license client
 * for its proxy settings. The proxy query passes a token from GenerateProxyHandshack, built from
 * the computer name, a random rotation and repeated SHA-1 hashing.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Bentley.Connect.Client.Framework.Licensing
{
    /// <summary>
    /// Licensing manager used to create new Bentley SELECT licensing objects
    /// </summary>
    public static class LicenseManager
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// Creates a basic Bentley SELECT product license
        /// </summary>
        public static ILicense CreateNewLicense(int productId, string featureString, string version, string displayName, List<LicenseAttribute> attribues)
		{
			// Always constructed as a desktop license, so StartLicense on the result starts it
			// synchronously rather than running the heartbeat thread.
			return new ClassicLicense(productId, featureString, version, displayName, true, attribues);
		}

        /// <summary>
        /// Get Proxy information as known by the license client
        /// </summary>
        public static ProxyInfo ProxyCheckFromLicenseClient()
        {
            string proxyServerName = null;
            string proxyUserName = null;
            string proxyPassword = null;
            bool   requiresAuthentication = false;

            Bentley.SelectServer.Client.LicenseClient.GetProxyInformation(ref proxyServerName, ref requiresAuthentication, ref proxyUserName, ref proxyPassword, GenerateProxyHandshack() );

            // No server name means no proxy, and null is returned even if other values were
            // filled.
            if (!String.IsNullOrEmpty(proxyServerName))
            {
                return new ProxyInfo()
                {
                    Server = proxyServerName,
                    UserName = proxyUserName,
                    Password = proxyPassword,
                    RequiresAuth = requiresAuthentication
                };
            }
            return null;
        }


        static string GenerateProxyHandshack()
        {
            // Padding to four characters keeps the four-character substrings below in range for
            // short names.
            string machineName = Bentley.SelectServer.Client.LicenseClient.GetComputerName().PadRight(4);

            string lower = machineName.ToLower();
            string upper = machineName.ToUpper();

            string rawToken = "";
            // Example: a name "host" gives the 16-character token hosthostHOSTHOST.
            rawToken += lower.Substring(0, 4);
            rawToken += lower.Substring(lower.Length - 4, 4);
            rawToken += upper.Substring(0, 4);
            rawToken += upper.Substring(upper.Length - 4, 4);

            byte[] randomBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            // Masking off the sign bit keeps the number non-negative, so iterations is 0 to 9.
            int randomNum = BitConverter.ToInt32(randomBytes, 0) & int.MaxValue;
            int iterations = randomNum % 10;

            // Rotates the token left by iterations; with 3, hosthostHOSTHOST becomes
            // thostHOSTHOSThos.
            string stringToHash = rawToken.Substring(iterations);
            stringToHash += rawToken.Substring(0, iterations);

            byte[] originalKey = System.Text.Encoding.Unicode.GetBytes(stringToHash);

            byte[] thePreviousHash;
            HashAlgorithm sha = (new SHA1CryptoServiceProvider());

            // Hashes 127 plus iterations times, 130 for the example, each round over the previous
            // digest.
            for (int i = 0; i < 127 + iterations; i++)
            {
                thePreviousHash = originalKey;
                originalKey = sha.ComputeHash(thePreviousHash);

            }

            // The leading character encodes iterations, C for 0 through L for 9, F in the example,
            // followed by the Base64 digest.
            return (char)('C' + iterations) + Convert.ToBase64String(originalKey);
        }
        #endregion

        #endregion
    }
}
