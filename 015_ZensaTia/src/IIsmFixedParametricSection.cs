/*
 * Describes, for COM clients, a constant section with a parametric shape, reporting its shape kind
 * and the dimensions of each shape family. Each Get...Dimensions method returns one family's
 * dimensions through out parameters. A caller therefore picks the method that fits the kind from
 * ParametricShapeKind.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("9DDB30C6-016B-4A20-80C0-D40E3B965C9F")] public interface IIsmFixedParametricSection: IIsmConstantSection {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection GetInterface();
        /// <summary>
        /// This is a method rather than a property, and its result is nullable, so callers must
        /// handle a section that reports no kind.
        /// </summary>
        INullableIsmParametricShapeKind ParametricShapeKind();
        /// <summary>
        /// Every dimension getter returns several values at once through out parameters instead of
        /// a result object.
        /// </summary>
        void GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius);
        void GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius);
        /// <summary>
        /// The Z getters report flangeWidth where the C getters report width, and the lipped forms
        /// insert lipLength before thickness.
        /// </summary>
        void GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius);
        void GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        /// <summary>
        /// The tapered forms replace the single web thickness with a top and a bottom thickness;
        /// the other out values keep the same order as the plain form.
        /// </summary>
        void GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom);
        void GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness);
        void GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom);
        void GetLShapeDimensions(out double depth, out double width, out double thickness);
        /// <summary>
        /// Reports one legLength in place of the depth and width of GetLShapeDimensions.
        /// </summary>
        void GetSchifflerizedLDimensions(out double legLength, out double thickness);
        void GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing);
        void GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetHollowCircleDimensions(out double outerDiameter, out double thickness);
        void GetSolidCircleDimensions(out double diameter);
        /// <summary>
        /// The rectangle getters start with height, where the I, T, C and L getters start with
        /// depth.
        /// </summary>
        void GetHollowRectangleDimensions(out double height, out double width, out double thickness);
        void GetSolidRectangleDimensions(out double height, out double width);
    }
}
