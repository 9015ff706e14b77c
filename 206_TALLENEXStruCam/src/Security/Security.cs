/*
 * Validates a short-lived token. The token is decrypted with Encryption.SymmetricDecryptString and
 * split on commas into exactly three parts. The first part must parse as a GUID, and the second as
 * a date no more than 20 seconds before the current UTC time. The third part is not examined.
 */
using System;

using AC.BusinessLogic.StruCad.LinkedFiles;

namespace TALLENEX.StruCam.Security
{
    public static class Security
    {
        private static bool CheckToken(string token)
        {
            bool isValid = false;
            string decryptedToken = Encryption.SymmetricDecryptString(token, "TOKEN_SECRET_PLACEHOLDER", 3, out isValid);

            string[] tokenPieces = decryptedToken.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokenPieces.Length == 3)
            {
                bool tp = IsAGuid(tokenPieces[0]);
                if (!tp)
                    return false;

                DateTime tokenDate;
                if (DateTime.TryParse(tokenPieces[1], out tokenDate))
                {
                    var span = 20; //this is how long the token is good for in seconds.
                    var difference = DateTime.UtcNow - tokenDate;
                    if (difference.TotalSeconds > span) //token expired!
                        return false;
                    else
                        isValid = true;
                }
            }


            return isValid;
        }

        /// <summary>
        /// Tests a string by constructing a Guid from it. A FormatException gives false, and other
        /// exceptions are not caught.
        /// </summary>
        public static bool IsAGuid(string guidToTry)
        {
            try
            {
                Guid guid = new Guid(guidToTry);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
