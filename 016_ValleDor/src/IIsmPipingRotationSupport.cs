/*
 * Declares a rotation piping support with a read-only nullable stiffness and a settable direction
 * point, the same members the damper support has.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("D130AEBB-78C8-44F9-B7A3-2924EC6FEE9E")]
    public interface IIsmPipingRotationSupport : ValleDor.IIsmPipingSupport
    {
        CalteRio.INullableDouble Stiffness { get; }


        ValleDor.IIsmPoint3D Direction { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
