using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Common.Logging;

namespace Bentley.Licensing.Service.License
{
    /// <summary>
    /// A policy or checkout file's two lines: the policy token, then its signing certificate in
    /// base64, each optionally in quotes (the layout the engine's file import reads).
    /// </summary>
    internal class TokenCertPair
    {
        public string Token { get; private set; }
        public X509Certificate2 Cert { get; private set; }

        /// <summary>
        /// Null when the contents lack either line or the certificate can't be read.
        /// </summary>
        public static TokenCertPair ParseFile(string fileContents, ILog logger)
        {
            try
            {
                using (var reader = new StringReader(fileContents ?? ""))
                {
                    string token = reader.ReadLine()?.Trim('\"');
                    string cert = reader.ReadLine()?.Trim('\"');
                    if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(cert))
                    {
                        logger.Warn("Policy file lacks its token or certificate");
                        return null;
                    }
                    return new TokenCertPair { Token = token, Cert = new X509Certificate2(Convert.FromBase64String(cert)) };
                }
            }
            catch (Exception e)
            {
                logger.Error("Policy file could not be read: " + e.Message);
                return null;
            }
        }
    }
}
