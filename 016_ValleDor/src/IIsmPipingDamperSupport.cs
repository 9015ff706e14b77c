/*
 * Declares a damper piping support with a read-only nullable stiffness and a 3D direction point
 * that can be replaced through its setter.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("FD981CF7-31EB-4D99-BAFF-72DBB84875F0")]
    public interface IIsmPipingDamperSupport : ValleDor.IIsmPipingSupport
    {
        CalteRio.INullableDouble Stiffness { get; }


        ValleDor.IIsmPoint3D Direction { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
