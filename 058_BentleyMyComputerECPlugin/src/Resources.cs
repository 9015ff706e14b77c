/*
 * A static constructor creates one ResourceManager over this assembly's LocalizedStrings
 * resources. The providers read the plugin display name and field labels through it, passing a
 * culture.
 */
using System.Resources;
using System.Reflection;

namespace Bentley.MyComputerECPlugin
    {
    class Resources 
        {
        private static ResourceManager s_localizedStrings;
        /// <summary>
        /// static constructor
        /// </summary>
        static Resources()
            {
            s_localizedStrings = new ResourceManager("LocalizedStrings", Assembly.GetExecutingAssembly());
            }
        public static ResourceManager LocalizedStrings
            {
            get
                {
                return s_localizedStrings;
                }
            }
        }   
    }
