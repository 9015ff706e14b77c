using System.Text;
using System.Resources;
using System.Drawing;

namespace DistributedProcessingController.Localization
{
    public class I18N
    {
        static ResourceManager s_ResourceManager;
        private I18N()
        {
        }

        /// <summary>
        /// Gets the resource string for the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            if (s_ResourceManager == null)
            {
                s_ResourceManager = new ResourceManager(typeof(DistributedProcessingController));
            }

            return s_ResourceManager.GetString(key);
        }

        /// <summary>
        /// Gets the icon in resource file for the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Icon GetIcon(string key)
        {
            if (s_ResourceManager == null)
            {
                s_ResourceManager = new ResourceManager(typeof(DistributedProcessingController));
            }

            return (Icon)s_ResourceManager.GetObject(key);
        }
    }
}
