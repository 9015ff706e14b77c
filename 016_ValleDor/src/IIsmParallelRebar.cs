/*
 * Declares a rebar laid out as parallel bars. It holds 2D bar positions, a settable layout path
 * and T axis, lists of start and end hook directions, and hook axes in local and global frames.
 * Auto* values sit beside Calculate* methods that return the same nullable types. Flip,
 * standard-form and hook-direction methods act on the same object, and the CopyShadow methods take
 * per-axis or single tolerances.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("8B9446FB-C8F7-4458-B245-12D61CA812EF")]
    public interface IIsmParallelRebar : ValleDor.IIsmRebar
    {
        /// <summary>
        /// Read-only list reference. The positions are two-dimensional, unlike the 3D layout path
        /// and T axis.
        /// </summary>
        ValleDor.IList_IIsmPoint2D_ BarPositions { get; }


        ValleDor.IIsmCurve3D LayoutPath { get; set; }


        ValleDor.IIsmPoint3D TAxis { get; set; }


        CalteRio.INullableInt BarCount { get; }


        /// <summary>
        /// Unlike the single nullable hook direction on perpendicular rebar, these are lists of
        /// doubles whose references can be replaced through the setters.
        /// </summary>
        CalteRio.IList_double_ StartHookDirections { get; set; }


        CalteRio.IList_double_ EndHookDirections { get; set; }


        ValleDor.IIsmRebarHookAxes StartHookLocalAxes { get; }


        ValleDor.IIsmRebarHookAxes EndHookLocalAxes { get; }


        ValleDor.IIsmRebarHookAxes StartHookGlobalAxes { get; }


        ValleDor.IIsmRebarHookAxes EndHookGlobalAxes { get; }


        CalteRio.INullableInt AutoBarCount { get; }


        CalteRio.INullableDouble AutoDetailedLength { get; }


        CalteRio.INullableDouble AutoLayoutLength { get; }


        CalteRio.INullableDouble AutoGroupBarWeight { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmParallelRebar GetInterface();


        void PutInStandardForm();


        bool FlipLayoutPath();


        bool FlipTAxis();


        void SetStartHookDirectionsInward();


        void SetStartHookDirectionsOutward();


        void SetEndHookDirectionsInward();


        void SetEndHookDirectionsOutward();


        void SetUniformStartHookDirection(double direction);


        void SetUniformEndHookDirection(double direction);


        /// <summary>
        /// Each Calculate method has a matching Auto property of the same nullable type, so the two
        /// results can be compared directly.
        /// </summary>
        CalteRio.INullableInt CalculateBarCount();


        CalteRio.INullableDouble CalculateDetailedLength();


        CalteRio.INullableDouble CalculateLayoutLength();


        CalteRio.INullableDouble CalculateGroupBarWeight();


        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);


        bool CopyShadowDimensions(double tolerance);
        #endregion
    }
}
#pragma warning restore 1591
