/*
 * Computes coordinate frames and transported orientation vectors at the start and end of curves
 * built from lines, line strings and arcs. An orientation vector given at the start is carried
 * along the curve by parallel transport. At each change of tangent it is rotated by the rotation
 * that takes the old tangent onto the new one, so its angle to the tangent is kept. This applies
 * inside a line string, along an arc and across the joint between two primitives. The end-info
 * methods feed these results into ConstructEndTransform to build the end frames, and the key-point
 * method samples an ellipse at fixed fractions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using Geometry = Bentley.Geometry.Geometry;
    /// <summary>
    /// Stateless: every member is static and works only on its arguments.
    /// </summary>
    internal class CurveGeometryHelper
    {
        /// <summary>
        /// Frame at the curve start, with the start tangent as rAxis and orientVec as tAxis. It
        /// falls back to identity when the start cannot be read or when the two vectors are
        /// parallel.
        /// </summary>
        public static DTransform3d GetEnd1Transform(CurveVector curveVector, ref DVector3d orientVec)
        {
            DPoint3d origin = new DPoint3d();
            DVector3d T1Axis = new DVector3d();
            if (!GetEnd1Info (ref origin, ref T1Axis, curveVector))
            {
                return DTransform3d.Identity;
            }

            // Needed because the CurveVector overload of GetEnd1Info does not normalize the
            // tangent it returns.
            T1Axis.NormalizeInPlace();

            return ConstructEndTransform(ref origin, ref orientVec, ref T1Axis);
        }

        /// <summary>
        /// Frame at the curve end, built from the end tangent and from orientVec after it has been
        /// transported along the whole curve. Identity is returned when any primitive cannot be
        /// evaluated.
        /// </summary>
        public static DTransform3d GetEnd2Transform(CurveVector curveVector, ref DVector3d orientVec)
        {
            DPoint3d origin = new DPoint3d();
            DVector3d T1Axis = new DVector3d(), R2Axis = new DVector3d();
            if (!GetEnd2Info(ref origin, ref R2Axis, ref T1Axis, curveVector, ref orientVec))
            {
                return DTransform3d.Identity;
            }

            // T1Axis holds the transported orientation vector and R2Axis the end tangent, which
            // matches the tAxis/rAxis roles used for the start frame.
            return ConstructEndTransform(ref origin, ref T1Axis, ref R2Axis);
        }

        /// <summary>
        /// Returns false for null or when evaluation at fraction 0 fails. On success the tangent is
        /// unit length.
        /// </summary>
        public static bool GetEnd1Info(ref DPoint3d startPoint, ref DVector3d startTangent, CurvePrimitive curvePrimitive)
        {
            if (null == curvePrimitive)
            {
                return false;
            }

            if (!curvePrimitive.FractionToPoint(0, out startPoint, out startTangent))
            {
                return false;
            }

            startTangent.NormalizeInPlace();

            return true;

        } // GetEnd1Info(curvePrimitive)


        /// <summary>
        /// Only a single primitive or an Open boundary chain is accepted. Other boundary types are
        /// rejected because they have no single start.
        /// </summary>
        public static bool GetEnd1Info(ref DPoint3d startPoint, ref DVector3d startTangent, CurveVector curveVector)
        {
            if (null == curveVector || 1 > curveVector.Count)
            {
                return false;
            }

            if ((1 < curveVector.Count) && (CurveVector.BoundaryType.Open != curveVector.GetBoundaryType()))
            {
                return false;
            }

            // Currently not supporting multi-specs, so this is less general than it should be.
            DPoint3d iStartPoint;           // Throw away.
            DVector3d iEndTangent;          // Throw away.

            // The returned start tangent is not normalized here, so callers normalize it
            // themselves.
            return curveVector.GetStartEnd(out startPoint, out iStartPoint, out startTangent, out iEndTangent);

        } // GetEnd1Info(curveVector)


        /// <summary>
        /// Besides the end point and unit end tangent, endOV receives orientVec carried from
        /// fraction 0 to fraction 1 of this primitive. The same variable may be passed as endOV and
        /// orientVec, because every branch reads orientVec before writing endOV.
        /// </summary>
        public static bool GetEnd2Info(ref DPoint3d endPoint, ref DVector3d endTangent, ref DVector3d endOV, CurvePrimitive curvePrimitive, ref DVector3d orientVec)
        {
            if (null == curvePrimitive)
            {
                return false;
            }

            if (!curvePrimitive.FractionToPoint(1, out endPoint, out endTangent))
            {
                return false;
            }

            endTangent.NormalizeInPlace();

            CurvePrimitive.CurvePrimitiveType curvePrimitiveType = curvePrimitive.GetCurvePrimitiveType();
            switch (curvePrimitiveType)
            {
                case CurvePrimitive.CurvePrimitiveType.Line:
                {
                    // A straight line does not change tangent, so the vector passes through
                    // unchanged.
                    endOV.Set(orientVec.X, orientVec.Y, orientVec.Z);

                    return true;
                }
                case CurvePrimitive.CurvePrimitiveType.LineString:
                {
                    // Line strings turn only at their interior vertices, so the transport is done
                    // vertex by vertex.
                    return GetLineStringEndOV2(ref endOV, curvePrimitive, ref orientVec);
                }
                case CurvePrimitive.CurvePrimitiveType.Arc:
                {
                    DVector3d startTangent;
                    DVector3d sum, planeNormal;
                    DEllipse3d arc = new DEllipse3d();
                    if (!curvePrimitive.TryGetArc(out arc))
                    {
                        return false;
                    }
                    arc.PointAtFraction(0.0, out startTangent);
                    startTangent.NormalizeInPlace();
                    // The plane normal is passed as the fallback rotation axis. For a half circle
                    // the start and end tangents are opposite, and their cross product gives no
                    // direction.
                    planeNormal = arc.UnitNormal;

                    // This rotates orientVec from the start tangent to the end tangent. For
                    // example, a quarter arc whose tangent turns from X to Y rotates about Z by 90
                    // degrees, which maps an orientation of Y to -X and leaves Z unchanged.
                    sum = ParallelTransportVector(ref startTangent, ref orientVec, ref endTangent, ref planeNormal);
                    endOV.Set(sum.X, sum.Y, sum.Z);
                    return true;
                }
                default:
                {
                    Debug.Assert(false);
                    return false;
                }
            }

        } // GetEnd2Info(curvePrimitive)


        /// <summary>
        /// The vector is carried through the chain in order. Inside each primitive the primitive
        /// overload does the transport, and between primitives TransitionOV turns it from the
        /// previous end tangent to the next start tangent. endPoint and endTangent end up as those
        /// of the last primitive.
        /// </summary>
        public static bool GetEnd2Info(ref DPoint3d endPoint, ref DVector3d endTangent, ref DVector3d endOV, CurveVector curveVector, ref DVector3d orientVec)
        {
            if (null == curveVector || 1 > curveVector.Count)
            {
            return false;
            }

            if ((1 < curveVector.Count) && (CurveVector.BoundaryType.Open != curveVector.GetBoundaryType()))
            {
                return false;
            }

            // trialOV is a working copy, so orientVec keeps its start value even if the walk fails
            // partway.
            DVector3d trialOV = new DVector3d(orientVec.X, orientVec.Y, orientVec.Z);
            DVector3d previousTangent = DVector3d.Zero;         // Dummy for first transition...
            bool firstPrimitive = true;
            foreach (CurvePrimitive curvePrimitive in curveVector)
            {
                if (!firstPrimitive)
                {
                    // This is skipped for the first primitive, where previousTangent is still the
                    // zero placeholder. trialOV is both input and output, which works because the
                    // new vector is computed before it is stored.
                    if (!TransitionOV(ref trialOV, curvePrimitive, ref trialOV, ref previousTangent))
                    {
                        return false;
                    }
                }

                // trialOV is again passed as both input and output. On return it holds the vector
                // at this primitive's end.
                if (!GetEnd2Info(ref endPoint, ref endTangent, ref trialOV, curvePrimitive, ref trialOV))
                {
                    return false;
                }

                previousTangent = endTangent;               // Let the TransitionOV compare the next curvePrimitive with this one...
                firstPrimitive = false;
            }

            // endOV is only written after every primitive has succeeded. On failure it is left
            // untouched.
            endOV.Set(trialOV.X, trialOV.Y, trialOV.Z);
            return true;

        } // GetEnd2Info(curveVector)


        /// <summary>
        /// Turns previousOV from previousRaxis onto the segment's direction. It fails on a
        /// zero-length segment, whose direction cannot be normalized.
        /// </summary>
        public static bool TransitionOV(ref DVector3d orientVec, ref DSegment3d lineSegment, ref DVector3d previousOV, ref DVector3d previousRaxis)
        {
            DVector3d currentTangent = lineSegment.Extent;
            if (!currentTangent.TryNormalizeInPlace())
            {
                return false;
            }

            DVector3d defaultAxis = DVector3d.Zero;
            // The zero default axis makes ParallelTransportVector fall back to the cross product
            // of the two tangents.
            DVector3d newOV = ParallelTransportVector(ref previousRaxis, ref previousOV, ref currentTangent, ref defaultAxis);
            orientVec.Set(newOV.X, newOV.Y, newOV.Z);
            return true;
        } // TransitionOV(lineSegment)


        /// <summary>
        /// Same as the segment overload, but it uses the primitive's unit tangent at fraction 0 as
        /// the new direction.
        /// </summary>
        public static bool TransitionOV(ref DVector3d orientVec, CurvePrimitive curvePrimitive, ref DVector3d previousOV, ref DVector3d previousRaxis)
        {
            if (null == curvePrimitive)
            {
                return false;
            }

            DPoint3d startPoint;
            DVector3d currentTangent;
            if (!curvePrimitive.FractionToPoint(0, out startPoint, out currentTangent))
            {
                return false;
            }

            currentTangent.NormalizeInPlace();

            DVector3d defaultAxis = DVector3d.Zero;
            DVector3d newOV = ParallelTransportVector(ref previousRaxis, ref previousOV, ref currentTangent, ref defaultAxis);
            orientVec.Set(newOV.X, newOV.Y, newOV.Z);
            return true;

        } // TransitionOV(curvePrimitive)


        /// <summary>
        /// Carries two start vectors to the given fraction of a single line or arc. It returns
        /// false for null, for a fraction outside 0 to 1, for other primitive types, or when
        /// evaluation fails.
        /// </summary>
        public static bool Transport2Vectors(ref DVector3d vector1AtFraction, ref DVector3d vector2AtFraction, CurvePrimitive curvePrimitive, double fraction, ref DVector3d vector1AtStart, ref DVector3d vector2AtStart)
        {
            if (null == curvePrimitive || fraction < 0 || fraction > 1)
            {
                return false;
            }

            CurvePrimitive.CurvePrimitiveType curvePrimitiveType = curvePrimitive.GetCurvePrimitiveType();
            if ((CurvePrimitive.CurvePrimitiveType.Line != curvePrimitiveType) && (CurvePrimitive.CurvePrimitiveType.Arc != curvePrimitiveType))
            {
                // Line strings are not handled.
                return false;
            }

            // At fraction 0 nothing has turned yet, so both vectors are copied unchanged.
            if (0 == fraction)
            {
                vector1AtFraction.Set(vector1AtStart.X, vector1AtStart.Y, vector1AtStart.Z);
                vector2AtFraction.Set(vector2AtStart.X, vector2AtStart.Y, vector2AtStart.Z);
                return true;
            }

            {
                DPoint3d startPoint;
                DVector3d startTangent;
                if (!curvePrimitive.FractionToPoint(0, out startPoint, out startTangent))
                {
                    return false;
                }

                startTangent.NormalizeInPlace();

                DPoint3d intermediatePoint;
                DVector3d intermediateTangent;
                if (!curvePrimitive.FractionToPoint(fraction, out intermediatePoint, out intermediateTangent))
                {
                    return false;
                }

                intermediateTangent.NormalizeInPlace();

                // For a line both tangents point the same way, so the transport below returns
                // copies of the inputs.
                DVector3d planeNormal = DVector3d.Zero;
                if (CurvePrimitive.CurvePrimitiveType.Arc == curvePrimitiveType)
                {
                    DEllipse3d arc = new DEllipse3d();
                    if (!curvePrimitive.TryGetArc(out arc))
                    {
                        return false;
                    }

                    planeNormal = arc.UnitNormal;
                }

                // Both vectors go through the same rotation, so their mutual angle and their
                // angles to the tangent are preserved.
                DVector3d parallelAxis = ParallelTransportVector(ref startTangent, ref vector1AtStart, ref intermediateTangent, ref planeNormal);
                vector1AtFraction.Set(parallelAxis.X, parallelAxis.Y, parallelAxis.Z);

                parallelAxis = ParallelTransportVector(ref startTangent, ref vector2AtStart, ref intermediateTangent, ref planeNormal);
                vector2AtFraction.Set(parallelAxis.X, parallelAxis.Y, parallelAxis.Z);
            }

            return true;

        } // Transport2Vectors(curvePrimitive)


        /// <summary>
        /// Replaces the list contents with sample points along the ellipse. Returns false only when
        /// the list is null.
        /// </summary>
        public static bool CalculateEllipseKeyPoints(IList<DPoint3d> keyPoints, ref DEllipse3d ellipse)
        {
            if (null == keyPoints)
            {
                return false;
            }

            keyPoints.Clear();

            // A full ellipse yields five points at quarter fractions, and the last point repeats
            // the first.
            if (ellipse.IsFull())
            {
                DPoint3d startPoint = ellipse.PointAtFraction(0);
                keyPoints.Add(startPoint);

                DPoint3d quarterPoint = ellipse.PointAtFraction(0.25);
                keyPoints.Add(quarterPoint);

                DPoint3d midPoint = ellipse.PointAtFraction(0.5);
                keyPoints.Add(midPoint);

                DPoint3d threeQuarterPoint = ellipse.PointAtFraction(0.75);
                keyPoints.Add(threeQuarterPoint);

                DPoint3d endPoint = ellipse.PointAtFraction(1);
                keyPoints.Add(endPoint);

                return true;
            }

            Angle sweepAngle = ellipse.SweepAngle;                                                          // Signed.
            double absoluteSweep = Math.Abs(sweepAngle.Radians);

            DPoint3d strtPoint = ellipse.PointAtFraction(0);
            keyPoints.Add(strtPoint);

            // Sweeps up to about a half turn give only the start and end. Up to about
            // three-quarter turn the midpoint is added, and larger sweeps get two interior points.
            // For example, 200 degrees (3.49 rad) gives three points and 300 degrees gives four.
            // The SmallAngle margin biases the tests so that a sweep equal to a threshold within
            // tolerance falls on the side with more points.
            if (absoluteSweep > Math.PI - Geometry.SmallAngle)
            {
                if (absoluteSweep <= 3 * Math.PI / 2 - Geometry.SmallAngle)
            {
                    DPoint3d midPoint = ellipse.PointAtFraction(0.5);
                    keyPoints.Add(midPoint);
                }
                else
            {
                    DPoint3d mdOnePoint = ellipse.PointAtFraction(1.0/3);
                    keyPoints.Add(mdOnePoint);

                    DPoint3d mdTwoPoint = ellipse.PointAtFraction(2.0/3);
                    keyPoints.Add(mdTwoPoint);

                }
        }

            DPoint3d endPnt = ellipse.PointAtFraction(1);
            keyPoints.Add(endPnt);
        
            return true;

        } // CalculateEllipseKeyPoints()


        /// <summary>
        /// Carries orientVec across each interior vertex of the line string, turning it from one
        /// segment direction to the next. It fails when any segment has zero length.
        /// </summary>
        private static bool GetLineStringEndOV2(ref DVector3d endOV, CurvePrimitive lineString, ref DVector3d orientVec)
        {
            if (null == lineString || CurvePrimitive.CurvePrimitiveType.LineString != lineString.GetCurvePrimitiveType())
            {
                return false;
            }

            IList<DPoint3d> points = new List<DPoint3d>();
            if (!lineString.TryGetLineString(points))
            {
                return false;
            }

            // The first segment's direction is the reference for the first turn.
            DPoint3d point0 = points[0];
            DPoint3d point1 = points[1];
            DVector3d previousTangent = new DVector3d (point0, point1);
            if (!previousTangent.TryNormalizeInPlace())
            {
                return false;
            }

            DVector3d transportVec = orientVec;
            // The loop starts at the third point because each step compares segment ii-1→ii with
            // the segment before it. With exactly two points the vector is returned unchanged.
            for (int ii = 2; ii < points.Count; ii++)
            {
                DPoint3d iPoint = points[ii];
                DPoint3d previousPoint = points[ii-1];
                DVector3d currentTangent = new DVector3d(previousPoint, iPoint);
                if (!currentTangent.TryNormalizeInPlace())
                {
                    return false;
                }

                DVector3d defaultAxis = DVector3d.Zero;
                transportVec = ParallelTransportVector(ref previousTangent, ref transportVec, ref currentTangent, ref defaultAxis);
                previousTangent = currentTangent;
            }

            endOV.Set(transportVec.X, transportVec.Y, transportVec.Z);

            return true;

        } // GetLineStringEndOV2()

        
        /// <summary>
        /// The frame's columns are rAxis, the unit vector tAxis × rAxis, and tAxis, in that order.
        /// </summary>
        private static DTransform3d ConstructEndTransform(ref DPoint3d origin, ref DVector3d tAxis, ref DVector3d rAxis)
        {
            DVector3d invertedTAxis;
            // A zero cross product means tAxis and rAxis are parallel. In that case no frame
            // exists and identity is returned.
            if (!tAxis.TryNormalizedCrossProduct(rAxis, out invertedTAxis))
            {
                return DTransform3d.Identity;
                }

            DTransform3d endTransform = DTransform3d.FromOriginAndColumnPoints(origin, rAxis, invertedTAxis, tAxis);
            return endTransform;
        }

        /// <summary>
        /// Returns vector1 rotated by the rotation that takes tangent1 onto tangent2, about their
        /// common normal. Both tangents are expected to be unit vectors, because the dot product is
        /// used directly as a cosine.
        /// </summary>
        private static DVector3d ParallelTransportVector(ref DVector3d tangent1, ref DVector3d vector1, ref DVector3d tangent2, ref DVector3d defaultAxis)
        {
            DVector3d axis = new DVector3d();
            if (tangent2.IsParallelOrOppositeTo(tangent1))
            {
                // Same direction gives zero rotation, so a copy of vector1 is returned.
                if (0 < tangent2.DotProduct(tangent1))
                {
                    DVector3d equal1Vec = new DVector3d(vector1.X, vector1.Y, vector1.Z);
                    return equal1Vec;
                }
                else
            {
                    // Opposite.
                    if (0 < defaultAxis.Magnitude)
                {
                        // For opposite tangents any perpendicular axis turns tangent1 onto
                        // tangent2, and the caller's axis (such as an arc normal) picks the
                        // meaningful one.
                        axis.Set(defaultAxis.X, defaultAxis.Y, defaultAxis.Z);
                    }
                    else
                    {
                        axis = tangent1.CrossProduct(tangent2);
                    }
                }
            }
            else
            {
                // General case: the cross product is normal to both tangents and so is the
                // rotation axis.
                axis = tangent1.CrossProduct(tangent2);
        }

            axis.NormalizeInPlace();
            double angle = tangent1.DotProduct(tangent2);
            angle = Math.Min(angle, 1.0);                   // If tangent2 is the same as tangent1 (the same except for roundoff, the dot product can be slightly greater than 1.
            angle = Math.Max(angle, -1.0);                  // If tangent2 is the opposite as tangent1 (the same except for roundoff, the dot product can be slightly less than -1.
            // Acos of the clamped cosine gives an angle from 0 to pi, so the rotation always takes
            // the shorter way round this axis.
            Angle rotAngle = Angle.Acos(angle);
            DMatrix3d rotation = DMatrix3d.Rotation(axis, rotAngle);
            return rotation.Multiply(vector1);
        } // ParallelTransportVector()
    } // CurveGeometryHelper
}
