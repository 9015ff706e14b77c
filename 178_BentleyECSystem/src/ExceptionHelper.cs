using System;
using Bentley.ECSystem.Configuration;
using Bentley.Exceptions;
using System.Globalization;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Centralized helper class for Exception handling.
    /// It configures whether the exception policy suppresses dialogs.
    /// </summary>
    public class ExceptionHelper
    {
        /// <summary>
        /// Applicaiton Setting which can be used to whether to suppress dialogs.
        /// </summary>
        public static string APPSETTING_SuppressDialogs = "SuppressDialogs";

        /// <summary>
        /// Runs once, before the first use of this class, and pushes the setting into the shared
        /// exception policy; a missing setting means dialogs are shown.
        /// </summary>
        static ExceptionHelper()
        {
            object suppressDialogValue = ConfigurationRoot.GetAppSetting(APPSETTING_SuppressDialogs);

            if (suppressDialogValue == null)
            {
                ExceptionPolicyConfiguration.SuppressDialogs = false;
            }
            else
            {
                // Values such as "true" or "False" are accepted; anything else makes Convert
                // throw, which fails the type initializer.
                ExceptionPolicyConfiguration.SuppressDialogs = Convert.ToBoolean(suppressDialogValue, CultureInfo.InvariantCulture);
            }
        }
    }
}
