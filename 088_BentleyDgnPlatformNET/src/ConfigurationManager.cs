/*
 * Static helpers for configuration values. One returns a temporary-directory base name converted
 * from a native wide string, and two convenience overloads fix the variable level to User.
 */
using System;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Provides helper and utility methods related to the
    /// configuration manager.
    /// </summary>
    public static partial class ConfigurationManager
    {
        public static unsafe string GetLocalTemporaryDirectoryBaseName()
        {
            // Passes the pointer from Module1.fra to Module1.fqz, then converts the resulting
            // StdWString into a managed string.
            return Convert.ToManaged((StdWString *)Module1.fqz((StdWString *) Module1.fra())
                );
        }

        public static string GetVariable(string configurationVariableName)
        {
            // Forwards to the two-argument overload with ConfigurationVariableLevel.User.
            return GetVariable(configurationVariableName, ConfigurationVariableLevel.User);
        }

        public static BentleyStatus DefineVariable(string configurationVariableName, string value)
        {
            // Forwards to the three-argument overload with ConfigurationVariableLevel.User.
            return DefineVariable(configurationVariableName, value, ConfigurationVariableLevel.User);
        }
    }
}
