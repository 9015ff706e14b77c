using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Bentley.FsrECPlugin.Resources
    {
    /// <summary>
    /// The plug-in's localized strings (LocalizedStrings.resx embedded beside this class).
    /// </summary>
    internal static class LocalizedStrings
        {
        private static ResourceManager s_resourceManager = new ResourceManager ("Bentley.FsrECPlugin.Resources.LocalizedStrings", Assembly.GetExecutingAssembly ());

        /// <summary>
        /// Returns the string stored under the name for the culture, or null when there is none.
        /// </summary>
        public static string GetString (string name, CultureInfo culture)
            {
            return s_resourceManager.GetString (name, culture);
            }
        }
    }
