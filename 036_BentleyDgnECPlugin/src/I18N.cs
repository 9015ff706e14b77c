/*
 * Looks up localized strings in this assembly's LocalizableStrings resources, creating the
 * resource manager the first time a string is requested.
 */
using System.Reflection;
using System.Resources;

namespace Bentley.DgnECPlugin
{
    internal static class I18N
    {
        #region Private Variables

        private static ResourceManager s_resourceManager;

        #endregion Private Variables

        #region Private Properties

        private static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                    s_resourceManager = new ResourceManager("LocalizableStrings", Assembly.GetExecutingAssembly());
                return s_resourceManager;
            }
        }

        #endregion Private Properties

        #region Internal Methods

        internal static string GetString(string key)
        {
            // Returns what ResourceManager.GetString yields, which is null for a key that has no
            // resource.
            return ResourceManager.GetString(key);
        }

        #endregion Internal Methods
    }
}
