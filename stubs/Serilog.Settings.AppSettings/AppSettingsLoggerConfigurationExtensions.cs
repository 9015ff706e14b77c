// Stand-in for the Serilog.Settings.AppSettings NuGet package, which the registry does not serve here:
// reads the "serilog:" keys of <appSettings> (environment variables expanded in the values) and hands
// them to Serilog's own key-value settings reader, as the package does.
using System.Configuration;
using System.Linq;
using Serilog.Configuration;

namespace Serilog
{
    public static class AppSettingsLoggerConfigurationExtensions
    {
        const string SettingPrefix = "serilog:";

        public static LoggerConfiguration AppSettings(this LoggerSettingsConfiguration settingConfiguration)
        {
            var settings = ConfigurationManager.AppSettings;
            var pairs = settings.AllKeys
                .Where(k => k.StartsWith(SettingPrefix))
                .ToDictionary(k => k.Substring(SettingPrefix.Length), k => System.Environment.ExpandEnvironmentVariables(settings[k]));
            return settingConfiguration.KeyValuePairs(pairs);
        }
    }
}
