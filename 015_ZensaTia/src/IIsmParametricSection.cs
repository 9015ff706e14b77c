/*
 * Declares a parametric section shaped through dimension setters, one per shape family, each
 * taking plain doubles. It also has a shadow id copy with separate distance, thickness and angle
 * tolerances. The shape kind is passed to the model's AddParametricSection, so the setters here
 * take only measurements.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("5D02BE2B-2E66-4481-8B13-4BCD1E3E1F90")]
    public interface IIsmParametricSection : IIsmFixedParametricSection, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSection GetInterface();
        /// <summary>
        /// The three tolerances match the ones MakeSectionsShadowModelCompatible takes on the
        /// model, in the same order.
        /// </summary>
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        /// <summary>
        /// The Rounded setters each end with a cornerRadius argument, while the bent plate setter
        /// takes an angle and a radius instead.
        /// </summary>
        void SetBentPlateDimensions(double width, double thickness, double angle, double radius);
        void SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedLippedCDimensions(double depth, double width, double lipLength, double thickness, double cornerRadius);
        void SetRoundedLippedZDimensions(double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius);
        void SetRoundedHollowRectangleDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedZDimensions(double depth, double flangeWidth, double thickness, double cornerRadius);
        /// <summary>
        /// The I, T and C setters share the order depth, flange thickness, flange width, web
        /// thickness; the double T forms insert a span before the web thickness.
        /// </summary>
        void SetIShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        /// <summary>
        /// The tapered variants replace the single web thickness with separate top and bottom
        /// values at the end of the argument list.
        /// </summary>
        void SetTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom);
        void SetDoubleTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double span, double webThickness);
        void SetDoubleTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double span, double webThicknessTop, double webThicknessBottom);
        /// <summary>
        /// The angle setters differ in arity: the L takes depth, width and thickness, the
        /// Schifflerized L takes only leg length and thickness, and the double L adds a spacing.
        /// </summary>
        void SetLShapeDimensions(double depth, double width, double thickness);
        void SetSchifflerizedLDimensions(double legLength, double thickness);
        void SetDoubleLShapeDimensions(double depth, double width, double thickness, double spacing);
        void SetCShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        /// <summary>
        /// The circle and rectangle setters take the fewest values: the solid shapes drop the
        /// thickness their hollow counterparts take, and the rectangle setters call the first value
        /// height rather than depth.
        /// </summary>
        void SetHollowCircleDimensions(double outerDiameter, double thickness);
        void SetSolidCircleDimensions(double diameter);
        void SetHollowRectangleDimensions(double height, double width, double thickness);
        void SetSolidRectangleDimensions(double height, double width);
    }
}
