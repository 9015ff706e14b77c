/*
 * A constant section whose shape is one of a set of parametric kinds, each with its own dimension
 * getter. ParametricShapeKind reports the kind as an INullable wrapper, and each getter returns
 * its numbers through out parameters. GetInterface returns the wrapped library interface and is
 * hidden from COM.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("28238C29-EAE1-4F7F-9124-13A471E35F91")]
    public interface IIsmFixedParametricSection : IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmFixedParametricSection GetInterface();
        /// <summary>
        /// Every getter must assign all of its out doubles, as C# requires for out parameters. The
        /// count runs from one, in GetSolidCircleDimensions, to six, in
        /// GetDoubleTShapeDimensionsTapered. The bent plate getter is the only one that returns an
        /// angle.
        /// </summary>
        void GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius);
        void GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing);
        /// <summary>
        /// The double T getters carry a span value that the single T getters lack.
        /// </summary>
        void GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness);
        /// <summary>
        /// The tapered forms replace the single webThickness with top and bottom values, adding one
        /// parameter. For example, GetTShapeDimensions has four out parameters and
        /// GetTShapeDimensionsTapered has five.
        /// </summary>
        void GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom);
        void GetHollowCircleDimensions(out double outerDiameter, out double thickness);
        void GetHollowRectangleDimensions(out double height, out double width, out double thickness);
        void GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetLShapeDimensions(out double depth, out double width, out double thickness);
        /// <summary>
        /// The Rounded getters all end with cornerRadius, and the lipped ones also include
        /// lipLength before thickness.
        /// </summary>
        void GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius);
        /// <summary>
        /// Takes a single legLength, unlike GetLShapeDimensions, which reports depth and width
        /// separately.
        /// </summary>
        void GetSchifflerizedLDimensions(out double legLength, out double thickness);
        void GetSolidCircleDimensions(out double diameter);
        void GetSolidRectangleDimensions(out double height, out double width);
        void GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom);
        /// <summary>
        /// Unlike the getters above, this method returns its result directly, wrapped in
        /// INullableIsmParametricShapeKind.
        /// </summary>
        INullableIsmParametricShapeKind ParametricShapeKind();
    }
}
