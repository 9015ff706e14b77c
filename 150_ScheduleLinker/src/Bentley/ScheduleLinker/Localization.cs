/*
 * Looks up strings and sizes in the assembly's "Localization" resources through one
 * ResourceManager that is created on first use and shared by all static members, so callers need
 * no setup. A missing string comes back as the key wrapped in XX- and -XX markers rather than
 * null.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Drawing;

namespace Bentley.ScheduleLinker
{
    internal sealed class Localization
    {
        private Localization() { }

        static ResourceManager Resource
        {
            get
            {
                if (null == s_resourceManager)
                {
                    Assembly a = Assembly.GetExecutingAssembly();
                    s_resourceManager = new ResourceManager("Localization", a);
                }

                return s_resourceManager;
            }
        }

        public static string GetString(string key, params object[] data)
        {
            string str = Resource.GetString(key);

            // A missing key yields "XX-key-XX" so the gap shows up in the UI. The data arguments
            // are not applied to this fallback.
            if (null == str)
                return String.Format("XX-{0}-XX", key);

            return String.Format(str, data);
        }

        public static string GetString(string key)
        {
            string str = Resource.GetString(key);

            return (null == str) ? String.Format("XX-{0}-XX", key) : str;
        }

        public static Size GetSize(string key)
        {
            object v = Resource.GetObject(key);
            // Only a stored Size is accepted; a resource of any other type throws.
            if (typeof(Size) != v.GetType())
                throw new Exception("Cannot find size resource");

            return (Size)v;
        }

        /// <summary>
        /// The ResourceManager for this application
        /// </summary>
        static private ResourceManager s_resourceManager = null;
    }
}
