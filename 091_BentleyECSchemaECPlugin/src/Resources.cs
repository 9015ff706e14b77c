using System.Resources;
using System.Reflection;

namespace Bentley.ECSchema.ECPlugin
    {
    internal class Resources
        {
        /// <summary>
        /// Initializes the <see cref="Resources" /> class.
        /// </summary>
        static Resources ()
            {
            // The base name must match the embedded resource name in this assembly, or GetString
            // throws at lookup time.
            s_localizedStrings = new ResourceManager ("LocalizedStrings", Assembly.GetExecutingAssembly ());
            }


        /// <summary>
        /// Gets the ResourceManager for localized strings.
        /// </summary>
        /// <value>The ResourceManager.</value>
        public static ResourceManager LocalizedStrings
            {
            get
                {
                return s_localizedStrings;
                }
            }
        static ResourceManager s_localizedStrings;
        }
    }
