/*
 * Loads the .config file that belongs to this assembly's location rather than the host process's,
 * hands it to CAConfigurationManager, and returns whether that initialization succeeded.
 */
using Bentley.Connect.Advisor.Business.Globals;
using System.Configuration;
using System.Reflection;


namespace Bentley.Connect.Advisor.UI.Initializers
{
    public static class CAConfigurationManagerInitializer
    {
        public static bool Initialize()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            return CAConfigurationManager.InitConfigurationManager(config);
        }
    }
}
