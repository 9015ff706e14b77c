/*
 * Declares a parametric steel joist with a read-only nullable Depth and Bearing, plus a
 * CopyShadowId method driven by a depth tolerance.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("26551109-9C0D-47F0-A228-80FD55F61C99")]
    public interface IIsmParallelChordSteelJoist : ValleDor.IIsmParametricSteelJoist
    {
        CalteRio.INullableDouble Depth { get; }


        ValleDor.INullableIsmSteelJoistBearing Bearing { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmParallelChordSteelJoist GetInterface();


        /// <summary>
        /// The tolerance is a plain double with no unit stated in the signature, and the bool
        /// carries the outcome.
        /// </summary>
        bool CopyShadowId(double depthTolerance);
        #endregion
    }
}
#pragma warning restore 1591
