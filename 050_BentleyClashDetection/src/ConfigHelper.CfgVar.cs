using System;

namespace Bentley.ClashDetection
{
    public sealed partial class ConfigHelper
    {
        /// <summary>
        /// The value of a configuration variable of the host session, or null when it is not defined.
        /// </summary>
        internal static string GetCfgVar(string cfgVarName)
        {
            return Bentley.Ustn.ClashNativeModule.GetConfigVariable(cfgVarName);
        }
    }
}
