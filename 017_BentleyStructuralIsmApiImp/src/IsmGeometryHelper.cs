using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;
using Bentley.Geometry;
using Bentley.Collections;


namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// This class contains constants and functions to manage the interface between IsmGeometry
    /// and CommonGeometry.
    /// </summary>
    internal static class IsmGeometryHelper
    {
        #region Ism XML Tags

        /// <summary>
        /// Ism Equivalent XML tag for IsmCoordinateSystem3D
        /// </summary>
        public const string IsmCoordinateSystem3DTag = "IsmCoordinateSystem3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmHalfPlaneSpace3D
        /// </summary>
        public const string IsmHalfPlaneSpace3DTag = "IsmHalfPlaneSpace3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmSolidExtrusion3D
        /// </summary>
        public const string IsmSolidExtrusion3DTag = "IsmSolidExtrusion3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmSpaceDifference3D
        /// </summary>
        public const string IsmSpaceDifference3DTag = "IsmSpaceDifference3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmSpaceIntersection3D
        /// </summary>
        public const string IsmSpaceIntersection3DTag = "IsmSpaceIntersection3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmSpaceUnion3D
        /// </summary>
        public const string IsmSpaceUnion3DTag = "IsmSpaceUnion3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmVolumeDifference3D
        /// </summary>
        public const string IsmVolumeDifference3DTag = "IsmVolumeDifference3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmVolumeExtrusion3D
        /// </summary>
        public const string IsmVolumeExtrusion3DTag = "IsmVolumeExtrusion3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmVolumeIntersection3D
        /// </summary>
        public const string IsmVolumeIntersection3DTag = "IsmVolumeIntersection3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmVolumeUnion3D
        /// </summary>
        public const string IsmVolumeUnion3DTag = "IsmVolumeUnion3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPoint2D
        /// </summary>
        public const string IsmPoint2DTag = "IsmPoint2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPoint3D
        /// </summary>
        public const string IsmPoint3DTag = "IsmPoint3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmLineSegment2D
        /// </summary>
        public const string IsmLineSegment2DTag = "IsmLineSegment2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmLineSegment3D
        /// </summary>
        public const string IsmLineSegment3DTag = "IsmLineSegment3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCurveChain2D
        /// </summary>
        public const string IsmCurveChain2DTag = "IsmCurveChain2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCurveChain3D
        /// </summary>
        public const string IsmCurveChain3DTag = "IsmCurveChain3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCompatibilityCurveChain
        /// </summary>
        public const string IsmCompatibilityCurveChainTag = "IsmCompatibilityCurveChain";

        /// <summary>
        /// Ism Equivalent XML tag for IsmMultiSurface2D
        /// </summary>
        public const string IsmMultiSurface2DTag = "IsmMultiSurface2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCircularArc2D
        /// </summary>
        public const string IsmCircularArc2DTag = "IsmCircularArc2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCircularArc3D
        /// </summary>
        public const string IsmCircularArc3DTag = "IsmCircularArc3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmEllipticalArc2D
        /// </summary>
        public const string IsmEllipticalArc2DTag = "IsmEllipticalArc2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmEllipticalArc3D
        /// </summary>
        public const string IsmEllipticalArc3DTag = "IsmEllipticalArc3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmBsplineCurve3D 
        /// </summary>
        public const string IsmBsplineCurve3DTag = "IsmBsplineCurve3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPolyline2D 
        /// </summary>
        public const string IsmPolyline2DTag = "IsmPolyline2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPolyline3D 
        /// </summary>
        public const string IsmPolyline3DTag = "IsmPolyline3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPerimeterSurface2D.
        /// </summary>
        public const string IsmPerimeterSurface2DTag = "IsmPerimeterSurface2D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmGeometricListTag
        /// </summary>
        public const string IsmGeometricListTag = "IsmGeometricListTag";

        /// <summary>
        /// Ism Equivalent XML tag for IsmPlane3D
        /// </summary>
        public const string IsmPlane3DTag = "IsmPlane3D";

        /// <summary>
        /// Ism Equivalent XML tag for IsmCylinder3D
        /// </summary>
        public const string IsmCylinder3DTag = "IsmCylinder3D"; 

        /// <summary>
        /// Ism Equivalent XML tag for IEllipticalCylinder3D
        /// </summary>
        public const string IsmEllipticalCylinder3DTag = "IsmEllipticalCylinder3D"; 

        /// <summary>
        /// Ism Equivalent XML tag for IsmTrimmedSurface3D
        /// </summary>
        public const string IsmTrimmedSurface3DTag = "IsmTrimmedSurface3D";


        #endregion

        #region ToIsmGeometric

        /// <summary>
        /// Adds the IsmGeometryTag to an IGeometry.
        /// This must be done if an Ism Geometric must be created from an Common IGeometric.
        /// </summary>
        /// <param name="ecGeometry">the IGeometry</param>
        /// <param name="ismGeometryType">The Ism type.</param>
        public static void AddIsmGeometryTag(IGeometry ecGeometry, String ismGeometryType)
        {
            // The geometry must implement IExtendable, or this cast throws InvalidCastException.
            IAddAndSetNamedValues<object> extendedDataValueSetter = ((IExtendable)ecGeometry).ExtendedDataValueSetter;

            // This uses Add, not set, so tagging the same geometry twice may conflict.
            extendedDataValueSetter.Add("IsmGeometryType", ismGeometryType);
        }

        /// <summary>
        /// CheckGeometry does nothing, so this gives the same result as the single-argument
        /// overload.
        /// </summary>
        public static IsmGeometric ToIsmGeometry(
                                    IGeometry ecGeometry, PropertyGeometryType type)
        {
            CheckGeometry(ecGeometry, type);

            return ToIsmGeometry(ecGeometry);
        }

        /// <summary>
        /// This function turns an IGeometry into an IsmGeometric.  The IGeometry has extended
        /// data with the Ism geometry type. The Ism geometry type is used to error check
        /// and convert the object
        /// </summary>
        /// <param name="ecGeometry">An IGeometry with Ism extended data</param>
        /// <returns>An IsmGeometric</returns>
        public static IsmGeometric ToIsmGeometry(this IGeometry ecGeometry)
        {
            // A null geometry gives null back instead of an error.
            if (null == ecGeometry)
            {
                return null;
            }

            // The geometry must implement IExtendable and carry an "IsmGeometryType" entry, as
            // written by AddIsmGeometryTag.
            IReadAndRemoveNamedValues<object> extendedData = ((IExtendable)ecGeometry).ExtendedData;

            string ismType = (string)extendedData["IsmGeometryType"];
            // Each tag fixes which Common Geometry interface the object is cast to; an object
            // whose shape doesn't match its tag throws InvalidCastException.
            switch (ismType)
            {
                // Solids
                case IsmCoordinateSystem3DTag:
                    return IsmCoordinateSystem3D.New((IGroup)ecGeometry);

                case IsmHalfPlaneSpace3DTag:
                    return IsmHalfPlaneSpace3D.New((IVector)ecGeometry);

                case IsmSolidExtrusion3DTag:
                    return IsmSolidExtrusion3D.New((IGroup)ecGeometry);

                case IsmSpaceDifference3DTag:
                    return IsmSpaceDifference3D.New((IOperation)ecGeometry);

                case IsmSpaceIntersection3DTag:
                    return IsmSpaceIntersection3D.New((IOperation)ecGeometry);

                case IsmSpaceUnion3DTag:
                    return IsmSpaceUnion3D.New((IOperation)ecGeometry);

                case IsmVolumeDifference3DTag:
                    return IsmVolumeDifference3D.New((IOperation)ecGeometry);

                case IsmVolumeExtrusion3DTag:
                    return IsmVolumeExtrusion3D.New((IGroup)ecGeometry);

                case IsmVolumeIntersection3DTag:
                    return IsmVolumeIntersection3D.New((IOperation)ecGeometry);

                case IsmVolumeUnion3DTag:
                    return IsmVolumeUnion3D.New((IOperation)ecGeometry);

                case IsmPoint2DTag:
                    return IsmPoint2D.New((ICoordinate)ecGeometry);

                case IsmPoint3DTag:
                    return IsmPoint3D.New((ICoordinate)ecGeometry);

                case IsmLineSegment2DTag:
                    return new IsmLineSegment2D((ILineSegment)ecGeometry);

                case IsmLineSegment3DTag:
                    return new IsmLineSegment3D((ILineSegment)ecGeometry);

                case IsmCurveChain2DTag:
                    return new IsmCurveChain2D((ICurveChain)ecGeometry);

                case IsmMultiSurface2DTag:
                    return new IsmMultiSurface2D((ISurfaceGroup)ecGeometry);

                case IsmPerimeterSurface2DTag:
                    return new IsmPerimeterSurface2D((ISurfacePatch)ecGeometry);

                case IsmCircularArc2DTag:
                    return IsmCircularArc2D.New((ICircularArc)ecGeometry);

                case IsmCircularArc3DTag:
                    return IsmCircularArc3D.New((ICircularArc)ecGeometry);

                case IsmEllipticalArc2DTag:
                    return IsmEllipticalArc2D.New((IEllipticArc)ecGeometry);

                case IsmEllipticalArc3DTag:
                    return IsmEllipticalArc3D.New((IEllipticArc)ecGeometry);

                case IsmCurveChain3DTag:
                    return new IsmCurveChain3D((ICurveChain)ecGeometry);

                case IsmPolyline2DTag:
                    return new IsmPolyline2D((ILineString)ecGeometry);

                case IsmPolyline3DTag:
                    return new IsmPolyline3D((ILineString)ecGeometry);

                // The constant's value is "IsmGeometricListTag", which differs from the element
                // name that IsmGeometricList writes to XML.
                case IsmGeometricListTag:
                    return new IsmGeometricList((IGroup)ecGeometry);

                case IsmBsplineCurve3DTag:
                    return IsmBsplineCurve3D.New((IBsplineCurve)ecGeometry);

                case IsmCompatibilityCurveChainTag:
                    // Compatibility chains are wrappers, so the single curve inside them is
                    // returned, not a chain.
                    return UnwrapCompatibilityCurveChain((ICurveChain) ecGeometry);

                case IsmPlane3DTag:
                    return IsmPlane3D.New((IGroup)ecGeometry);

                case IsmCylinder3DTag:
                    return IsmCylinder3D.New((IGroup)ecGeometry);

                case IsmEllipticalCylinder3DTag:
                    return IsmEllipticalCylinder3D.New((IGroup)ecGeometry);

                case IsmTrimmedSurface3DTag:
                    return IsmTrimmedSurface3D.New((IGroup)ecGeometry);

                // An unknown tag, including a missing one, becomes an internal error; the return
                // after it is only there to satisfy the compiler.
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown ISM geometry type \"" + ismType +
                        "\".");
                    return null;
            }
        }
        #endregion

        #region Convert Untagged EC Curves

        /// <summary>
        /// This function converts an untagged ICurve into an IsmCurve.  This is used when
        /// a CommonGeometry from another application is included as an IsmGeometry.  In this
        /// situation, we will never have a compatibility curve and therefore we only need
        /// to handle the conversion of some ICurve subclasses.
        /// </summary>
        /// <param name="ecCurve">The ICurve to convert</param>
        /// <returns>Corresponding IsmCurve</returns>
        public static IsmCurve2D ConvertUntaggedEcCurve2D(ICurve ecCurve)
        {
            // Order matters if one object implements more than one of these interfaces: the first
            // match wins.
            if (ecCurve is ILineSegment)
            {
                return new IsmLineSegment2D((ILineSegment)ecCurve);
            }
            else if (ecCurve is ILineString)
            {
                return new IsmPolyline2D((ILineString)ecCurve);
            }
            else if (ecCurve is ICircularArc)
            {
                return IsmCircularArc2D.New((ICircularArc)ecCurve);
            }
            else if (ecCurve is IEllipticArc)
            {
                return IsmEllipticalArc2D.New((IEllipticArc)ecCurve);
            }
            else if (ecCurve is ICurveChain)
            {
                ICurveChain ecCurveChain = (ICurveChain)ecCurve;

                int count = ecCurveChain.GetCurveCount();
                IsmCurve2D[] curves = new IsmCurve2D[count];

                int i = 0;
                // Members are converted recursively, so nested chains are allowed, but the array
                // is sized from GetCurveCount and must match what Curves yields.
                foreach (IPrimitiveCurve ecSubCurve in ecCurveChain.Curves())
                {
                    curves[i] = ConvertUntaggedEcCurve2D(ecSubCurve);
                    i++;
                }

                return new IsmCurveChain2D(curves);
            }
            else
            {
                // Untagged curves of any other type, such as B-splines, are not supported here.
                IsmExceptionHelper.ThrowInternalError("Unknown ICurve Type \"" + ecCurve.GetType().ToString() + "\".");
                return null;
            }
        }

        /// <summary>
        /// This function converts an untagged ICurve into an IsmCurve.  This is used when
        /// a CommonGeometry from another application is included as an IsmGeometry.  In this
        /// situation, we will never have a compatibility curve and therefore we only need
        /// to handle the conversion of some ICurve subclasses.
        /// </summary>
        /// <param name="ecCurve">The ICurve to convert</param>
        /// <returns>Corresponding IsmCurve</returns>
        public static IsmCurve3D ConvertUntaggedEcCurve3D(ICurve ecCurve)
        {

            // This is the 3D twin of ConvertUntaggedEcCurve2D, with the same order and the same
            // failure rules.
            if (ecCurve is ILineSegment)
            {
                return new IsmLineSegment3D((ILineSegment)ecCurve);
            }
            else if (ecCurve is ILineString)
            {
                return new IsmPolyline3D((ILineString)ecCurve);
            }
            else if (ecCurve is ICircularArc)
            {
                return IsmCircularArc3D.New((ICircularArc)ecCurve);
            }
            else if (ecCurve is IEllipticArc)
            {
                return IsmEllipticalArc3D.New((IEllipticArc)ecCurve);
            }
            else if (ecCurve is ICurveChain)
            {
                ICurveChain ecCurveChain = (ICurveChain)ecCurve;

                int count = ecCurveChain.GetCurveCount();
                IsmCurve3D[] curves = new IsmCurve3D[count];

                int i = 0;
                foreach (IPrimitiveCurve ecSubCurve in ecCurveChain.Curves())
                {
                    curves[i] = ConvertUntaggedEcCurve3D(ecSubCurve);
                    i++;
                }

                return new IsmCurveChain3D(curves);
            }
            else
            {
                IsmExceptionHelper.ThrowInternalError("Unknown ICurve Type \"" + ecCurve.GetType().ToString() + "\".");
                return null;
            }
        }


        #endregion

        /// <summary>
        /// This function converts a CommonGeometricCurveChain into an equivalent
        /// IsmCurveChain, (IsmCircularArc, or IsmLineSegment).
        /// </summary>
        /// <param name="ecCurveChain">An ICurveChain</param>
        /// <returns>An IsmCurveChain, IsmCircularArc, or IsmLinesegment</returns>
        public static IsmGeometric UnwrapCompatibilityCurveChain(ICurveChain ecCurveChain)
        {
            // A compatibility chain wraps exactly one curve; a count of 0 or 2 or more is an
            // internal error.
            if (1 == ecCurveChain.GetCurveCount())
            {
                foreach (IPrimitiveCurve ecCurveMember in ecCurveChain.Curves())
                {
                    // Only the first (single) member is used, and it must carry its own Ism tag.
                    return ToIsmGeometry(ecCurveMember);
                }

                // This is reached only if Curves yields nothing even though the count is 1.
                return null;
            }

            IsmExceptionHelper.ThrowInternalError("Compatibility ICurveChain does not contain 1 curve.");

            //Not Reached
            return null;
        }

        /// <summary>
        /// This function parses a Common Geometry Group into an array of IGeometry.
        /// </summary>
        /// <param name="group">The IGroup to parse</param>
        /// <returns>An array of geometric objects</returns>
        public static IGeometry[] ParseGroup(IGroup group)
        {
            // The array is sized from the count, so Members must yield exactly that many items.
            IGeometry[] geometryArray = new IGeometry[group.GetMemberCount()];

            int i = 0;
            foreach (IGeometry ecGeometry in group.Members())
            {
                geometryArray[i] = ecGeometry;
                i++;
            }

            return geometryArray;
        }

        /// <summary>
        /// This function parses an ecOperation and returns an array of its operand geometries.
        /// </summary>
        /// <param name="operation">ecOperation</param>
        /// <returns>Array of all operand geometries</returns>
        public static IGeometry[] ParseOperation(IOperation operation)
        {
            IGeometry[] geometryArray = new IGeometry[operation.GetMemberCount()];

            Int32 i = 0;
            foreach (IGeometry ecGeometry in operation.Members())
            {
                geometryArray[i] = ecGeometry;
                i++;
            }

            return geometryArray;
        }
        #region Tag Checkers

        /// <summary>
        /// This method converts an IGeometry into a compatibility CurveChain.
        /// </summary>
        /// <param name="ecGeometry">IGeometry</param>
        /// <returns>Common Geometry CurveChain with Ism Geometry Tag</returns>
        private static CurveChain ToEcCurveChain(IGeometry ecGeometry)
        {
            // A curve that is already a chain is returned as it is, with no compatibility tag
            // added.
            CurveChain ecCurveChain = ecGeometry as CurveChain;

            if (null != ecCurveChain)
            {
                return ecCurveChain;
            }

            // Anything else is wrapped in a new chain tagged as a compatibility chain, so
            // ToIsmGeometry later unwraps it back to the single curve.
            ecCurveChain = new CurveChain();

            AddIsmGeometryTag(ecCurveChain, IsmCompatibilityCurveChainTag);

            AddEcCurveToEcCurveChain(ecGeometry, ecCurveChain);

            return ecCurveChain;
        }

        /// <summary>
        /// This method converts an Ism 2D Curve to a Compatibility Curve Chain.  This allows
        /// compatibility with Graphite who does not support these Ism Curves
        /// </summary>
        /// <param name="curve">IsmCurve2D</param>
        /// <returns>Common Geometry CurveChain with Ism Geometry Tag</returns>
        public static CurveChain ToEcCurveChain(IsmCurve2D curve)
        {
            return ToEcCurveChain(curve.CommonGeometry());
        }

        /// <summary>
        /// This method converts an Ism 3D Curve to a Compatibility Curve Chain.  This allows
        /// compatibility with Graphite who does not support these Ism Curves
        /// </summary>
        /// <param name="curve">IsmCurve3D</param>
        /// <returns>Common Geometry CurveChain with Ism Geometry Tag</returns>
        public static CurveChain ToEcCurveChain(IsmCurve3D curve)
        {
            return ToEcCurveChain(curve.CommonGeometry());
        }

        /// <summary>
        /// This is a recursive method that will add curves to a compatibility curve chain.
        /// </summary>
        /// <param name="curveToAdd">IGeometry to Add to compatibility curve chain</param>
        /// <param name="curveChain">CurveChain to add to</param>
        public static void AddEcCurveToEcCurveChain(IGeometry curveToAdd, CurveChain curveChain)
        {
            // Primitive curves are leaves and are added directly.
            IPrimitiveCurve primitiveCurve = curveToAdd as IPrimitiveCurve;

            if (null != primitiveCurve)
            {
                curveChain.AddCurve(primitiveCurve);
                return;
            }

            ICurveChain innerCurveChain = curveToAdd as ICurveChain;
            if (null == innerCurveChain)
            {
                string msg = "Unknown curve type \"" + curveToAdd.GetType().ToString() +
                    "\" in IsmGeometryHelper.AddEcCurveToEcCurveChain";
                IsmExceptionHelper.ThrowInternalError(msg);
                return;
            }

            // Nested chains are flattened into the target chain, keeping their order.
            foreach (ICurve ecCurve in innerCurveChain.Curves())
            {
                AddEcCurveToEcCurveChain(ecCurve, curveChain);
            }
        }
        #endregion

        public static void CheckGeometry(IGeometry ecGeometry,
                                    PropertyGeometryType type)
        {
        }

        #region Miscellaneous functions and constants

        /// <summary>
        /// This function is used to check that two angles are equal within a specified
        /// proportional tolerance.
        /// </summary>
        /// <param name="angle1">First angle.</param>
        /// <param name="angle2">Second angle.</param>
        /// <param name="dotProductTolerance">Tolerance for the dot product of the angles.
        /// Because these tolerances are dot product tolerances, the precision of the 
        /// determination of equality is not uniform over all angles.
        /// The absolute magnitude of the diference between the angles is larger in the 
        /// region of 90 to 180 degrees, then in the region of 1 to 90 degrees.
        /// Therefore the dot product tolerance can result in unintuitive results.</param>
        /// <returns>True if Equal; otherwise False</returns>
        /// 
        public static bool AngleEquals(double angle1, double angle2, double dotProductTolerance)
        {
            // The tolerance is checked against 1 - cos of the angle difference, so it lies in [0,
            // 1]; values outside that range are rejected.
            if (dotProductTolerance > 1.0 || dotProductTolerance < 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("dotProductTolerance",
                    "DotProductTolerance must be between 0 and 1.");
            }

            double sin1 = Math.Sin(angle1);
            double cos1 = Math.Cos(angle1);
            double sin2 = Math.Sin(angle2);
            double cos2 = Math.Cos(angle2);
            
            // This equals cos(angle1 - angle2), so angles that differ by a full turn compare as
            // equal. For example, 0 and 2π give 1, while 0 and π/2 give 0.
            double dotProduct = (sin1 * sin2) + (cos1 * cos2);

            // Near a zero difference, 1 - cos d is about d²/2, so a tolerance of 1e-6 allows about
            // 0.0014 rad.
            return Math.Abs(1 - dotProduct) <= dotProductTolerance;
        }

        /// <summary>
        /// This function is used to check that two curvatures are equal within some proportional
        /// tolerance.
        /// </summary>
        /// <param name="curvature1">First curvature.</param>
        /// <param name="curvature2">Second curvature.</param>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <returns>True if Equal; otherwise False</returns>
        public static bool CurvatureEquals(double curvature1, double curvature2, double proportionalTolerance)
        {
            if (proportionalTolerance > 1 || proportionalTolerance < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("proportionalTolerance",
                    "ProportionalTolerance must be between 0 and 1.");
            }

            // The tolerance scales with the larger magnitude. For example, 0.1 with curvatures 2
            // and 1.9 gives 0.2, so they count as equal. Two zeros count as equal, but zero
            // against any nonzero value does not.
            double tolerance = proportionalTolerance * Math.Max(Math.Abs(curvature1), Math.Abs(curvature2));

            return Math.Abs(curvature1 - curvature2) <= tolerance;
        }
        /// <summary>
        /// This function checks to see whether the placement contained a 2d transform.
        /// If not throw an internal error.
        /// </summary>
        /// <param name="placement">The placement to check</param>
        public static void CheckPlacement2D(IPlacement placement)
        {
            DTransform3d normalized;
            // The frame is checked after normalizing, so uniform scale does not count as skew.
            placement.GetNormalizedFrame(out normalized);

            // A 2D placement must lie in the XY plane; any Z shift at all is rejected, with no
            // tolerance.
            if (normalized.GetTranslation().Z != 0)
            {
                String msg = "Non-zero Z translation in 2D placement in IsmGeometryHelper.CheckPlacement2D";
                IsmExceptionHelper.ThrowInternalError(msg);
            }
            // Any non-zero off-diagonal term, even rounding noise, is treated as rotation or skew
            // and rejected.
            if (normalized.SumOffDiagonalSquares() > 0.0)
            {
                String msg = "Non-zero rotation or skew in 2D placement in IsmGeometryHelper.CheckPlacement2D";
                IsmExceptionHelper.ThrowInternalError(msg);
            }
        }

        #endregion
    }
}
