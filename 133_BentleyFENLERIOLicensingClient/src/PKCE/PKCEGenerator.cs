using System;

namespace Bentley.FENLERIO.Licensing.Client.PKCE
{
    /// <summary>
    /// PKCE service generator utility class
    /// </summary>
    public static class PKCEGenerator
    {
        /// <summary>
        /// Generate a PKCE verifier and challenge. Every verifier will have a challenge associated (see comment for properties' PKCE class)
        /// </summary>
        /// <returns>a PKCE instance</returns>
        public static IPKCE Generate()
        {
            try
            {
                // 64 random bytes encode to 86 base64url characters (88 minus two '='). That is
                // inside the 43 to 128 characters PKCE allows for a verifier.
                var verifier = CreateRandomFilledByteArray(64).Base64UrlEncode();
                var challenge = verifier.ToCodeChallenge();
                return new PKCE
                {
                    Verifier = verifier,
                    Challenge = challenge
                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Create a random filled byte array
        /// </summary>
        /// <param name="length">length of the byte array</param>
        /// <returns>a random filled byte array</returns>
        public static byte[] CreateRandomFilledByteArray(Int32 length)
        {
            // A negative length throws here. Zero gives an empty array.
            Byte[] ba = new Byte[length];
            PKCEExtensions.FillRandom(ba);
            return ba;
        }
    }
}
