/*
 * Extension overloads evaluate a calculated property's expression and convert its text to int,
 * long, double, bool, DateTime or a 2D or 3D point. Each overload passes a converter to
 * TryCalculate, which does the evaluating and error handling in one place.
 */
using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Typed results of a calculated property's expression for the ECD values: the expression is
    /// evaluated over the value's instance and its text converted to the value's type.
    /// </summary>
    internal static class CalculatedValueConversions
        {
        /// <summary>
        /// Returns true only when the evaluator reports success and the conversion succeeds. If the
        /// evaluator reports failure but still gives text, result holds the converted value and
        /// false is returned.
        /// </summary>
        private static bool TryCalculate<T> (CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, Func<string, T> convert, out T? result) where T : struct
            {
            result = null;
            string text;
            bool calculated = evaluator.TryCalculateExpressionStringValue (value.Instance, out text);
            // Null or empty text gives false with result null, whatever the evaluator reported.
            if (string.IsNullOrEmpty (text))
                return false;
            // Only format, overflow and ECObjectsException errors become false with result null;
            // any other exception propagates.
            try
                {
                result = convert (text);
                return calculated;
                }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ECObjectsException)
                {
                return false;
                }
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out int? result)
            {
            return TryCalculate (evaluator, value, ECObjects.StringToInt, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out long? result)
            {
            return TryCalculate (evaluator, value, ECObjects.StringToInt64, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out double? result)
            {
            return TryCalculate (evaluator, value, ECObjects.StringToDouble, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, ref bool? result)
            {
            return TryCalculate (evaluator, value, ECObjects.StringToBoolean, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, ref DateTime? result)
            {
            return TryCalculate (evaluator, value, text => { DateTime dateTime; ECObjects.StringToDateTime (out dateTime, text); return dateTime; }, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out Bentley.GeometryNET.DPoint2d? result)
            {
            // The parsed Bentley.Geometry point is copied by X and Y into the Bentley.GeometryNET
            // type that the result uses.
            return TryCalculate (evaluator, value, text => { Bentley.Geometry.DPoint2d point; ECObjects.StringToDPoint2d (out point, text); return new Bentley.GeometryNET.DPoint2d (point.X, point.Y); }, out result);
            }

        internal static bool TryCalculateExpressionValue (this CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out Bentley.GeometryNET.DPoint3d? result)
            {
            // Same as the 2D case, with Z also copied and StringToPoint doing the parsing.
            return TryCalculate (evaluator, value, text => { Bentley.Geometry.DPoint3d point; ECObjects.StringToPoint (out point, text); return new Bentley.GeometryNET.DPoint3d (point.X, point.Y, point.Z); }, out result);
            }
        }
    }
