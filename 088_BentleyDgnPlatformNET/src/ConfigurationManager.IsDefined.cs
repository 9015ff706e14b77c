// Members of Bentley.DgnPlatformNET that the ribbon add-in (013, Bentley.RibbonView) calls:
// whether a configuration variable is defined (at any level, or in the environment), and defined as true.
using System;

namespace Bentley.DgnPlatformNET
    {
    public static partial class ConfigurationManager
        {
        public static bool IsVariableDefined (string configurationVariableName)
            {
            foreach (ConfigurationVariableLevel level in Enum.GetValues (typeof (ConfigurationVariableLevel)))
                if (null != GetVariable (configurationVariableName, level))
                    return true;
            return false;
            }

        /// <summary>Defined, and set to 1, true or on (ignoring case).</summary>
        public static bool IsVariableDefinedAndTrue (string configurationVariableName)
            {
            string value = null;
            foreach (ConfigurationVariableLevel level in Enum.GetValues (typeof (ConfigurationVariableLevel)))
                value = value ?? GetVariable (configurationVariableName, level);
            return null != value && (value.Trim () == "1" || value.Trim ().Equals ("true", StringComparison.OrdinalIgnoreCase) || value.Trim ().Equals ("on", StringComparison.OrdinalIgnoreCase));
            }
        }
    }
