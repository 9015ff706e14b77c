// Configuration variables as ConfigurationManager's callers use them: each level holds its own definitions; a name
// defined at no level is looked up in the process environment.
using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    public static partial class ConfigurationManager
        {
        static readonly Dictionary<ConfigurationVariableLevel, Dictionary<string, string>> s_variables = new Dictionary<ConfigurationVariableLevel, Dictionary<string, string>> ();

        /// <summary>The value of a configuration variable: its definition at that level or, failing that, the environment's; null when undefined.</summary>
        public static string GetVariable (string configurationVariableName, ConfigurationVariableLevel level)
            {
            if (string.IsNullOrEmpty (configurationVariableName))
                return null;
            lock (s_variables)
                {
                Dictionary<string, string> vars;
                string value;
                if (s_variables.TryGetValue (level, out vars) && vars.TryGetValue (configurationVariableName, out value))
                    return value;
                }
            return Environment.GetEnvironmentVariable (configurationVariableName);
            }

        /// <summary>Defines (or redefines) a configuration variable at a level.</summary>
        public static BentleyStatus DefineVariable (string configurationVariableName, string value, ConfigurationVariableLevel level)
            {
            if (string.IsNullOrEmpty (configurationVariableName))
                return BentleyStatus.Error;
            lock (s_variables)
                {
                Dictionary<string, string> vars;
                if (!s_variables.TryGetValue (level, out vars))
                    s_variables[level] = vars = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
                vars[configurationVariableName] = value ?? "";
                }
            return BentleyStatus.Success;
            }
        }
    }
