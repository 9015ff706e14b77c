using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;
using Xunit;

namespace Bentley.GeometryNET.Structs.Tests
    {
    public class StructsTests
        {
        const double Tol = 1.0e-9;

        [Fact]
        public void RotationAroundLineMovesPointAndInvertsBack ()
            {
            // Quarter turn about the vertical line through (1,0,0): (2,0,5) goes to (1,1,5).
            DTransform3d transform = DTransform3d.FromRotationAroundLine (new DPoint3d (1, 0, 0), new DVector3d (0, 0, 1), Angle.FromRadians (Math.PI / 2));
            DPoint3d moved;
            transform.Multiply (out moved, new DPoint3d (2, 0, 5));
            Assert.Equal (1.0, moved.X, 9);
            Assert.Equal (1.0, moved.Y, 9);
            Assert.Equal (5.0, moved.Z, 9);

            DTransform3d inverse;
            Assert.True (transform.TryInvert (out inverse));
            DPoint3d back;
            inverse.Multiply (out back, moved);
            Assert.Equal (2.0, back.X, 9);
            Assert.Equal (0.0, back.Y, 9);
            }

        [Fact]
        public void SingularTransformHasNoInverse ()
            {
            // Scaling by zero along x flattens space onto a plane.
            DTransform3d flatten;
            Assert.True (DTransform3d.TryFixedPointAndDirectionalScale (new DPoint3d (0, 0, 0), new DVector3d (1, 0, 0), 0.0, out flatten));
            DTransform3d inverse;
            Assert.False (flatten.TryInvert (out inverse));
            Assert.Equal (DTransform3d.Identity, inverse);
            }

        [Fact]
        public void RangeUnionAndNullRange ()
            {
            DRange3d a = DRange3d.FromPoints (new DPoint3d (0, 0, 0), new DPoint3d (1, 2, 3));
            DRange3d b = DRange3d.FromPoints (new DPoint3d (-1, 5, 1), new DPoint3d (0.5, 6, 2));
            DRange3d union = DRange3d.FromUnion (a, b);
            Assert.Equal (-1.0, union.Low.X);
            Assert.Equal (0.0, union.Low.Y);
            Assert.Equal (1.0, union.High.X);
            Assert.Equal (6.0, union.High.Y);
            Assert.Equal (3.0, union.High.Z);

            // The null range is empty and is the identity of union.
            Assert.True (DRange3d.NullRange.IsNull ());
            Assert.True (DRange3d.NullRange.IsEmpty ());
            Assert.Equal (0.0, DRange3d.NullRange.MaxAbs ());
            DRange3d same = DRange3d.FromUnion (DRange3d.NullRange, a);
            Assert.Equal (a.Low, same.Low);
            Assert.Equal (a.High, same.High);
            Assert.True (DRange3d.FromUnion (DRange3d.NullRange, DRange3d.NullRange).IsNull ());
            }

        [Fact]
        public void EllipsePointAtAngleAndArcLength ()
            {
            DEllipse3d ellipse = new DEllipse3d (new DPoint3d (1, 2, 0), new DVector3d (3, 0, 0), new DVector3d (0, 2, 0), Angle.FromRadians (0), Angle.FromRadians (2 * Math.PI));
            DPoint3d xyz = ellipse.PointAtAngle (Angle.FromRadians (Math.PI / 3));
            Assert.Equal (1.0 + 3.0 * 0.5, xyz.X, 9);
            Assert.Equal (2.0 + 2.0 * Math.Sqrt (3.0) / 2.0, xyz.Y, 9);

            // Arc lengths of a 3 x 2 ellipse (values by numeric quadrature): a quarter, and a sweep of
            // 5 radians from 0.3 that passes more than a half turn; the inverse gives the sweep back.
            Assert.Equal (3.9663598973, EllipticIntegrals.ArcLength (3, 2, 0, Math.PI / 2), 9);
            Assert.Equal (12.9969773612, EllipticIntegrals.ArcLength (3, 2, 0.3, 5.0), 9);
            Assert.Equal (5.0, EllipticIntegrals.InverseArcLength (3, 2, 0.3, 12.9969773612), 9);
            }

        [Fact]
        public void BesselCubicFitInterpolatesPoints ()
            {
            DPoint3d[] points = Enumerable.Range (0, 7).Select (i => new DPoint3d (i, Math.Sin (i), 0.1 * i * i)).ToArray ();
            double[] knots = BsplineFit.ComputeChordLengthKnots (points, points.Length);
            double[] splineKnots;
            DPoint3d[] poles;
            Assert.True (BsplineFit.TryCubicFitBessel (knots, points, points.Length, out splineKnots, out poles));
            Assert.Equal (points.Length, poles.Length);
            Assert.Equal (points[0], poles[0]);
            Assert.Equal (points[6], poles[6]);
            // At each interior knot the curve is the weighted sum of three neighbouring poles.
            for (int i = 2; i < points.Length - 2; i++)
                {
                double w2, w1, w0;
                Bspline.CubicWeightsAtKnot (splineKnots, i + 2, out w2, out w1, out w0);
                double x = w2 * poles[i - 1].X + w1 * poles[i].X + w0 * poles[i + 1].X;
                double y = w2 * poles[i - 1].Y + w1 * poles[i].Y + w0 * poles[i + 1].Y;
                Assert.Equal (points[i].X, x, 9);
                Assert.Equal (points[i].Y, y, 9);
                }
            // Too few points cannot be fitted.
            Assert.False (BsplineFit.TryCubicFitBessel (knots, points, 3, out splineKnots, out poles));
            Assert.Null (poles);
            }

        [Fact]
        public void ClothoidEndPointAndAngle ()
            {
            // Curvature 0 to 1/100 over 20: end bearing 0.1 rad; end point by the Fresnel series.
            DClothoid2d spiral = new DClothoid2d ();
            Assert.True (spiral.SetBearingCurvatureLengthCurvature (Angle.FromRadians (0), 0.0, 20.0, 0.01));
            Assert.Equal (0.1, spiral.FractionToGlobalAngle (1.0).Radians, 12);
            DTransform3d identity = DTransform3d.Identity;
            DPoint3d end = spiral.PointAtFraction (1.0, ref identity);
            double t = 0.1, L = 20.0;
            Assert.Equal (L * (1 - t * t / 10 + t * t * t * t / 216), end.X, 7);
            Assert.Equal (L * (t / 3 - t * t * t / 42 + Math.Pow (t, 5) / 1320), end.Y, 7);
            }

        [Fact]
        public void BesselCubicFitReproducesAParabola ()
            {
            // A parabola lies in the cubic spline space, so the fit gives it back, also at the
            // points next to the ends that are matched only through the end tangents.
            DPoint3d[] points = Enumerable.Range (0, 6).Select (i => new DPoint3d (i, i * i, 0)).ToArray ();
            double[] knots = BsplineFit.ComputeUniformFractionalKnots (points.Length);
            double[] splineKnots;
            DPoint3d[] poles;
            Assert.True (BsplineFit.TryCubicFitBessel (knots, points, points.Length, out splineKnots, out poles));
            Assert.Equal (poles.Length + 4, splineKnots.Length);
            double w0, w1, w2, w3;
            Bspline.CubicWeights (splineKnots, 3, knots[1], out w0, out w1, out w2, out w3);
            Assert.Equal (points[1].Y, w0 * poles[0].Y + w1 * poles[1].Y + w2 * poles[2].Y + w3 * poles[3].Y, 9);
            }

        [Fact]
        public void SpiralBearingLengthAndPointsFollowTheCurvature ()
            {
            // Curvature 1/100 easing to 0 over 20 still turns left by 0.1 rad.
            DClothoid2d spiral = new DClothoid2d ();
            spiral.SetBearingCurvatureLengthCurvature (Angle.FromRadians (0), 0.01, 20.0, 0.0);
            Assert.Equal (0.1, spiral.EndBearing.Radians, 12);
            // The part from fraction 0.2 to 0.6 is 8 long.
            DTransform3d identity = DTransform3d.Identity;
            Assert.Equal (8.0, new DSpiral3d (spiral, ref identity, 0.2, 0.6).LengthBetweenActiveFractions (0.0, 1.0), 9);
            // A spiral with no curvature is a line: its midpoint lies halfway along.
            DClothoid2d line = new DClothoid2d ();
            line.SetBearingCurvatureLengthCurvature (Angle.FromRadians (0), 0.0, 20.0, 0.0);
            Assert.Equal (10.0, line.PointAtFraction (0.5, ref identity).X, 9);
            }

        [Fact]
        public void RotationMatrixGivesItsQuaternionAndTheInverse ()
            {
            DMatrix3d rotation = DMatrix3d.Rotation (new DVector3d (0, 0, 1), Angle.FromRadians (Math.PI / 2));
            DQuaternion forward, inverse;
            Assert.True (DQuaternion.TryByRotMatrix (rotation, false, out forward));
            Assert.True (forward.AsDMatrix3d.MaxAbsDiff (rotation) < Tol);
            Assert.True (DQuaternion.TryByRotMatrix (rotation, true, out inverse));
            Assert.True (inverse.AsDMatrix3d.MaxAbsDiff (rotation.Transpose ()) < Tol);
            }

        [Fact]
        public void RayAndSegmentMultipliedByTranslationComeBackMoved ()
            {
            DTransform3d shift = DTransform3d.FromTranslation (0, 0, 5);
            DRay3d ray = DRay3d.FromOriginAndDirection (1, 2, 1, 0);
            shift.Multiply (ref ray, shift);
            Assert.Equal (5.0, ray.Origin.Z, 12);
            DSegment3d segment = new DSegment3d (0, 0, 3, 0);
            shift.Multiply (ref segment, shift);
            Assert.Equal (5.0, segment.EndPoint.Z, 12);
            }

        [Fact]
        public void FractionPastTheEndWrapsOntoTheSweep ()
            {
            // On a 270 degree sweep, fraction 1.5 is 405 degrees, the same angle as 45: fraction 1/6.
            Assert.Equal (1.0 / 6.0, Geometry.NormalizeAndClampFractionToSweep (1.5, ParameterExtensionCode.ExtendNone, Angle.FromRadians (1.5 * Math.PI)), 12);
            }

        [Fact]
        public void RationalSecondDerivativeNormalizes ()
            {
            // x = t / (1 + t*t) at t = 1: x'' = -1/2.
            DPoint3d point;
            DVector3d d1, d2;
            Assert.True (DPoint4d.TryNormalize (new DPoint4d (1, 0, 0, 2), new DPoint4d (1, 0, 0, 2), new DPoint4d (0, 0, 0, 2), out point, out d1, out d2));
            Assert.Equal (0.5, point.X, 12);
            Assert.Equal (0.0, d1.X, 12);
            Assert.Equal (-0.5, d2.X, 12);
            }

        [Fact]
        public void ConvexHullDropsInteriorPoints ()
            {
            var points = new List<DPoint2d> { new DPoint2d (0, 0), new DPoint2d (4, 0), new DPoint2d (2, 1), new DPoint2d (4, 4), new DPoint2d (1, 2), new DPoint2d (0, 4), new DPoint2d (4, 0) };
            IReadOnlyList<DPoint2d> hull = ConvexHull.Calculate (points);
            Assert.Equal (4, hull.Count);
            Assert.True (ConvexHull.IsConvex (hull));
            Assert.True (ConvexHull.HullContainsPoint (hull, new DPoint2d (2, 1)));
            Assert.False (ConvexHull.HullContainsPoint (hull, new DPoint2d (5, 1)));
            // Collinear or too few distinct points make no hull.
            Assert.Null (ConvexHull.Calculate (new List<DPoint2d> { new DPoint2d (0, 0), new DPoint2d (1, 1), new DPoint2d (0, 0) }));
            }

        [Fact]
        public void CollinearSegmentsOverlapInPlan ()
            {
            // B starts halfway along A and runs past its end, one unit higher.
            DSegment1d onA, onB;
            Assert.Equal (2, DSegment3d.IntersectOrOverlapXYBounded (new DSegment3d (0, 0, 0, 10, 0, 0), new DSegment3d (5, 0, 1, 15, 0, 1), 1.0e-10, out onA, out onB));
            Assert.Equal (0.5, onA.Start, 12);
            Assert.Equal (1.0, onA.End, 12);
            Assert.Equal (0.0, onB.Start, 12);
            Assert.Equal (0.5, onB.End, 12);
            }

        [Fact]
        public void LineStringClosestPointXYPrefersTheSegmentNearerInPlan ()
            {
            var points = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (10, 0, 100) };
            DPoint3d spacePoint = new DPoint3d (5, 1, 0), closest;
            int index;
            double fraction;
            Assert.True (DPoint3dLineString.ClosestPointXY (points, ref spacePoint, out closest, out index, out fraction));
            Assert.Equal (5.0, closest.X, 12);
            Assert.Equal (0.5, fraction, 12);
            }

        [Fact]
        public void SingularTridiagonalSystemFailsToFactor ()
            {
            // Rows (1 1) and (1 1): the last pivot is zero.
            TriDiagonalSystem system = new TriDiagonalSystem (2);
            system.SetRow (0, 0, 1, 1);
            system.SetRow (1, 1, 1, 0);
            Assert.False (system.Factor ());
            // Order 1: b = 2 * 3.
            TriDiagonalSystem single = new TriDiagonalSystem (1);
            single.SetRow (0, 0, 2, 0);
            single.SetX (0, 3);
            Assert.True (single.MultiplyAX ());
            Assert.Equal (6.0, single.GetB (0));
            }

        [Fact]
        public void ZeroVectorDoesNotNormalize ()
            {
            DVector3d unit;
            Assert.True (new DVector3d (3, 4, 0).TryNormalize (out unit));
            Assert.Equal (0.6, unit.X, 12);
            Assert.False (DVector3d.Zero.TryNormalize (out unit));
            Assert.Equal (DVector3d.Zero, unit);
            // A frame cannot be built on a zero or parallel vector.
            DTransform3d localToWorld, worldToLocal;
            Assert.False (DTransform3d.TryOrthogonalFrameFromOriginAndXYVectors (new DPoint3d (0, 0, 0), new DVector3d (1, 0, 0), new DVector3d (2, 0, 0), out localToWorld, out worldToLocal));
            }
        }
    }
