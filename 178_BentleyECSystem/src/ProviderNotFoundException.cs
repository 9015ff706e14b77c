using System;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem
{
    /// <summary>
    /// This exception is thrown when a requested provider cannot be found.
    /// </summary>
    [Serializable]
    public class ProviderNotFoundException : EnvironmentalException
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        public ProviderNotFoundException()
            : base("Provider could not be found.") { }

        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="pluginID"></param>
        public ProviderNotFoundException(string pluginID)
            : base(string.Format(CultureInfo.InvariantCulture, "Provider for ECPlugin with PluginID of '{0}' not registered.", pluginID)) { }

        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="innerException"></param>
        public ProviderNotFoundException(string pluginID, Exception innerException)
            : base(string.Format(CultureInfo.InvariantCulture, "Provider for ECPlugin with PluginID of '{0}' not registered.", pluginID), innerException) { }

        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="message"></param>
        public ProviderNotFoundException(string pluginID, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "Provider for ECPlugin with PluginID of '{0}' not registered. {1}", pluginID, message)) { }

        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="providerId"></param>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ProviderNotFoundException(string providerId, string message, Exception innerException)
            : base(string.Format(CultureInfo.InvariantCulture, "Provider for ECPlugin with PluginID of '{0}' not registered. {1}", providerId, message), innerException) { }

        /// <summary>
        /// Initializes an instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected ProviderNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
    }
}
