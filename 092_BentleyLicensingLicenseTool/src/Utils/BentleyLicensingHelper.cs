/*
 * Derives a handshake string from a host machine name. Four-character slices of its lower- and
 * upper-case forms are joined and rotated by a random offset. The result is hashed repeatedly with
 * SHA-1 and returned as one marker character followed by Base64.
 */
using System;
using System.Text;

using System.Transactions;
using Common.Logging;
using System.Data.SQLite;

namespace Bentley.Licensing.LicenseTool.Utils
{
    internal class BentleyLicensingHelper
    {
        private static readonly ILog s_logger = LogManager.GetLogger<BentleyLicensingHelper>();

        internal static string GenerateProxyHandshack(string hostMachineName)
        {
            // PadRight(4) keeps every Substring below in range; for "ab" the joined text is "ab
            // ab  AB  AB  ", 16 characters, and a null name throws.
            var padded = hostMachineName.PadRight(4);
            var lower = padded.ToLower();
            var upper = padded.ToUpper();
            var joined = "";
            joined += lower.Substring(0, 4);
            joined += lower.Substring(lower.Length - 4, 4);
            joined += upper.Substring(0, 4);
            joined += upper.Substring(upper.Length - 4, 4);

            // Next() is never negative, so r lies in 0 to 9; it sets both the rotation and the
            // extra hash rounds beyond 127.
            int r = new Random().Next() % 10;
            var div = joined.Substring(r);
            div += joined.Substring(0, r);


            var testString = div;
            var key = Encoding.Unicode.GetBytes(testString);

            var sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();

            var length = 127;
            for (int x = 0; x < (length + r); x++)
            {
                var work = key;
                key = sha1.ComputeHash(work);
            }

            // The first character is r + 67, so r can be read back; the 20-byte digest gives 28
            // Base64 characters.
            return (new string((char)(r + 67), 1)) + Convert.ToBase64String(key);
        }


    }
}
