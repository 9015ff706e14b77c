/*
 * Declares a COM-exposed 3D solid whose Offset and coordinate-conversion methods each return
 * another IIsmSolid3D, so these calls can be chained.
 */
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// The fixed GUID is the COM interface identity, so changing it breaks COM clients built
    /// against it.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("30D8DD79-B5B8-45D9-849B-F79519BA68C2")]
    public interface IIsmSolid3D : IIsmVolume3D
    {
        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSolid3D GetInterface();

        IIsmSolid3D Offset(IIsmPoint3D distance);

        IIsmSolid3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        IIsmSolid3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}
