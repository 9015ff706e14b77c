namespace Bentley.ECObjects.Instance
    {
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Standards;

    /// <summary>
    /// Represents a user-defined property from the Standards schema AdhocPropertyContainerDefinition class.
    /// </summary>
    public interface IECAdhocValue : IECPropertyValue
        {
        /// <summary>
        /// Gets the underlying Struct with the Standards AdhocPropertyDefinition class definition.
        /// </summary>
        IECStructValue BackingValue { get; }
        }
    }
