/*
 * Declares a line-stop piping support with stiffness, forward and backward gaps and a gap type,
 * all read-only nullable values, and no direction or friction members.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("4CF70926-EAEC-4856-BA01-BD12C6949F70")]
    public interface IIsmPipingLineStopSupport : ValleDor.IIsmPipingSupport
    {
        CalteRio.INullableDouble Stiffness { get; }


        CalteRio.INullableDouble GapForward { get; }


        CalteRio.INullableDouble GapBackward { get; }


        ValleDor.INullableIsmPipingSupportGapType GapType { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
