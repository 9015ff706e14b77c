namespace Bentley.ECObjects.UI
    {
    using Schema;

    /// <summary>
    /// An interface for filtering properties
    /// </summary>
    public interface IECPropertyFilter
        {
        /// <summary>
        /// Determines whether or not to filter the specified property.
        /// </summary>
        /// <param name="ecProperty">The ec property.</param>
        /// <param name="ecClass">The ec class.</param>
        /// <returns>True if the filter returns true</returns>
        bool FilterProperty(IECProperty ecProperty, IECClass ecClass);
        }
    }
