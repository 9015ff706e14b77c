using System;
using System.Linq;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Represents a B-Spline Curve element
    /// </summary>
    public partial class BSplineCurveElement : ComplexHeaderElement
        {
        #region Public Methods

        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetBSplineCurveElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped without copying or checking its type.
            return new BSplineCurveElement(eh);
            }

        /// <summary>
        /// Check to see whether a B-Spline is valid for an element.
        /// </summary>
        /// <param name="curve">The B-Spline curve</param>
        /// <returns>Valid status</returns>
        public static unsafe BSplineStatus IsValidCurve(Bentley.GeometryNET.MSBsplineCurve curve)
            {
            // The native call gets an unwrapped pointer taken from the managed curve.
            BSplineStatus status =(BSplineStatus)EntryPointAccessors.BSplineElementHandler_IsValidCurve(Convert.UnWrapMSBsplineCurve(curve, false));
            // Keeps the managed curve reachable until the native call returns, so it cannot be
            // collected while its unwrapped pointer is in use.
            GC.KeepAlive(curve);
            return status;
            }

        /// <summary>
        /// Check to see whether a B-Spline is valid for an interpolation element.
        /// </summary>
        /// <param name="curve">The B-Spline curve</param>
        /// <returns>Valid status</returns>
        public static unsafe BSplineStatus IsValidInterpolationCurve(Bentley.GeometryNET.MSInterpolationCurve curve)
            {
            BSplineStatus status = (BSplineStatus)EntryPointAccessors.BSplineElementHandler_IsValidInterpolationCurve(Convert.UnWrapMSInterpolationCurve(curve, false));
            // Same lifetime rule as IsValidCurve: the curve stays alive until native validation
            // finishes.
            GC.KeepAlive(curve);
            return status;
            }

        /// <summary>
        /// Create a CurvePathEdit from the element
        /// </summary>
        public CurvePathEdit AsCurvePathEdit ()
            {
            // Returns whatever GetAsCurvePathEdit gives, which may be null.
            return CurvePathEdit.GetAsCurvePathEdit (this);
            }

        /// <summary>
        /// Create a AreaFillPropertiesEdit from the element
        /// </summary>
        public AreaFillPropertiesEdit AsAreaFillPropertiesEdit ()
            {
            return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit (this);
            }

        #endregion
        } // BSplineCurveElement
    }
