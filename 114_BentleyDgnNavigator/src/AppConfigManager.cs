using System;
using System.Diagnostics.CodeAnalysis;

using Bentley.ECSystem.Configuration;


namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// The application configuration class manager.
    /// </summary>
    public sealed class AppConfigManager
        {
			
        #region Constructor

        /// <summary>
        /// The constructor is private because the class only exposes static members and is never
        /// meant to be instantiated.
        /// </summary>
        private AppConfigManager ()
            {
            // Prevent the application configuration object from being instantiated.
            }

        #endregion Constructor


        #region Public Static Methods

        /// <summary>
        /// Gets the specificied application setting.
        /// </summary>
        public static bool GetAppSetting (AppConfigValue propertyName)
            {
            bool            returnValue;			

                // Read the value from the configuration file.
                if (Boolean.TryParse (ConfigurationRoot.GetAppSetting (propertyName.ToString ()), out returnValue))
                    return returnValue;
				//The value is either missing or malformed in App.config so check for the flags
                switch (propertyName)
                    {
                    // TransparencyPlugin defaults to false when it is not configured; every other
                    // key also defaults to false.
                    case AppConfigValue.TransparencyPlugin:
                        return false;
                    default:
                        break;
                    }
			return false;
            }
        #endregion Public Static Methods
    }
}
