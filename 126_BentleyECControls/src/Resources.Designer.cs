using System.Reflection;
using System.Resources;

namespace Bentley.EC.Controls
    {
    class Resources
        {
        private static ResourceManager s_manager;

        static Resources()
            {
            s_manager = new ResourceManager ("LocalizedStrings", Assembly.GetExecutingAssembly ());
            }

        public static ResourceManager ResourceManager
            {
            get
                {
                return s_manager;
                }
            }

        public static string GetString (string key)
            {
            string str = ResourceManager.GetString (key);
            if (str == null)
                {
                return "*** " + key + " ***";
                }

            return str;
            }
        }
    }
