/*
 * Static checks for property values, each taking the owning object, the property name and the
 * proposed value, and raising an argument error through IsmExceptionHelper when the value has the
 * wrong type or falls out of range. Every check returns at once on null, so an unset value is
 * treated as valid.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
{
    static class IsmPropertyValidators
    {
        public static void ValidateStandardAngle(IsmObject ismObject, string propertyName, object propertyValue)
        {
            if (propertyValue == null)
            {
                return;
            }
            // The as-cast yields null for a boxed int or float, so integer inputs are rejected as
            // "must be a double".
            double? doublevalue = propertyValue as double?;
            if (!doublevalue.HasValue)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a double");
            }

            // One full turn expressed in API units: if OneRadianInApiUnits returns 1 the limit is
            // about 6.2832, and if it returns about 57.2958 the limit is 360.
            double radOne = 2.0d * Math.PI * IsmUnits.OneRadianInApiUnits();
            // Zero is accepted, and a value equal to the full turn is rejected, giving the
            // half-open range [0, full turn).
            if (doublevalue < 0 && doublevalue.HasValue)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be non-negative.");
            }
            if (doublevalue >= radOne && doublevalue.HasValue)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be less than 2 PI.");
            }
        }

        public static void ValidateNonNegativeDouble(IsmObject ismObject, string propertyName, object propertyValue)
        {
            if (propertyValue == null)
            {
                return;
            }

            double? doublevalue = propertyValue as double?;
            if (!doublevalue.HasValue)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a double");
            }
            // Zero passes; only strictly negative values are rejected.
            if (doublevalue < 0 && doublevalue.HasValue)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be non-negative.");
            } 
        }

        public static void ValidateUnitVector(IsmObject ismObject, string propertyName, object propertyValue)
        {
            if (propertyValue == null)
            {
                return;
            }

            IsmPoint3D point = propertyValue as IsmPoint3D;
            if (point == null)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be an IsmPoint3D");
            }
            // Magnitude must lie within 1% of one, so (0.6, 0.8, 0) with magnitude 1 passes while
            // (1, 1, 0) with magnitude about 1.414 fails.
            double magnitude =  point.Magnitude();
            if (magnitude < 0.99 || magnitude > 1.01)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a unit vector");
            }
        }

        public static void ValidatePositiveLengthCurve3D(IsmObject ismObject, string propertyName, object propertyValue)
        {
            if (propertyValue == null)
            {
                return;
            }
            
            IsmCurve3D curve = propertyValue as IsmCurve3D;
            if (curve == null)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be an IsmCurve3D");
            }
            
            // A zero or negative length fails, so a degenerate curve whose ends coincide with
            // nothing between them is rejected.
            double length = curve.Length;
            if (length <= 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must have non-zero length");
            }
        }

        public static void ValidatePlanarClosedCurve3D(IsmObject ismObject, string propertyName, object propertyValue)
        {
            if (propertyValue == null)
            {
                return;
            }
            
            IsmCurve3D curve = propertyValue as IsmCurve3D;
            if (curve == null)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be an IsmCurve3D");
            }

            // Closure is tested before planarity, so an open, non-planar curve reports the
            // closed-curve error; both tolerances come from IsmTolerances in API units.
            bool isClosed = curve.IsClosed( 0.0, IsmTolerances.ClosedCurveToleranceInApiUnits);
            
            if (!isClosed)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a closed curve.");
            }

            bool isPlanar = curve.IsPlanar(IsmTolerances.PlanarToleranceInApiUnits);
            if (!isPlanar)
            {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a planar.");
            }
        }
    }
}
