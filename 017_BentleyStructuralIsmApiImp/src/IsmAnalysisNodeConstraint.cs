/*
 * Represents the constraint on an analysis node's position as a plain object. The object is a
 * point, a line segment, a plane, or one of two sentinels that mean "no constraint" or
 * "contradictory constraints". NetConstraint merges two constraints into the one that both allow.
 * It handles the sentinels first, then routes on the runtime type of each argument until a typed
 * pair method intersects them within a one-millimetre tolerance. SatisfiesConstraint tests a
 * location against a constraint, and ConstrainNodeLocation projects a location onto it.
 */
using System;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
    {
    internal static class IsmAnalysisNodeConstraint
        {
        #region Unconstrained --> IsmAnalysisNodeConstraint property...

        /// <summary>
        /// A sentinel compared by reference only, so it can never be confused with a real point,
        /// line or plane.
        /// </summary>
        public static Object Unconstrained
            {
            get { return s_unconstrained; }
            }

        #endregion

        #region ImpossiblyConstrained --> IsmAnalysisNodeConstraint property...

        /// <summary>
        /// A second sentinel, distinct from Unconstrained, marking a set of constraints that no
        /// single location satisfies.
        /// </summary>
        public static Object ImpossiblyConstrained
            {
            get { return s_impossiblyConstrained; }
            }

        #endregion

        #region static API...

        /// <summary>
        /// New nodes start unconstrained, so the first constraint netted in is taken as it is.
        /// </summary>
        public static Object NewNodeConstraint()
            {
            return Unconstrained;
            }

        // Net two constraints to get the aggregate constraint satisfied by both (this is done at the analytical model
        // level, to include constraints from each solid adjacent to a node):
        public static Object NetConstraint(Object constraint1, Object constraint2, IsmPoint3D referencePoint)
            {
            // Checked before Unconstrained, so a contradiction always wins; netting Unconstrained
            // with ImpossiblyConstrained gives ImpossiblyConstrained.
            if ((constraint1 == ImpossiblyConstrained) || (constraint2 == ImpossiblyConstrained))
                {
                return ImpossiblyConstrained;
                }

            // Unconstrained is the identity for netting: the other argument comes back unchanged.
            if (constraint1 == Unconstrained)
                {
                return constraint2;
                }

            if (constraint2 == Unconstrained)
                {
                return constraint1;
                }

            Debug_CheckValidConstraint(constraint1);
            Debug_CheckValidConstraint(constraint2);

            // Routes on the first argument's runtime type. Only the plane route passes
            // referencePoint on, because only the plane-plane pair needs it.
            if (constraint1 is IsmPlane3D)
                {
                return NetConstraint((IsmPlane3D)constraint1, constraint2, referencePoint);
                }

            if (constraint1 is IsmLineSegment3D)
                {
                return NetConstraint((IsmLineSegment3D)constraint1, constraint2);
                }

            if (constraint1 is IsmPoint3D)
                {
                return NetConstraint((IsmPoint3D)constraint1, constraint2);
                }
            // Any type other than point, line or plane cannot be netted and counts as a
            // contradiction.
            return ImpossiblyConstrained;
            }

        public static Boolean SatisfiesConstraint(Object constraint, IsmPoint3D nodeLocation)
            {
            // The tolerance is strict here: a location exactly 1 mm away fails. The netting
            // methods accept a distance equal to the tolerance.
            Double delta = IsmUnits.OneMmInApiUnits();

            if (constraint == Unconstrained)
                {
                return true;
                }

            if (constraint == ImpossiblyConstrained)
                {
                return false;
                }

            Debug_CheckValidConstraint(constraint);

            if (constraint is IsmPlane3D)
                {
                return ((IsmPlane3D)constraint).DistanceFromPoint(nodeLocation) < delta;
                }
            if (constraint is IsmLineSegment3D)
                {
                return ((IsmLineSegment3D)constraint).DistanceFromLine(nodeLocation) < delta;
                }
            if (constraint is IsmPoint3D)
                {
                return ((IsmPoint3D)constraint).Distance(nodeLocation) < delta;
                }
            return false;
            }

        /// <summary>
        /// Moves a location onto the nearest place the constraint allows. For example, a line
        /// constraint gives the closest point on that line.
        /// </summary>
        public static IsmPoint3D ConstrainNodeLocation(Object constraint, IsmPoint3D nodeLocation)
            {
            if (constraint == Unconstrained)
                {
                return nodeLocation;
                }

            // A contradictory constraint gives no usable geometry, so the location is left where
            // it is.
            if (constraint == ImpossiblyConstrained)
                {
                return nodeLocation;
                }

            Debug_CheckValidConstraint(constraint);

            if (constraint is IsmPlane3D)
                {
                return ((IsmPlane3D)constraint).ClosestPoint(nodeLocation);
                }

            if (constraint is IsmLineSegment3D)
                {
                return ((IsmLineSegment3D)constraint).ClosestLinePoint(nodeLocation);
                }

            if (constraint is IsmPoint3D)
                {
                return (IsmPoint3D)constraint;
                }

            return nodeLocation;
            }

        #endregion

        #region constraint routing...

        /// <summary>
        /// Routes a plane against the second argument's runtime type. The cast picks the typed pair
        /// overload at compile time.
        /// </summary>
        private static Object NetConstraint(
            IsmPlane3D constraint1,
            Object     constraint2,
            IsmPoint3D referencePoint)
            {
            if (constraint2 is IsmPlane3D)
                {
                return NetConstraint(constraint1, (IsmPlane3D)constraint2, referencePoint);
                }
            if (constraint2 is IsmLineSegment3D)
                {
                return NetConstraint(constraint1, (IsmLineSegment3D)constraint2);
                }
            if (constraint2 is IsmPoint3D)
                {
                return NetConstraint(constraint1, (IsmPoint3D)constraint2);
                }

            return ImpossiblyConstrained;
            }

        private static Object NetConstraint(
            IsmLineSegment3D constraint1,
            Object           constraint2)
            {
            // Swaps the arguments so that the plane-line pair method handles this case, whichever
            // argument was the plane.
            if (constraint2 is IsmPlane3D)
                {
                return NetConstraint((IsmPlane3D)constraint2, constraint1);
                }
            if (constraint2 is IsmLineSegment3D)
                {
                return NetConstraint(constraint1, (IsmLineSegment3D)constraint2);
                }
            if (constraint2 is IsmPoint3D)
                {
                return NetConstraint(constraint1, (IsmPoint3D)constraint2);
                }

            return ImpossiblyConstrained;
            }

        /// <summary>
        /// Points come last in the pairing, so a point netted with a plane or line is swapped into
        /// the plane or line pair method.
        /// </summary>
        private static Object NetConstraint(IsmPoint3D constraint1, Object constraint2)
            {
            if (constraint2 is IsmPlane3D)
                {
                return NetConstraint((IsmPlane3D)constraint2, constraint1);
                }
            if (constraint2 is IsmLineSegment3D)
                {
                return NetConstraint((IsmLineSegment3D)constraint2, constraint1);
                }
            if (constraint2 is IsmPoint3D)
                {
                return NetConstraint(constraint1, (IsmPoint3D)constraint2);
                }

            return ImpossiblyConstrained;
            }

        #endregion

        #region typed constraint pair routing...

        private static Object NetConstraint(
            IsmPlane3D constraint1, IsmPlane3D constraint2, IsmPoint3D referencePoint)
            {
            Double vectorTolerance = IsmTolerances.VectorTolerance;
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();

            // Parallel planes are compatible only if they coincide. The reference point is
            // projected onto each plane, and the planes coincide when the two foot points are no
            // more than 1 mm apart. For example, floor planes 0.5 mm apart keep constraint1, while
            // planes 3 mm apart are contradictory.
            if (constraint1.NearlyParallel(constraint2, vectorTolerance))
                {
                IsmPoint3D a = constraint1.ClosestPoint(referencePoint);
                IsmPoint3D b = constraint2.ClosestPoint(referencePoint);

                if (a.Distance(b) > distanceTolerance)
                    {
                    return ImpossiblyConstrained;
                    }
                return constraint1;
                }

            // Planes that are not parallel meet, and their intersection becomes the netted
            // constraint.
            return constraint1.Intersect(constraint2);
            }

        private static Object NetConstraint(IsmPlane3D constraint1, IsmLineSegment3D constraint2)
            {
            Double vectorTolerance = IsmTolerances.VectorTolerance;
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();

            // A line parallel to a plane is compatible only when it lies in the plane. Its
            // furthest distance from the plane must be within 1 mm, and the line, the narrower
            // constraint, is kept.
            if (constraint1.NearlyParallel(constraint2, vectorTolerance))
                {
                if (constraint1.FurthestDistanceFromSegment(constraint2) > distanceTolerance)
                    {
                    return ImpossiblyConstrained;
                    }
                return constraint2;
                }

            // A line that crosses the plane narrows the constraint to the intersection.
            return constraint1.IntersectLine(constraint2);
            }

        private static Object NetConstraint(IsmPlane3D constraint1, IsmPoint3D constraint2)
            {
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();
            if (constraint1.DistanceFromPoint(constraint2) > distanceTolerance)
                {
                return ImpossiblyConstrained;
                }
            // A point within 1 mm of the plane already satisfies it, so the point, the narrower
            // constraint, is kept.
            return constraint2;
            }

        private static Object NetConstraint(IsmLineSegment3D constraint1, IsmLineSegment3D constraint2)
            {
            Double vectorTolerance = IsmTolerances.VectorTolerance;
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();

            // Parallel lines are compatible only if collinear. Testing the start point of
            // constraint2 against the infinite line of constraint1 is enough, since the two are
            // parallel.
            if (constraint1.NearlyParallel(constraint2, vectorTolerance))
                {
                if (constraint1.DistanceFromLine(constraint2.StartPoint) > distanceTolerance)
                    {
                    return ImpossiblyConstrained;
                    }
                return constraint1;
                }

            // ClosestLineApproach gives the shortest segment joining the two lines. If it is no
            // longer than 1 mm, the lines meet, and the segment's start point is taken as the
            // crossing. For example, a 0.4 mm gap yields a point, while a 2 mm gap is a
            // contradiction.
            IsmLineSegment3D a = constraint1.ClosestLineApproach(constraint2);
            if (a.Length > distanceTolerance)
                {
                return ImpossiblyConstrained;
                }
            return a.StartPoint;
            }

        private static Object NetConstraint(IsmLineSegment3D constraint1, IsmPoint3D conststraint2)
            {
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();
            if (constraint1.DistanceFromLine(conststraint2) > distanceTolerance)
                {
                return ImpossiblyConstrained;
                }
            return conststraint2;
            }

        private static Object NetConstraint(IsmPoint3D constraint1, IsmPoint3D conststraint2)
            {
            Double distanceTolerance = IsmUnits.OneMmInApiUnits();
            if (constraint1.Distance(conststraint2) > distanceTolerance)
                {
                return ImpossiblyConstrained;
                }
            // Points within 1 mm of each other merge to the first point, so the earlier constraint
            // keeps priority.
            return constraint1;
            }

        #endregion

        #region internal debugging aids...

        /// <summary>
        /// Calls are removed from non-DEBUG builds, so this check costs nothing in release code and
        /// never changes the results.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_CheckValidConstraint(Object constraint)
            {
            if ((constraint == ImpossiblyConstrained) || (constraint == Unconstrained))
                {
                return;
                }

            if (false == (constraint is IsmPoint3D)
             && false == (constraint is IsmLineSegment3D)
             && false == (constraint is IsmPlane3D))
                {
                Debug.Assert(false);    // unexpected constraint type (should be a point, line or plane)
                }
            }

        #endregion

        #region fields...

        /// <summary>
        /// Plain object instances with no state: their reference identity is all that matters.
        /// </summary>
        private static Object s_unconstrained        = new Object();
        private static Object s_impossiblyConstrained = new Object();

        #endregion
        }
    }
