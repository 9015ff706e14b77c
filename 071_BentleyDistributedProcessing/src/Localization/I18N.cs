/*
 * Looks up localized strings by key in one embedded resource set of this assembly.
 */
using System.Reflection;
using System.Resources;

namespace Bentley.DistributedProcessing.Localization
{
    public class I18N
    {
        private static ResourceManager s_ResourceManager;

        private I18N()
        {
        }

        public static string GetString(string key)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // The ResourceManager is created on the first lookup and reused afterwards.
            if (s_ResourceManager == null)
            {
                s_ResourceManager = new ResourceManager("Bentley.DistributedProcessing.DistributedProcessing",
                                                        Assembly.GetExecutingAssembly());
            }
            // Returns null when the key is not found.
            return s_ResourceManager.GetString(key);
        }
    }
} 
