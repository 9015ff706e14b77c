using System.Globalization;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>
    /// Interface for providing schema resource strings based on resource keys.
    /// </summary>
    public interface IECSchemaResourceStringProvider
        {
        /// <summary>
        /// Gets the priority of this resource string provider. Providers with higher priority will be
        /// called first to find a resource string when ECSchema.GetString() is called.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Determines if the provider can provide resource strings for the supplied schema full name.
        /// </summary>
        /// <param name="schemaFullName">The name of the schema whose resource strings we want to get.</param>
        /// <returns>True if the provider can handle the supplied schema name, false otherwise.</returns>
        bool IsSchemaSupported (string schemaFullName);

        /// <summary>
        /// Gets the resource string for the supplied key and culture.
        /// </summary>
        /// <param name="resourceKey">The key we are trying to find a resource string for.</param>
        /// <param name="culture">The culture we're trying to find a resource string for.</param>
        /// <returns>The resource string if one exists, null otherwise.</returns>
        string GetString(string resourceKey, CultureInfo culture);
        }
    }
