using System;

using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// Interface expected to be implemented by lightweight property data that can retrieve geometry.
    /// </summary>
    public interface IECLightweightGeometryProvider
        {
        /// <summary>
        /// Retrieves a geometry implementation.
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <returns>The geometry associated with this property value.</returns>
        IGeometry GetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Attempts to retrieve a geometry implementation.
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="geometryValue">The value if retrieved. <c>null</c> if this method
        /// fails.</param>
        /// <returns><c>true</c> if the geometry was found.</returns>
        bool TryGetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue);


        /// <summary>
        /// Sets the geometry value of the property.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The prop val.</param>
        /// <param name="value">The value.</param>
        void SetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value);


        }
    }
