using System;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization;

namespace Bentley.ECSystem
{
    /// <summary>
    /// If a <see cref="PersistenceProvider"/> can't be found, this exception is thrown.
    /// </summary>
    [Serializable]
    public class ProviderNotFoundException : Exceptions.EnvironmentalException
    {
        /// <summary>
        /// Constructs a <see cref="ProviderNotFoundException"/> from string parameters.
        /// </summary>
        public ProviderNotFoundException() : base("Provider could not be found.") { ; }

        /// <summary>
        /// Constructs a <see cref="ProviderNotFoundException"/> from string parameters.
        /// </summary>
        /// <param name="pluginID"></param>
        public ProviderNotFoundException(string pluginID) :
            base(string.Format(CultureInfo.InvariantCulture, "Provider for plugin '{0}' not found.", pluginID)) { ; }

        /// <summary>
        /// Constructs a <see cref="ProviderNotFoundException"/> from string parameters.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="innerException"></param>
        public ProviderNotFoundException(string pluginID, Exception innerException) :
            base(string.Format(CultureInfo.InvariantCulture, "Provider for plugin '{0}' not found.", pluginID), innerException) { ; }

        /// <summary>
        /// Constructs a <see cref="ProviderNotFoundException"/> from string parameters.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="message"></param>
        public ProviderNotFoundException(string pluginID, string message) : 
            base(string.Format(CultureInfo.InvariantCulture, "Provider for plugin '{0}' not found. {1}", pluginID, message)) { ; }

        /// <summary>
        /// Constructs a <see cref="ProviderNotFoundException"/> from string parameters.
        /// </summary>
        /// <param name="providerId"></param>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ProviderNotFoundException(string providerId, string message, Exception innerException) :
            base(string.Format(CultureInfo.InvariantCulture, "Provider {0} not found. {1}", providerId, message), innerException) { ; }


        /// <summary>
        /// Deserializes a <see cref="ProviderNotFoundException"/>.
        /// </summary>
        /// <param name="serializationInfo">Serialization info.</param>
        /// <param name="streamingContext">the streaming context.</param>
        protected ProviderNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { ; }
    }
}
