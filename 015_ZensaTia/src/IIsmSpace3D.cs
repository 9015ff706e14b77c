using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a 3D space that supports boolean operations. Each operation returns a new space,
    /// whose SpaceType reflects how it was built.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("39D45E3B-C26C-4D37-B453-94ADC36B1960")]
    public interface IIsmSpace3D : IIsmGeometric3D
    {
        /// <summary>
        /// Gets the type of this space.
        /// </summary>
        IsmSpace3DType SpaceType { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D GetInterface();

        /// <summary>
        /// Returns the part common to this space and the other space.
        /// </summary>
        IIsmSpace3D Intersection(IIsmSpace3D other);

        /// <summary>
        /// Returns this space minus the other space, so the order of the operands matters.
        /// </summary>
        IIsmSpace3D Difference(IIsmSpace3D other);

        /// <summary>
        /// Returns the combined extent of both spaces.
        /// </summary>
        IIsmSpace3D Union(IIsmSpace3D other);

        /// <summary>
        /// Returns a new space moved by the given vector.
        /// </summary>
        IIsmSpace3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Returns this space expressed in the given coordinate system.
        /// </summary>
        IIsmSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Returns this space mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}
