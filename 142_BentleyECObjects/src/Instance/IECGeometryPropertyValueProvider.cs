using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A property value that provides geometry.
    /// </summary>
    public interface IECGeometryPropertyValueProvider
        {
        /// <summary>
        /// Gets or sets the geometry value.
        /// </summary>
        IGeometry GeometryValue { get; set; }

        /// <summary>
        /// Attempts to retrieve the geometry value.
        /// </summary>
        /// <param name="geometryValue">The geometry if retrieved, otherwise null.</param>
        /// <returns><c>true</c> if the geometry was found.</returns>
        bool TryGetGeometryValue (out IGeometry geometryValue);
        }
    }
