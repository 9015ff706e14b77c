/*
 * Describes a piping guide support through read-only nullable values: stiffness, four directional
 * gaps, a friction coefficient and a gap type, plus access to the underlying API support.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("7CBCFA29-27B4-446A-AAFB-CFECA609E744")]
    public interface IIsmPipingGuideSupport : ValleDor.IIsmPipingSupport
    {
        CalteRio.INullableDouble Stiffness { get; }


        /// <summary>
        /// The four gaps are separate nullable doubles, so each direction can be unset
        /// independently of the others.
        /// </summary>
        CalteRio.INullableDouble GapUp { get; }


        CalteRio.INullableDouble GapDown { get; }


        CalteRio.INullableDouble GapLeft { get; }


        CalteRio.INullableDouble GapRight { get; }


        CalteRio.INullableDouble FrictionCoefficient { get; }


        ValleDor.INullableIsmPipingSupportGapType GapType { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
