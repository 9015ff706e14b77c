using System.Linq;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// The status describes how the driver will treat a given setting; it defines whether the setting is a recommendation or not.
    /// </summary>
    public enum ConnectionSettingStatus
    {
        /// <summary>
        /// The driver will do its best to use a given setting if possible.
        /// <para/>
        /// If the setting is unavailable, the driver will use a default or alternative setting (in an attempt to complete the operation).
        /// </summary>
        Optional = 0,

        /// <summary>
        /// This setting is necessary in order for the driver to complete its operations.
        /// <para/>
        /// If the setting is not set, the application may choose to return an error to its client application.
        /// The application may also choose catching the error and reacquiring the new correct settings from the test application.
        /// </summary>
        Required = 1,

        /// <summary>
        /// The setting has already been used and processed by the driver; the driver has already reacquired its settings.
        /// </summary>
        Processed = 2
    }
}
