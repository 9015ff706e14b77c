using System;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// Delegate for setting a null propertyvalue
    /// </summary>
    /// <param name="instanceData">The instance data for the LightweightInstance that owns the propertyValue.</param>
    /// <param name="propertyData">The propertyValue data.</param>
    /// <param name="arrayIndex">Index of the array.</param>
    /// <param name="propValue">The prop value.</param>
    public delegate void SetToNullDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propValue);

    /// <summary>
    /// Delegate to return if a propValue is read only
    /// </summary>
    /// <param name="instanceData">The instance data for the LightweightInstance that owns the propertyValue.</param>
    /// <param name="propertyData">The propertyValue data.</param>
    /// <param name="arrayIndex">Index of the array.</param>
    /// <param name="propVal">The prop val.</param>
    public delegate bool ReadOnlyDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

    /// <summary>
    /// Result of a null check on a lightweight property value.
    /// </summary>
    public enum LWIsNullReturnValue
        {
        /// <summary>
        /// property is not null
        /// </summary>
        NotNull,

        /// <summary>
        /// spropertyValue is null, and can be set to non-null
        /// </summary>
        IsNullCanSet,
        
        /// <summary>
        /// propertyValue is nulll, and cannot be set to non-null
        /// </summary>
        IsNullCantSet 
        }

    /// <summary>
    /// Delegate to determine if a propertyvalue is null
    /// </summary>
    /// <param name="instanceData">The instance data for the LightweightInstance that owns the propertyValue.</param>
    /// <param name="propertyData">The propertyValue data.</param>
    /// <param name="arrayIndex">Index of the array.</param>
    /// <param name="propVal">The prop val.</param>
    public delegate LWIsNullReturnValue IsNullDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
    }
