/*
 * COM-facing contract for a rebar group laid out along a path, extending the general rebar
 * contract. Geometry is read through the bar shape, the S and T axes and the layout path. Counts,
 * lengths and weight come in two forms: stored Auto values and Calculate methods. S and T have no
 * setters, so they change only together through SetSAxisTAxis.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// The fixed Guid is the COM interface identity, and clients bound to it would break if it
    /// changed.
    /// </summary>
    [Guid("D440C05D-3A43-498B-AB5B-B5415E0B8B90")]
    public interface IIsmPerpendicularRebar : ZensaTia.IIsmRebar
    {
        ZensaTia.IIsmCurve3D BarShape { get; }
        ZensaTia.IIsmCurve2D PlanarBarShape { get; }

        ZensaTia.IIsmPoint3D SAxis { get; }
        ZensaTia.IIsmPoint3D TAxis { get; }

        ZensaTia.IIsmCurve3D LayoutPath { get; set; }

        WellaNor.INullableDouble Spacing { get; }
        WellaNor.INullableDouble ActualSpacing { get; }
        WellaNor.INullableInt SpaceCount { get; }
        
        WellaNor.INullableDouble StartHookDirection { get; }
        WellaNor.INullableDouble EndHookDirection { get; }

        ZensaTia.IIsmRebarHookAxes StartHookLocalAxes { get; }
        ZensaTia.IIsmRebarHookAxes StartHookGlobalAxes { get; }
        ZensaTia.IIsmRebarHookAxes EndHookLocalAxes { get; }
        ZensaTia.IIsmRebarHookAxes EndHookGlobalAxes { get; }

        WellaNor.INullableInt AutoBarCount { get; }
        WellaNor.INullableDouble AutoDetailedLength { get; }
        WellaNor.INullableDouble AutoLayoutLength { get; }        
        WellaNor.INullableDouble AutoGroupBarWeight { get; }
        
        /// <summary>
        /// This member is kept out of COM because it returns the underlying Api_5_0 object. The new
        /// modifier replaces the base rebar GetInterface with this narrower return type.
        /// </summary>
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar GetInterface();
        
        void SetSAxisTAxis(ZensaTia.IIsmPoint3D sAxis, ZensaTia.IIsmPoint3D tAxis);

        bool HasSkewLayout();
        bool HasPerpendicularLayout();

        WellaNor.INullableInt CalculateBarCount();

        WellaNor.INullableDouble CalculateDetailedLength();

        WellaNor.INullableDouble CalculateLayoutLength();

        WellaNor.INullableDouble CalculateGroupBarWeight();

        void PutInStandardForm();

        bool FlipLayoutPath();
        bool FlipSAxis();

        /// <summary>
        /// Takes one tolerance per local axis, in r, s, t order. CopyShadowShapeDimensions below
        /// splits its tolerance into length and angle instead.
        /// </summary>
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance);
    }
}
