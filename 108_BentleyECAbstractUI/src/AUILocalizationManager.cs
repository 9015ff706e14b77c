using Bentley.Collections;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Base abstract class for localization extensions.
    /// </summary>
    public abstract class AUILocalizationExtension
        {
        /// <summary>
        /// Gets resource string.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="extendedParameters">Additional parameters.</param>
        /// <returns>Localized string.</returns>
        public abstract string GetString(string key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets priority. The higher is priority, the earlier will be processed extension.
        /// </summary>
        public virtual int Priority
            {
            // The default priority is 1000; an override returns a higher value to be asked before
            // the default ones.
            get { return 1000; }
            }
        }

    /// <summary>
    /// Localization manager.
    /// </summary>
    public sealed class AUILocalizationManager
        {
        /// <summary>
        /// Initializes a new instance of the AUILocalizationManager class.
        /// </summary>
        private AUILocalizationManager()
            {
            
            }

        /// <summary>
        /// Returns resource string.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="extendedParameters">The additional parameters.</param>
        /// <returns>Returns string for the provided key. If key or string is not found then null is returned.</returns>
        public static string GetString(string key, IExtendedParameters extendedParameters)
            {
            // Ask for all shared localization extensions
            AUILocalizationExtension[] extensions = ExtensionDirectory.GetSharedImplementationsOf(typeof(AUILocalizationExtension)) as AUILocalizationExtension[];

            // The "as" cast gives null rather than throwing when the array type does not match,
            // and that ends in a null result.
            if ((extensions != null) && (extensions.Length > 0))
                {
                // The array returned by the directory is sorted in place.
                SortExtensionsByPriority(extensions);

                foreach (AUILocalizationExtension extension in extensions)
                    {
                    string val = extension.GetString(key, extendedParameters);

                    // An empty string counts as not found, so the next extension is asked; a key
                    // nobody handles gives null.
                    if (false == string.IsNullOrEmpty(val))
                        {
                        return val;
                        }
                    }
                }

            return null;
            }

        /// <summary>
        /// For example, priorities 1000, 2000, 500 end up ordered 2000, 1000, 500.
        /// </summary>
        private static void SortExtensionsByPriority(AUILocalizationExtension[] extensions)
            {
            // Simple exchange sort by descending priority.
            for (int i = 0; i < extensions.Length; i++)
                {
                for (int j = i + 1; j < extensions.Length; j++)
                    {
                    // The exchange sort is not stable, so extensions with equal priority may not
                    // keep their original order.
                    if (extensions[j].Priority > extensions[i].Priority)
                        {
                        AUILocalizationExtension temp = extensions[i];
                        extensions[i] = extensions[j];
                        extensions[j] = temp;
                        }
                    }
                }
            }
        }
    }
