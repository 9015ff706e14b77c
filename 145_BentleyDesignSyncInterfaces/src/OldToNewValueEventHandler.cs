using System;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Representation of an event that occurs whenever the value of a property changes.
    /// </summary>
    /// <typeparam name="T">Type of the property value.</typeparam>
    /// <param name="oldValue">The old value of the property.</param>
    /// <param name="newValue">The new value of the property.</param>
    public delegate void OldToNewValueEventHandler<T>(T oldValue, T newValue);

    /// <summary>
    /// Defines different versions of property values to query. 
    /// </summary>
    public enum PropertyValueVersion
    {
        /// <summary>
        /// Source value of the property.
        /// </summary>
        Source,
        /// <summary>
        /// Target value of the property.
        /// </summary>
        Target
    }
}
