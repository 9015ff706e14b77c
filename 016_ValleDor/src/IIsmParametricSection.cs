/*
 * Declares a section whose shape is set by one of many Set...Dimensions methods. Each method names
 * a shape family and takes that family's defining lengths, thicknesses, angles or radii as
 * doubles. None of the setters return a value, so callers get no success flag from them.
 * CopyShadowId takes separate distance, thickness and angle tolerances.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("05081926-A9F2-48BE-BBAF-90C5ED47D310")]
    public interface IIsmParametricSection : ValleDor.IIsmFixedParametricSection
    {
        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmParametricSection GetInterface();


        /// <summary>
        /// Distance, thickness and angle each get their own tolerance, passed as separate doubles.
        /// </summary>
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance);


        void SetBentPlateDimensions(double width, double thickness, double angle, double radius);


        void SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius);


        void SetRoundedLippedCDimensions(double depth, double width, double lipLength, double thickness, double cornerRadius);


        void SetRoundedLippedZDimensions(double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius);


        void SetRoundedHollowRectangleDimensions(double depth, double width, double thickness, double cornerRadius);


        void SetRoundedZDimensions(double depth, double flangeWidth, double thickness, double cornerRadius);


        void SetIShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);


        void SetTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);


        /// <summary>
        /// The tapered variants replace the single web thickness with top and bottom values, so a
        /// tapered web needs both.
        /// </summary>
        void SetTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom);


        void SetDoubleTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double span, double webThickness);


        void SetDoubleTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double span, double webThicknessTop, double webThicknessBottom);


        void SetLShapeDimensions(double depth, double width, double thickness);


        /// <summary>
        /// Takes only a leg length and a thickness, unlike SetLShapeDimensions, which takes a
        /// separate depth and width.
        /// </summary>
        void SetSchifflerizedLDimensions(double legLength, double thickness);


        void SetDoubleLShapeDimensions(double depth, double width, double thickness, double spacing);


        void SetCShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);


        void SetHollowCircleDimensions(double outerDiameter, double thickness);


        void SetSolidCircleDimensions(double diameter);


        void SetHollowRectangleDimensions(double height, double width, double thickness);


        /// <summary>
        /// Solid shapes take no thickness parameter, while their hollow counterparts above do.
        /// </summary>
        void SetSolidRectangleDimensions(double height, double width);
        #endregion
    }
}
#pragma warning restore 1591
