/*
 * Declares a perpendicular rebar variant that adds read-only Depth and Width, each typed as a
 * nullable double. It also adds a GetInterface that hides the inherited one with its own API
 * return type.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("064E5FA7-7B9D-4649-951D-3D2492300841")]
    public interface IIsmOpenUTieRebar : ValleDor.IIsmPerpendicularRebar
    {
        CalteRio.INullableDouble Depth { get; }


        CalteRio.INullableDouble Width { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmOpenUTieRebar GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
