using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Solid formed by extruding BaseSurface through Thickness, laid out by Placement in
    /// CoordinateSystem.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("AE3DE95D-ABC2-43D6-AE58-04068660C3B7")]
    public interface IIsmSolidExtrusion3D : IIsmSolid3D
    {
        /// <summary>
        /// Gets the coordinate system in which this solid is described.
        /// </summary>
        IIsmCoordinateSystem3D CoordinateSystem { get; }

        /// <summary>
        /// Gets the surface that is extruded.
        /// </summary>
        IIsmSurface2D BaseSurface { get; }

        /// <summary>
        /// Gets the thickness of the extruded surface.
        /// </summary>
        double Thickness { get; }

        /// <summary>
        /// Gets the placement of the extruded surface.
        /// </summary>
        IsmExtrusionPlacement Placement { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D GetInterface();

        /// <summary>
        /// These overrides return the extrusion type, so callers keep its extrusion properties
        /// after a transform.
        /// </summary>
        IIsmSolidExtrusion3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Result is expressed in the given coordinate system.
        /// </summary>
        IIsmSolidExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Result is mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSolidExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}
