using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// The base environment class. Custom drivers should create custom classes that inherit
    /// from this class and override package-specific methods.
    /// </summary>
    public abstract class DSIEnvironment : IEnvironment, IDisposable
    {
        #region Members

        private IDictionary<EnvironmentPropertyKey, object> m_EnvironmentSettings
            = new Dictionary<EnvironmentPropertyKey, object>();

        #endregion // Members

        #region Constructors

        /// <summary>
        /// Create an instance of a DSIEnvironment with the specified Driver.
        /// </summary>
        /// <param name="driver">
        /// The driver that this environment is associated with.
        /// </param>
        protected DSIEnvironment(IDriver driver)
        {
            // The null check comes first because the next line reads Driver.Log.
            Utilities.NullCheck("driver", driver);

            Driver = driver;
            LogUtilities.LogFunctionEntrance(Driver.Log, driver);

            // Defaults are loaded in the constructor so that GetProperty finds these keys before
            // any SetProperty call.
            LoadDefaultProperties();
        }

        #endregion // Constructors

        #region Implemented IEnvironment Methods

        /// <summary>
        /// Returns the associated driver.
        /// </summary>
        public IDriver Driver { get; private set; }

        /// <summary>
        /// Gets or sets the warning listener used to post any warnings to during execution.
        /// </summary>
        public IWarningListener WarningListener { get; set; }

        /// <summary>
        /// Releases resources used to create this DSIEnvironment instance.
        /// </summary>
        public virtual void Dispose()
        {
            // After Dispose, GetProperty and SetProperty fail with NullReferenceException, because
            // both use Driver and the settings map.
            Driver = null;
            m_EnvironmentSettings = null;
        }

        /// <summary>
        /// Create a new connection and return it.
        /// </summary>
        public abstract IConnection CreateConnection();

        public virtual object GetProperty(EnvironmentPropertyKey key)
        {
            LogUtilities.LogFunctionEntrance(Driver.Log, key);
            object currValue;

            // An unset key throws instead of returning null, so callers can tell a missing key
            // from a stored null.
            if (!m_EnvironmentSettings.TryGetValue(key, out currValue))
            {
                LogUtilities.LogError(Driver.Log, Properties.Resources.ENV_PROP_NOT_FOUND);
                throw ExceptionBuilder.CreateException(
                    Properties.Resources.ENV_PROP_NOT_FOUND);
            }

            return currValue;
        }

        public virtual void SetProperty(EnvironmentPropertyKey key, object value)
        {
            const uint OUT_NTS_TRUE = 1;

            LogUtilities.LogFunctionEntrance(Driver.Log, key, value);
            if (EnvironmentPropertyKey.DSI_ENV_OUTPUT_NTS == key)
            {
                // Only a boxed uint of 1 is accepted; a boxed int 1 becomes null here and is
                // rejected.
                uint? outputNts = value as uint?;
                if (OUT_NTS_TRUE != outputNts)
                {
                    LogUtilities.LogError(Driver.Log, Properties.Resources.ENV_NTS_NOT_SUPPORTED);
                    throw ExceptionBuilder.CreateException(
                        ErrorCode.DIAG_OPTL_FEAT_NOT_IMPLD, Properties.Resources.ENV_NTS_NOT_SUPPORTED);
                }
            }

            // Any other key is stored without checks and replaces an earlier value.
            m_EnvironmentSettings[key] = value;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Loads the default values for all default environment properties.
        /// </summary>
        private void LoadDefaultProperties()
        {
            // The stored default is a boxed int 1, while SetProperty only accepts a uint, so
            // readers of this key must handle both types.
            m_EnvironmentSettings.Add(EnvironmentPropertyKey.DSI_ENV_OUTPUT_NTS, 1);
            m_EnvironmentSettings.Add(EnvironmentPropertyKey.DSI_ENV_MAX_DRIVER_CONNECTIONS, (ushort)0);
            m_EnvironmentSettings.Add(EnvironmentPropertyKey.DSI_ENV_ODBC_VERSION, 3);
        }

        #endregion // Helper Methods
    }
}
