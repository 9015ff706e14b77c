using System.Globalization;

namespace Bentley.EC.Persistence.Query.Resources
    {
    /// <summary>
    /// The query classes' strings, read from the assembly's "LocalizedStrings" resources.
    /// </summary>
    internal static class LocalizedStrings
        {
        internal static string GetString (string name, CultureInfo culture)
            {
            return Bentley.EC.Persistence.Resources.LocalizedStrings.GetString (name, culture);
            }
        }
    }
