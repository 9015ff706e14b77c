/*
 * Declares an incline piping support with stiffness, forward and backward gaps, gap type, a
 * friction coefficient and a settable direction point.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("7FBD62A6-41B4-44F1-B7E6-3F5534C643C9")]
    public interface IIsmPipingInclineSupport : ValleDor.IIsmPipingSupport
    {
        CalteRio.INullableDouble Stiffness { get; }


        CalteRio.INullableDouble GapForward { get; }


        CalteRio.INullableDouble GapBackward { get; }


        ValleDor.INullableIsmPipingSupportGapType GapType { get; }


        CalteRio.INullableDouble FrictionCoefficient { get; }


        /// <summary>
        /// Direction is the only settable member, and it sets this apart from the line-stop
        /// support, which has the same gaps but no direction or friction.
        /// </summary>
        ValleDor.IIsmPoint3D Direction { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
