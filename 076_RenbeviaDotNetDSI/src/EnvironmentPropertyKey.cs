namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// Defines all properties of an Environment that are represented using a C# enum.
    /// </summary>
    public enum EnvironmentPropertyKey
    {
        /// <summary>
        /// Values are implicit. Append new keys only, or the numbers clients depend on will change.
        /// </summary>
        DSI_ENV_ALL = 0,  // Note: Keep a starting value of zero (0), in case clients/apps perform some early-out optimization based on an expected value.
        DSI_ENV_OUTPUT_NTS,
        DSI_ENV_MAX_DRIVER_CONNECTIONS,
        DSI_ENV_ODBC_VERSION
    }
}
