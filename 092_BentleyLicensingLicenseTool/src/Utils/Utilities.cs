/*
 * Helpers for reading SQLite columns with DBNull turned into null, copying a string into a
 * SecureString, and naming licensing event ids.
 */
using System.Linq;
using System.Reflection;

namespace Bentley.Licensing.LicenseTool.Utils
{
    internal static class ExtensionMethods
    {
        public static object Get(this System.Data.SQLite.SQLiteDataReader reader, string name)
        {
            var retVal = reader[name];
            // Mapping DBNull to null lets callers use plain null checks.
            if (retVal != System.DBNull.Value)
                return retVal;
            return null;
        }

        public static System.Security.SecureString ToSecureString(this string str)
        {
            var secureString = new System.Security.SecureString();

            foreach (var c in str)
            {
                secureString.AppendChar(c);
            }

            return secureString;
        }
    }

    public static class Utilities
    {
        public static string GetLicenseEventName(this int eventId)
        {
            // Reflection collects LicensingEvent's public static constants, including inherited
            // ones, and takes the name of the first whose value equals eventId.
            var eventName = (from fi in typeof(Client.API.V1.Interface.LicensingEvent).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                             where fi.IsLiteral && !fi.IsInitOnly
                             select fi).ToList().Where(fi => (int)fi.GetValue(null) == eventId).Select(f => f.Name).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(eventName))
            {
                return eventName;
            }
            else
            {
                // An id with no matching constant comes back as its digits, so 42 gives "42".
                return eventId.ToString();
            }

        }
    }
}
