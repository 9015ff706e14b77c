/*
 * Declares a rebar group laid out along a path. It has bar positions, a settable layout path and T
 * axis, hook direction lists and hook axes for each end, and calculated quantities. The read-only
 * Auto properties and the Calculate methods cover the same four quantities with matching types:
 * INullableInt for bar count and INullableDouble for the lengths and the weight.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    [Guid("D2D48E75-2E98-4703-A5CA-6D9EBEC2BE59")]
    public interface IIsmParallelRebar : IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IList_IIsmPoint2D_ BarPositions { get; }
        IIsmCurve3D LayoutPath { get; set; }
        IIsmPoint3D TAxis { get; set; }
        WellaNor.INullableInt BarCount { get; }
        /// <summary>
        /// Hook directions can be set as whole lists of doubles, while the SetUniform calls below
        /// take a single double for one end.
        /// </summary>
        WellaNor.IList_double_ StartHookDirections { get; set; }
        WellaNor.IList_double_ EndHookDirections { get; set; }
        IIsmRebarHookAxes StartHookLocalAxes { get; }
        IIsmRebarHookAxes EndHookLocalAxes { get; }
        IIsmRebarHookAxes StartHookGlobalAxes { get; }
        IIsmRebarHookAxes EndHookGlobalAxes { get; }
        WellaNor.INullableInt AutoBarCount { get; }
        WellaNor.INullableDouble AutoDetailedLength { get; }
        WellaNor.INullableDouble AutoLayoutLength { get; }
        WellaNor.INullableDouble AutoGroupBarWeight { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar GetInterface();
        void PutInStandardForm();
        /// <summary>
        /// The two Flip calls return a bool, unlike PutInStandardForm and the hook direction
        /// setters, which return nothing.
        /// </summary>
        bool FlipLayoutPath();
        bool FlipTAxis();
        void SetStartHookDirectionsInward();
        void SetStartHookDirectionsOutward();
        void SetEndHookDirectionsInward();
        void SetEndHookDirectionsOutward();
        void SetUniformStartHookDirection(double direction);
        void SetUniformEndHookDirection(double direction);
        WellaNor.INullableInt CalculateBarCount();
        WellaNor.INullableDouble CalculateDetailedLength();
        WellaNor.INullableDouble CalculateLayoutLength();
        WellaNor.INullableDouble CalculateGroupBarWeight();
        /// <summary>
        /// CopyShadowLayoutPath takes one tolerance each for the r, s and t directions, while
        /// CopyShadowDimensions takes a single tolerance.
        /// </summary>
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        bool CopyShadowDimensions(double tolerance);
    }
}
