/*
 * Declares a rebar whose bars follow a shape placed along a layout path. It carries spacing, space
 * count, single nullable hook directions, hook axes in local and global frames, and Auto* values
 * paired with Calculate* methods. Through this interface, the S and T axes can be set only
 * together, via SetSAxisTAxis. Skew and perpendicular layout tests, flips and standard form all
 * act on the same object.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("CE8B285C-51EC-4755-B858-3C99E3DBB08C")]
    public interface IIsmPerpendicularRebar : ValleDor.IIsmRebar
    {
        /// <summary>
        /// The bar shape is exposed both as a 3D curve and, in PlanarBarShape, as a 2D curve.
        /// </summary>
        ValleDor.IIsmCurve3D BarShape { get; }


        ValleDor.IIsmCurve2D PlanarBarShape { get; }


        ValleDor.IIsmPoint3D SAxis { get; }


        ValleDor.IIsmPoint3D TAxis { get; }


        ValleDor.IIsmCurve3D LayoutPath { get; set; }


        CalteRio.INullableDouble Spacing { get; }


        CalteRio.INullableDouble ActualSpacing { get; }


        CalteRio.INullableInt SpaceCount { get; }


        CalteRio.INullableDouble StartHookDirection { get; }


        CalteRio.INullableDouble EndHookDirection { get; }


        ValleDor.IIsmRebarHookAxes StartHookLocalAxes { get; }


        ValleDor.IIsmRebarHookAxes StartHookGlobalAxes { get; }


        ValleDor.IIsmRebarHookAxes EndHookLocalAxes { get; }


        ValleDor.IIsmRebarHookAxes EndHookGlobalAxes { get; }


        CalteRio.INullableInt AutoBarCount { get; }


        CalteRio.INullableDouble AutoDetailedLength { get; }


        CalteRio.INullableDouble AutoLayoutLength { get; }


        CalteRio.INullableDouble AutoGroupBarWeight { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPerpendicularRebar GetInterface();


        /// <summary>
        /// This is the only way to set the axes here, because SAxis and TAxis have getters only,
        /// and both points must be passed in one call.
        /// </summary>
        void SetSAxisTAxis(ValleDor.IIsmPoint3D sAxis, ValleDor.IIsmPoint3D tAxis);


        bool HasSkewLayout();


        bool HasPerpendicularLayout();


        CalteRio.INullableInt CalculateBarCount();


        CalteRio.INullableDouble CalculateDetailedLength();


        CalteRio.INullableDouble CalculateLayoutLength();


        CalteRio.INullableDouble CalculateGroupBarWeight();


        void PutInStandardForm();


        bool FlipLayoutPath();


        bool FlipSAxis();


        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);


        /// <summary>
        /// Takes separate length and angle tolerances, unlike CopyShadowLayoutPath, which takes one
        /// tolerance per axis.
        /// </summary>
        bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance);
        #endregion
    }
}
#pragma warning restore 1591
