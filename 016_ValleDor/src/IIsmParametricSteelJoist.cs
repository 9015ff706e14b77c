/*
 * Extends the steel joist contract with access to the underlying API joist and with two getters
 * for parallel-chord parameters that return their values through out arguments.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("2B436687-79B6-4135-A6F4-9F6FDAF9CD9F")]
    public interface IIsmParametricSteelJoist : ValleDor.IIsmSteelJoist
    {
        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmParametricSteelJoist GetInterface();


        /// <summary>
        /// Each getter reports through its bool return, and the depth, bearing and other values
        /// come back only in the out parameters.
        /// </summary>
        bool GetParallelChord(out double depth, out Bentley.Structural.Ism.Api_7_0.IsmSteelJoistBearing bearing);


        bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Bentley.Structural.Ism.Api_7_0.IsmLimitState loadKind, out Bentley.Structural.Ism.Api_7_0.IsmSteelJoistBearing bearing);
        #endregion
    }
}
#pragma warning restore 1591
