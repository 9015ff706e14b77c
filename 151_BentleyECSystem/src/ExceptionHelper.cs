using System;

using Bentley.Exceptions;
using Bentley.ECSystem.Configuration;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Provides helper methods to suppress exception popup dialogs.
    /// </summary>
    public class ExceptionHelper
    {
        #region Private methods...
        /// <summary>
        /// Runs once, before first use, so the setting is read a single time per process.
        /// </summary>
        static ExceptionHelper()
        {
            // Read from the system config file if the exception dialogs should be suppressed.
            APPSETTING_SuppressDialogs = "SuppressDialogs";
            object appSetting = ConfigurationRoot.GetAppSetting(APPSETTING_SuppressDialogs);
            // A missing setting leaves dialogs on. A value that is not "true" or "false" throws,
            // which surfaces as a type initialization failure.
            if (appSetting == null)
                ExceptionPolicyConfiguration.SuppressDialogs = false;
            else
                ExceptionPolicyConfiguration.SuppressDialogs = Convert.ToBoolean(appSetting, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Public properties...


        /// <summary>
        /// Application setting name for suppressing of popup dialogs.
        /// </summary>
        public static string APPSETTING_SuppressDialogs;

        #endregion
    }
}
