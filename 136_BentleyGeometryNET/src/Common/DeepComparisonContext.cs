/*
 * Compares two geometry trees by double dispatch. The B-side node is pushed on a stack, the A-side
 * node dispatches itself to this handler, and the DDHandle override for A's type takes its
 * counterpart from the top of the stack and checks that it has the same interface type. In field
 * mode the handler also compares values within an absolute tolerance and recurses into child
 * geometry through the same push, dispatch and pop cycle. ReportError only counts mismatches, and
 * a nonzero count marks the context as aborted; handlers and element loops check that flag to stop
 * early. A comparison starts through AreSameStructure or AreSameStructureAndCoordinates, which
 * reset the count and set the mode before the first dispatch.
 */
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Holds the state of one comparison: the error count, the field mode, the tolerance and the
    /// stack of counterpart nodes. Two interleaved comparisons on one instance would share the same
    /// stack and count, so a nested comparison would see the other's counterparts and errors.
    /// </summary>
    public class DeepComparisonContext : NullDDHandler
        {
        /// <summary>
        /// Number of mismatches reported since the last ResetErrors. Any value above zero makes
        /// Aborted true. Compare(IGeometry) reads it before and after a nested dispatch to learn
        /// whether that subtree added errors.
        /// </summary>
        private int     m_numErrors;
        /// <summary>
        /// When false, every DDHandle stops after its type check, so no values are read and no
        /// children are visited.
        /// </summary>
        private bool    m_compareFields;
        /// <summary>
        /// Absolute tolerance for every numeric, angle, point, vector, transform and placement
        /// comparison in this class; the constructor sets 1.0e-8.
        /// </summary>
        private double  m_coordinateTolerance;
        private double  m_radiansTolerance;
        /// <summary>
        /// Stack of B-side nodes. The top is the node that the running DDHandle compares its A-side
        /// argument against. Compare(IGeometry) pushes before a dispatch and pops after it, so the
        /// depth follows the nesting depth of the recursion.
        /// </summary>
        private List<Object> m_stack;

        /// <summary>
        /// Report a comparison error.  Errors are ignored except that the processing terminates
        /// at the first error.
        /// </summary>
        public void ReportError (string description)
            {
            // Only the count changes. The description is not stored, so a caller learns whether
            // the trees differ but not where.
            m_numErrors++;
            }
        /// <summary>
        /// Query if the comparison has failed.
        /// </summary>
        public bool Aborted {get {return m_numErrors > 0;}}
        /// <summary>
         /// Reset the number of errors to zero in preparation for a new comparison.
        /// </summary>
        public void ResetErrors () {m_numErrors = 0;}

        /// <summary>
        /// Set by both public entry points and left set afterwards. Changing it in the middle of a
        /// comparison affects every handler that runs after the change.
        /// </summary>
        public bool CompareFields
            {
            get { return m_compareFields; }
            set { m_compareFields = value; }
            }

        /// <summary>
        /// Replacing this before a comparison widens or narrows every tolerance test. For example,
        /// 1.0e-3 would accept two doubles that differ by 0.0005 and reject two that differ by
        /// 0.002.
        /// </summary>
        public double CoordinateTolerance
            {
            get { return m_coordinateTolerance; }
            set { m_coordinateTolerance = value; }
            }

        /// <summary>
        /// Returns null on an empty stack. A handler then finds no counterpart: its as-cast yields
        /// null and it reports a type mismatch.
        /// </summary>
        public Object Peek()
            {
            if (m_stack.Count == 0)
                return null;

            return m_stack [m_stack.Count - 1];
            }

        /// <summary>
        /// Must be paired with a Pop after the dispatch. Without the Pop, a stale counterpart stays
        /// on top for every later handler at the parent level.
        /// </summary>
        public void Push (Object value)
            {
            m_stack.Add (value);
            }

        /// <summary>
        /// A Pop on an empty stack does nothing, so an extra Pop is silently ignored rather than
        /// throwing.
        /// </summary>
        public void Pop()
            {
            if (m_stack.Count > 0)
                m_stack.RemoveAt(m_stack.Count - 1);
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public DeepComparisonContext (bool compareFields)
            {
            // The stack starts empty, so a handler dispatched before any Push sees a null
            // counterpart and reports a mismatch.
            m_stack = new List<Object>();
            m_compareFields = compareFields;
            // Default absolute tolerance for all value tests; the CoordinateTolerance property can
            // replace it before a comparison.
            m_coordinateTolerance = 1.0e-8;
            m_radiansTolerance = Geometry.SmallAngle;
            }

        /// <summary>
        /// Exact equality. A mismatch adds one error and returns false. Callers mostly ignore the
        /// result; they read Aborted instead.
        /// </summary>
        bool Compare (bool valueA, bool valueB)
            {
            if (valueA != valueB)
                {
                ReportError("bool");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Used for element counts throughout the handlers. Each element loop runs only when this
        /// returns true, so a count mismatch adds a single error and skips that list's per-element
        /// comparison entirely.
        /// </summary>
        bool Compare (int valueA, int valueB)
            {
            if (valueA != valueB)
                {
                ReportError("bool");
                return false;
                }

            return true;
            }

        /// <summary>
        /// The strict bound means that, with tolerance 1.0e-8, a difference of exactly 1.0e-8 fails
        /// here, while the point, vector and transform overloads below use &lt;= and would accept
        /// it.
        /// </summary>
        bool Compare (double valueA, double valueB)
            {
            // Written as a negated less-than so that a NaN difference counts as a mismatch: every
            // comparison with NaN is false, and negation turns that into an error.
            if (!(Math.Abs (valueA - valueB) < m_coordinateTolerance))
                {
                ReportError("double");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Angles are compared by their Radians values against the same absolute tolerance used for
        /// lengths, with the same strict bound and NaN handling as the double overload. For
        /// example, 0 and 2π radians differ by about 6.28 and fail, even though they give the same
        /// direction.
        /// </summary>
        bool Compare (Angle valueA, Angle valueB)
            {
            if (!(Math.Abs (valueA.Radians - valueB.Radians) < m_coordinateTolerance))
                {
                ReportError("Angle");
                return false;
                }

            return true;
            }

        /// <summary>
        /// MaxAbsDiff turns the pair into a single value that is tested against the tolerance. The
        /// negated &lt;= also treats a NaN result as a mismatch.
        /// </summary>
        bool Compare (DPoint3d valueA, DPoint3d valueB)
            {
            if (!(valueA.MaxAbsDiff (valueB) <= m_coordinateTolerance))
                {
                ReportError("DPoint3d");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Same inclusive tolerance test as for points, applied to direction or offset vectors. Two
        /// vectors that are parallel but have different lengths therefore fail.
        /// </summary>
        bool Compare (DVector3d valueA, DVector3d valueB)
            {
            if (!(valueA.MaxAbsDiff (valueB) <= m_coordinateTolerance))
                {
                ReportError("DVector3d");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Two-dimensional counterpart of the vector test, using the same inclusive bound.
        /// </summary>
        bool Compare (DVector2d valueA, DVector2d valueB)
            {
            if (!(valueA.MaxAbsDiff (valueB) <= m_coordinateTolerance))
                {
                ReportError("DVector2d");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Transforms are tested through their own MaxAbsDiff against the coordinate tolerance,
        /// inclusive at the bound.
        /// </summary>
        bool Compare (DTransform3d valueA, DTransform3d valueB)
            {
            if (!(valueA.MaxAbsDiff (valueB) <= m_coordinateTolerance))
                {
                ReportError("DTransform3d");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Enum values must match exactly; no tolerance applies.
        /// </summary>
        bool Compare (LoopType valueA, LoopType valueB)
            {
            if (valueA != valueB)
                {
                ReportError("LoopType");
                return false;
                }

            return true;
            }

        /// <summary>
        /// Placements are compared through their normalized frames, so two placements stored
        /// differently but giving the same frame within tolerance match. A null placement on either
        /// side is an error, and so is a frame that GetNormalizedFrame cannot produce. Unlike child
        /// geometry, two null placements do not match.
        /// </summary>
        bool Compare (IPlacement valueA, IPlacement valueB)
            {
            DTransform3d frameA, frameB;

            // The && operators evaluate left to right, so frameB is requested only when A is
            // non-null and normalizable, and the frames are compared only when all four conditions
            // hold.
            if ((null != valueA) && valueA.GetNormalizedFrame (out frameA) &&
                (null != valueB) && valueB.GetNormalizedFrame (out frameB))
                {
                if (frameA.MaxAbsDiff (frameB) <= m_coordinateTolerance)
                    return true;
                }

            ReportError("Placement");
            return false;
            }

        bool Compare (string valueA, string valueB)
            {
            // string.Compare with ignoreCase set to true matches case-insensitively under the
            // current culture, so "Arial" and "ARIAL" match. A null on either side, including both
            // null, is an error.
            if ((null != valueA) && (null != valueB) && 0 == string.Compare (valueA, valueB, true))
                return true;

            ReportError("String");
            return false;
            }

        /// <summary>
        /// Compares one pair of child geometries by recursion. It returns false when this subtree
        /// added any error, and it adds one summary error of its own in that case.
        /// </summary>
        bool Compare (IGeometry geometryA, IGeometry geometryB)
            {
            // Two absent children are treated as equal, so optional sub-geometry missing on both
            // sides passes.
            if (null == geometryA && null == geometryB)
                return true;

            // Exactly one side is null here, so the structures differ.
            if (null == geometryA || null == geometryB)
                {
                ReportError("IGeometry one null");
                return false;
                }

            // Snapshot of the count, used after the dispatch to detect errors raised anywhere
            // inside the subtree.
            int numErrors = m_numErrors;

            // B must be on top before the dispatch, because the handler for A's type finds its
            // counterpart only through Peek.
            Push (geometryB);
            // Calls back into the DDHandle override for A's concrete type. That override may come
            // back here for its own children, and each of them pushes and pops its own
            // counterpart.
            geometryA.DispatchToDDHandler (this);
            // Restores the parent's counterpart as the top of the stack, so the parent's remaining
            // fields are compared against the right node.
            Pop();

            // If the context was already aborted on entry, the child handler returns at once, the
            // count does not change and this returns true. The overall verdict therefore comes
            // from Aborted, not from this return value alone.
            if (m_numErrors == numErrors)
                return true;

            // A failing subtree adds one more error at each enclosing level. For example, a group
            // whose line segment has a wrong start point counts three errors: one for the point,
            // one when the member's Compare returns, and one when the top-level Compare returns.
            ReportError("IGeometry");
            return false;
            }

        /// <summary>
        /// Do a deeper comparison: just check for same structure.
        /// </summary>
        public bool AreSameStructure (IGeometry geometryA, IGeometry geometryB)
            {
            // Clears any count left from an earlier comparison; otherwise Aborted would already be
            // true and every handler would return at once.
            ResetErrors();
            CompareFields = false;
            return Compare (geometryA, geometryB);
            }

        /// <summary>
        /// Do a deeper comparison: check for same structure and same coordinates.
        /// </summary>
        public bool AreSameStructureAndCoordinates (IGeometry geometryA, IGeometry geometryB)
            {
            // Starts from a zero count so that errors from an earlier comparison do not abort this
            // one before it begins.
            ResetErrors();
            CompareFields = true;
            return Compare (geometryA, geometryB);
            }

        /// <summary>
        /// Every handler below follows the same steps: return if already aborted, take the
        /// counterpart from the top of the stack, report a mismatch if it lacks the same interface,
        /// and only in field mode extract matching values from both sides and compare them in
        /// pairs. For a line segment, the two endpoints are compared with the point tolerance.
        /// </summary>
        public override void DDHandle (ILineSegment geometryA)
            {
            // Once any error is counted, nested and later sibling handlers do nothing. This is how
            // the comparison stops at the first difference.
            if (Aborted)
                return;

            // The counterpart was pushed by Compare(IGeometry) just before A was dispatched.
            Object objectB = Peek();
            // The as-cast yields null both when the top is a different type and when the stack is
            // empty, and both cases are reported the same way.
            ILineSegment geometryB = objectB as ILineSegment;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d startA, startB, endA, endB;

                geometryA.GetLineSegment (out startA, out endA);
                geometryB.GetLineSegment (out startB, out endB);

                // Both endpoints are compared even if the first one fails, and each failure adds
                // its own error. The comparison is by position, so a segment with its ends swapped
                // does not match.
                Compare (startA, startB);
                Compare (endA, endB);
                }
            }

        /// <summary>
        /// An arc matches when placement, radius, start angle and sweep angle all agree within
        /// tolerance. The angles are compared numerically, so an arc starting at 0 with sweep 2π
        /// fails against one starting at π with sweep 2π, although both trace the full circle.
        /// </summary>
        public override void DDHandle (ICircularArc geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICircularArc geometryB = objectB as ICircularArc;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double radiusA, radiusB;
                Angle arcStartA, arcStartB, arcSweepA, arcSweepB;

                geometryA.GetCircularArc (out placementA, out radiusA, out arcStartA, out arcSweepA);
                geometryB.GetCircularArc (out placementB, out radiusB, out arcStartB, out arcSweepB);

                // A null or non-normalizable placement on either arc counts as an error through
                // the placement overload.
                Compare (placementA, placementB);
                Compare (radiusA, radiusB);
                Compare (arcStartA, arcStartB);
                Compare (arcSweepA, arcSweepB);
                }
            }

        /// <summary>
        /// Nine values are read from each box and compared in a fixed order. Origins and unit
        /// vectors use the point and vector tests, the four lengths use the strict double test, and
        /// the cap flags must be equal.
        /// </summary>
        public override void DDHandle (IDgnBox geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnBox geometryB = objectB as IDgnBox;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d baseOriginA, baseOriginB;
                DPoint3d topOriginA, topOriginB;
                DVector3d baseXUnitA, baseXUnitB;
                DVector3d upUnitA, upUnitB;
                double baseXA, baseXB;
                double baseYA, baseYB;
                double topXA, topXB;
                double topYA, topYB;
                bool capA, capB;

                // Both boxes are read in full before any comparison, so the Get calls run even
                // when the values later differ.
                geometryA.GetDgnBox (out baseOriginA, out topOriginA, out baseXUnitA, out upUnitA,out baseXA, out baseYA, out topXA, out topYA, out capA);
                geometryB.GetDgnBox (out baseOriginB, out topOriginB, out baseXUnitB, out upUnitB, out baseXB, out baseYB, out topXB, out topYB, out capB);

                Compare (baseOriginA, baseOriginB);
                Compare (topOriginA, topOriginB);
                Compare (baseXUnitA, baseXUnitB);
                Compare (upUnitA, upUnitB);
                Compare (baseXA, baseXB);
                Compare (baseYA, baseYB);
                Compare (topXA, topXB);
                Compare (topYA, topYB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// The centre, the east and north vectors, both radii, the latitude range and the cap flag
        /// are compared separately. A sphere described with differently oriented axis vectors
        /// therefore fails even when its radii and centre agree.
        /// </summary>
        public override void DDHandle (IDgnSphere geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnSphere geometryB = objectB as IDgnSphere;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d centerA, centerB;
                DVector3d eastA, eastB;
                DVector3d northA, northB;
                double radiusXA, radiusXB;
                double radiusZA, radiusZB;
                Angle startLatitudeA, startLatitudeB;
                Angle sweepLatitudeA, sweepLatitudeB;
                bool capA, capB;

                // The out parameters are filled in the same order for both spheres, which keeps
                // each later pairwise Compare aligned.
                geometryA.GetDgnSphere (out centerA, out eastA, out northA, out radiusXA, out radiusZA, out startLatitudeA, out sweepLatitudeA, out capA);
                geometryB.GetDgnSphere (out centerB, out eastB, out northB, out radiusXB, out radiusZB, out startLatitudeB, out sweepLatitudeB, out capB);

                Compare (centerA, centerB);
                Compare (eastA, eastB);
                Compare (northA, northB);
                Compare (radiusXA, radiusXB);
                Compare (radiusZA, radiusZB);
                Compare (startLatitudeA, startLatitudeB);
                Compare (sweepLatitudeA, sweepLatitudeB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// Centre and apex use the point test and the two axis vectors use the vector test. Radius
        /// and scale are plain doubles with the strict tolerance bound, and the cap flag must be
        /// equal.
        /// </summary>
        public override void DDHandle (IDgnCone geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnCone geometryB = objectB as IDgnCone;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d centerA, centerB;
                DPoint3d apexA, apexB;
                DVector3d vectorX_A, vectorX_B;
                DVector3d vectorY_A, vectorY_B;
                double radiusA, radiusB;
                double scaleA, scaleB;
                bool capA, capB;

                geometryA.GetDgnCone (out centerA, out apexA, out vectorX_A, out vectorY_A, out radiusA, out scaleA, out capA);
                geometryB.GetDgnCone (out centerB, out apexB, out vectorX_B, out vectorY_B, out radiusB, out scaleB, out capB);

                Compare (centerA, centerB);
                Compare (apexA, apexB);
                Compare (vectorX_A, vectorX_B);
                Compare (vectorY_A, vectorY_B);
                Compare (radiusA, radiusB);
                Compare (scaleA, scaleB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// The torus is compared through its centre, two axis vectors, major and minor radii, sweep
        /// angle and cap flag. The sweep is an angle, so a difference of a full turn counts as a
        /// mismatch.
        /// </summary>
        public override void DDHandle (IDgnTorusPipe geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnTorusPipe geometryB = objectB as IDgnTorusPipe;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d centerA, centerB;
                DVector3d vectorX_A, vectorX_B;
                DVector3d vectorY_A, vectorY_B;
                double majorRadiusA, majorRadiusB;
                double minorRadiusA, minorRadiusB;
                Angle  sweepAngleA, sweepAngleB;
                bool capA, capB;

                geometryA.GetDgnTorusPipe (out centerA, out vectorX_A, out vectorY_A, out majorRadiusA, out minorRadiusA, out sweepAngleA, out capA);
                geometryB.GetDgnTorusPipe (out centerB, out vectorX_B, out vectorY_B, out majorRadiusB, out minorRadiusB, out sweepAngleB, out capB);

                Compare (centerA, centerB);
                Compare (vectorX_A, vectorX_B);
                Compare (vectorY_A, vectorY_B);
                Compare (majorRadiusA, majorRadiusB);
                Compare (minorRadiusA, minorRadiusB);
                Compare (sweepAngleA, sweepAngleB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// Size and offset are held as DPoint3d, so they use the inclusive point tolerance rather
        /// than the strict double test.
        /// </summary>
        public override void DDHandle (IBlock geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IBlock geometryB = objectB as IBlock;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                DPoint3d sizeA, sizeB;
                DPoint3d offsetA, offsetB;
                bool capA, capB;

                geometryA.GetBlock (out placementA, out  sizeA, out offsetA, out capA);
                geometryB.GetBlock (out placementB, out  sizeB, out offsetB, out capB);

                Compare (placementA, placementB);
                Compare (sizeA, sizeB);
                Compare (offsetA, offsetB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// The placement is compared through its normalized frame, then the base radius, top
        /// radius, height and cap flag. A cone stored upside down, with its radii swapped, does not
        /// match.
        /// </summary>
        public override void DDHandle (ICircularCone geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICircularCone geometryB = objectB as ICircularCone;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double base_radiusA, base_radiusB;
                double top_radiusA, top_radiusB;
                double heightA, heightB;
                bool capA, capB;

                geometryA.GetCircularCone (out placementA, out base_radiusA, out top_radiusA, out heightA, out capA);
                geometryB.GetCircularCone (out placementB, out base_radiusB, out top_radiusB, out heightB, out capB);

                Compare (placementA, placementB);
                Compare (base_radiusA, base_radiusB);
                Compare (top_radiusA, top_radiusB);
                Compare (heightA, heightB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// A cylinder matches when its placement frame, base radius, height and cap flag agree.
        /// </summary>
        public override void DDHandle (ICircularCylinder geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICircularCylinder geometryB = objectB as ICircularCylinder;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double baseRadiusA, baseRadiusB;
                double heightA, heightB;
                bool capA, capB;

                geometryA.GetCircularCylinder (out placementA, out  baseRadiusA, out  heightA, out capA);
                geometryB.GetCircularCylinder (out placementB, out  baseRadiusB, out  heightB, out capB);

                Compare (placementA, placementB);
                Compare (baseRadiusA, baseRadiusB);
                Compare (heightA, heightB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// Only the placement frame and the radius are compared; a disk has no cap flag or height.
        /// </summary>
        public override void DDHandle (ICircularDisk geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICircularDisk geometryB = objectB as ICircularDisk;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double radiusA, radiusB;

                geometryA.GetCircularDisk (out placementA, out  radiusA);
                geometryB.GetCircularDisk (out placementB, out  radiusB);

                Compare (placementA, placementB);
                Compare (radiusA, radiusB);
                }
            }

        /// <summary>
        /// A single point compared with the inclusive point tolerance.
        /// </summary>
        public override void DDHandle (ICoordinate geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICoordinate geometryB = objectB as ICoordinate;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d pointA, pointB;

                geometryA.GetCoordinate (out pointA);
                geometryB.GetCoordinate (out pointB);

                Compare (pointA, pointB);
                }
            }

        /// <summary>
        /// Like the circular arc, but with separate major and minor radii. Swapping the radii while
        /// rotating the placement by 90 degrees describes the same curve but fails here, because
        /// the values are compared as stored.
        /// </summary>
        public override void DDHandle (IEllipticArc geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IEllipticArc geometryB = objectB as IEllipticArc;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double majorRadiusA, majorRadiusB;
                double minorRadiusA, minorRadiusB;
                Angle arcStartA, arcStartB;
                Angle arcSweepA, arcSweepB;

                geometryA.GetEllipticArc (out placementA, out majorRadiusA, out minorRadiusA, out arcStartA, out arcSweepA);
                geometryB.GetEllipticArc (out placementB, out majorRadiusB, out minorRadiusB, out arcStartB, out arcSweepB);

                Compare (placementA, placementB);
                Compare (majorRadiusA, majorRadiusB);
                Compare (minorRadiusA, minorRadiusB);
                Compare (arcStartA, arcStartB);
                Compare (arcSweepA, arcSweepB);
                }
            }

        /// <summary>
        /// The placement and both radii are compared; no angular range is involved.
        /// </summary>
        public override void DDHandle (IEllipticDisk geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IEllipticDisk geometryB = objectB as IEllipticDisk;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double  majorRadiusA, majorRadiusB;
                double  minorRadiusA, minorRadiusB;

                geometryA.GetEllipticDisk (out placementA, out majorRadiusA, out minorRadiusA);
                geometryB.GetEllipticDisk (out placementB, out majorRadiusB, out minorRadiusB);

                Compare (placementA, placementB);
                Compare (majorRadiusA, majorRadiusB);
                Compare (minorRadiusA, minorRadiusB);
                }
            }

        /// <summary>
        /// The font style and the text go through the case-insensitive string overload, so "Abc"
        /// and "ABC" match, while a null font style or text on either side counts as an error.
        /// Width and height use the strict double test, and the character count must be equal.
        /// </summary>
        public override void DDHandle (ISingleLineText geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISingleLineText geometryB = objectB as ISingleLineText;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement    placementA, placementB;
                string        fontStyleA, fontStyleB;
                string        stringA, stringB;
                double        widthA, widthB;
                double        heightA, heightB;
                int           nCharsA, nCharsB;

                geometryA.GetSingleLineText (out placementA, out fontStyleA, out stringA, out widthA, out heightA, out nCharsA);
                geometryB.GetSingleLineText (out placementB, out fontStyleB, out stringB, out widthB, out heightB, out nCharsB);

                Compare (placementA, placementB);
                Compare (fontStyleA, fontStyleB);
                Compare (stringA, stringB);
                Compare (widthA, widthB);
                Compare (heightA, heightB);
                Compare (nCharsA, nCharsB);
                }
            }

        /// <summary>
        /// The base is described by a placement and the top by a free point, so the top centre uses
        /// the point test while the base uses the frame test.
        /// </summary>
        public override void DDHandle (ISkewedCone geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISkewedCone geometryB = objectB as ISkewedCone;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                DPoint3d topCenterA, topCenterB;
                double baseRadiusA, baseRadiusB;
                double topRadiusA, topRadiusB;
                bool capA, capB;

                geometryA.GetSkewedCone (out placementA, out topCenterA, out baseRadiusA, out topRadiusA, out capA);
                geometryB.GetSkewedCone (out placementB, out topCenterB, out baseRadiusB, out topRadiusB, out capB);

                Compare (placementA, placementB);
                Compare (topCenterA, topCenterB);
                Compare (baseRadiusA, baseRadiusB);
                Compare (topRadiusA, topRadiusB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// The placement frame and the radius are compared. With the default tolerance, radii of
        /// 2.0 and 2.0 + 5.0e-9 match, while 2.0 and 2.00000002 do not.
        /// </summary>
        public override void DDHandle (ISphere geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISphere geometryB = objectB as ISphere;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double radiusA, radiusB;

                geometryA.GetSphere (out placementA, out radiusA);
                geometryB.GetSphere (out placementB, out radiusB);

                Compare (placementA, placementB);
                Compare (radiusA, radiusB);
                }
            }
        /// <summary>
        /// This torus is placed by a frame rather than by explicit vectors, and also carries a
        /// start angle, so both angles are compared numerically along with both radii and the cap
        /// flag.
        /// </summary>
        public override void DDHandle (ITorusPipe geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ITorusPipe geometryB = objectB as ITorusPipe;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                IPlacement placementA, placementB;
                double majorRadiusA, majorRadiusB;
                double minorRadiusA, minorRadiusB;
                Angle startAngleA, startAngleB;
                Angle sweepAngleA, sweepAngleB;
                bool capA, capB;

                geometryA.GetTorusPipe (out placementA, out majorRadiusA, out minorRadiusA, out startAngleA, out sweepAngleA , out capA);
                geometryB.GetTorusPipe (out placementB, out majorRadiusB, out minorRadiusB, out startAngleB, out sweepAngleB, out capB);

                Compare (placementA, placementB);
                Compare (majorRadiusA, majorRadiusB);
                Compare (minorRadiusA, minorRadiusB);
                Compare (startAngleA, startAngleB);
                Compare (sweepAngleA, sweepAngleB);
                Compare (capA, capB);
                }
            }

        /// <summary>
        /// The anchor point and the direction vector are compared separately, with the inclusive
        /// tolerance for each.
        /// </summary>
        public override void DDHandle (IVector geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IVector geometryB = objectB as IVector;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                DPoint3d pointA, pointB;
                DVector3d vectorA, vectorB;

                geometryA.GetVector (out pointA, out vectorA);
                geometryB.GetVector (out pointB, out vectorB);

                Compare (pointA, pointB);
                Compare (vectorA, vectorB);
                }
            }

        /// <summary>
        /// Eight parallel lists are compared: coordinates, parameters, normals and colours, each
        /// with its own index list. Each list's count is checked first, and its elements are walked
        /// only when the counts agree. After a count mismatch, later counts are still compared and
        /// may add errors, but their element loops do not run because Aborted is then true.
        /// </summary>
        public override void DDHandle (IIndexedMesh geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IIndexedMesh geometryB = objectB as IIndexedMesh;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                // Equal counts mean both enumerations run out together, so the paired MoveNext
                // calls below stay in step.
                if (Compare (geometryA.GetCoordCount(), geometryB.GetCoordCount()))
                    {
                    IEnumerable<DPoint3d> coordsA = geometryA.Coords();
                    IEnumerable<DPoint3d> coordsB = geometryB.Coords();

                    IEnumerator<DPoint3d> enumeratorA = coordsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = coordsB.GetEnumerator();
                    // The loop stops at the first error. Because && evaluates left to right,
                    // neither enumerator advances once the context is aborted, and B does not
                    // advance after A is exhausted.
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d pointA = enumeratorA.Current;
                        DPoint3d pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }

                // Index lists use the exact integer comparison; a single differing index stops the
                // walk.
                if (Compare (geometryA.GetCoordIndexCount(), geometryB.GetCoordIndexCount()))
                    {
                    IEnumerable<int> indicesA = geometryA.CoordIndexs();
                    IEnumerable<int> indicesB = geometryB.CoordIndexs();

                    IEnumerator<int> enumeratorA = indicesA.GetEnumerator();
                    IEnumerator<int> enumeratorB = indicesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        int indexA = enumeratorA.Current;
                        int indexB = enumeratorB.Current;
                        Compare (indexA, indexB);
                        }
                    }

                if (Compare (geometryA.GetParamCount(), geometryB.GetParamCount()))
                    {
                    IEnumerable<DPoint2d> paramsA = geometryA.Params();
                    IEnumerable<DPoint2d> paramsB = geometryB.Params();

                    IEnumerator<DPoint2d> enumeratorA = paramsA.GetEnumerator();
                    IEnumerator<DPoint2d> enumeratorB = paramsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint2d paramA = enumeratorA.Current;
                        DPoint2d paramB = enumeratorB.Current;
                        // Parameters are cast to DPoint3d so that the point overload and its
                        // inclusive tolerance compare them.
                        Compare ((DPoint3d) paramA, (DPoint3d) paramB);
                        }
                    }

                if (Compare (geometryA.GetParamIndexCount(), geometryB.GetParamIndexCount()))
                    {
                    IEnumerable<int> indicesA = geometryA.ParamIndexs();
                    IEnumerable<int> indicesB = geometryB.ParamIndexs();

                    IEnumerator<int> enumeratorA = indicesA.GetEnumerator();
                    IEnumerator<int> enumeratorB = indicesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        int indexA = enumeratorA.Current;
                        int indexB = enumeratorB.Current;
                        Compare (indexA, indexB);
                        }
                    }

                // Normals are compared one by one with the vector tolerance, in stored order.
                if (Compare (geometryA.GetNormalCount(), geometryB.GetNormalCount()))
                    {
                    IEnumerable<DVector3d> normalsA = geometryA.Normals();
                    IEnumerable<DVector3d> normalsB = geometryB.Normals();

                    IEnumerator<DVector3d> enumeratorA = normalsA.GetEnumerator();
                    IEnumerator<DVector3d> enumeratorB = normalsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DVector3d normalA = enumeratorA.Current;
                        DVector3d normalB = enumeratorB.Current;
                        Compare (normalA, normalB);
                        }
                    }

                if (Compare (geometryA.GetNormalIndexCount(), geometryB.GetNormalIndexCount()))
                    {
                    IEnumerable<int> indicesA = geometryA.NormalIndexs();
                    IEnumerable<int> indicesB = geometryB.NormalIndexs();

                    IEnumerator<int> enumeratorA = indicesA.GetEnumerator();
                    IEnumerator<int> enumeratorB = indicesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        int indexA = enumeratorA.Current;
                        int indexB = enumeratorB.Current;
                        Compare (indexA, indexB);
                        }
                    }

                if (Compare (geometryA.GetColorCount(), geometryB.GetColorCount()))
                    {
                    // Colours are held as DVector3d, so each colour uses the same vector tolerance
                    // as the geometry.
                    IEnumerable<DVector3d> colorsA = geometryA.Colors();
                    IEnumerable<DVector3d> colorsB = geometryB.Colors();

                    IEnumerator<DVector3d> enumeratorA = colorsA.GetEnumerator();
                    IEnumerator<DVector3d> enumeratorB = colorsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DVector3d colorA = enumeratorA.Current;
                        DVector3d colorB = enumeratorB.Current;
                        Compare (colorA, colorB);
                        }
                    }

                if (Compare (geometryA.GetColorIndexCount(), geometryB.GetColorIndexCount()))
                    {
                    IEnumerable<int> indicesA = geometryA.ColorIndexs();
                    IEnumerable<int> indicesB = geometryB.ColorIndexs();

                    IEnumerator<int> enumeratorA = indicesA.GetEnumerator();
                    IEnumerator<int> enumeratorB = indicesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        int indexA = enumeratorA.Current;
                        int indexB = enumeratorB.Current;
                        Compare (indexA, indexB);
                        }
                    }
                }
            }

        /// <summary>
        /// Patches are compared in order by recursing through Compare(IGeometry), so the same
        /// patches listed in a different order do not match.
        /// </summary>
        public override void DDHandle (IAdjacentSurfacePatches geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IAdjacentSurfacePatches geometryB = objectB as IAdjacentSurfacePatches;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetPatchCount(), geometryB.GetPatchCount()))
                    {
                    IEnumerable<ISurfacePatch> patchsA = geometryA.Patchs();
                    IEnumerable<ISurfacePatch> patchsB = geometryB.Patchs();

                    IEnumerator<ISurfacePatch> enumeratorA = patchsA.GetEnumerator();
                    IEnumerator<ISurfacePatch> enumeratorB = patchsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISurfacePatch patchA = enumeratorA.Current;
                        ISurfacePatch patchB = enumeratorB.Current;
                        // Each patch pair runs the full push, dispatch and pop cycle, so its own
                        // type check and fields are compared as well.
                        Compare (patchA, patchB);
                        }
                    }
                }
            }

        /// <summary>
        /// Order and closure are compared first, then the control points, weights and knots, each
        /// list walked only when its counts agree. Knots use the strict double test, so the knot
        /// vectors [0,0,1,1] and [0,0,2,2] fail even though they parameterize the same curve shape.
        /// </summary>
        public override void DDHandle (IBsplineCurve geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IBsplineCurve geometryB = objectB as IBsplineCurve;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                // Order and closure are compared by whichever overload matches their types, and
                // the results are not used to skip the list checks below.
                Compare (geometryA.GetOrder(), geometryB.GetOrder());
                Compare (geometryA.GetClosed(), geometryB.GetClosed());

                if (Compare (geometryA.GetControlPointCount(), geometryB.GetControlPointCount()))
                    {
                    IEnumerable<DPoint3d> controlPointsA = geometryA.ControlPoints();
                    IEnumerable<DPoint3d> controlPointsB = geometryB.ControlPoints();

                    IEnumerator<DPoint3d> enumeratorA = controlPointsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = controlPointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d controlPointA = enumeratorA.Current;
                        DPoint3d controlPointB = enumeratorB.Current;
                        Compare (controlPointA, controlPointB);
                        }
                    }

                if (Compare (geometryA.GetWeightCount(), geometryB.GetWeightCount()))
                    {
                    IEnumerable<double> weightsA = geometryA.Weights();
                    IEnumerable<double> weightsB = geometryB.Weights();

                    IEnumerator<double> enumeratorA = weightsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = weightsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double weightA = enumeratorA.Current;
                        double weightB = enumeratorB.Current;
                        Compare (weightA, weightB);
                        }
                    }

                if (Compare (geometryA.GetKnotCount(), geometryB.GetKnotCount()))
                    {
                    IEnumerable<double> knotsA = geometryA.Knots();
                    IEnumerable<double> knotsB = geometryB.Knots();

                    IEnumerator<double> enumeratorA = knotsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = knotsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double knotA = enumeratorA.Current;
                        double knotB = enumeratorB.Current;
                        Compare (knotA, knotB);
                        }
                    }
                }
            }

        /// <summary>
        /// The U and V properties are compared separately, so a surface with its U and V directions
        /// swapped does not match. Control points are compared as one list in the order
        /// ControlPoints yields them.
        /// </summary>
        public override void DDHandle (IBsplineSurface geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IBsplineSurface geometryB = objectB as IBsplineSurface;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                // These six scalar checks all run even after an earlier one fails, each adding its
                // own error, before the list loops see Aborted.
                Compare (geometryA.GetOrderU(), geometryB.GetOrderU());
                Compare (geometryA.GetClosedU(), geometryB.GetClosedU());
                Compare (geometryA.GetNumUControlPoint(), geometryB.GetNumUControlPoint());
                Compare (geometryA.GetOrderV(), geometryB.GetOrderV());
                Compare (geometryA.GetClosedV(), geometryB.GetClosedV());
                Compare (geometryA.GetNumVControlPoint(), geometryB.GetNumVControlPoint());

                if (Compare (geometryA.GetControlPointCount(), geometryB.GetControlPointCount()))
                    {
                    IEnumerable<DPoint3d> controlPointsA = geometryA.ControlPoints();
                    IEnumerable<DPoint3d> controlPointsB = geometryB.ControlPoints();

                    IEnumerator<DPoint3d> enumeratorA = controlPointsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = controlPointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d controlPointA = enumeratorA.Current;
                        DPoint3d controlPointB = enumeratorB.Current;
                        Compare (controlPointA, controlPointB);
                        }
                    }

                if (Compare (geometryA.GetWeightCount(), geometryB.GetWeightCount()))
                    {
                    IEnumerable<double> weightsA = geometryA.Weights();
                    IEnumerable<double> weightsB = geometryB.Weights();

                    IEnumerator<double> enumeratorA = weightsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = weightsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double weightA = enumeratorA.Current;
                        double weightB = enumeratorB.Current;
                        Compare (weightA, weightB);
                        }
                    }

                // The U and V knot lists are walked independently, each only when its own count
                // matches.
                if (Compare (geometryA.GetKnotUCount(), geometryB.GetKnotUCount()))
                    {
                    IEnumerable<double> knotsA = geometryA.KnotUs();
                    IEnumerable<double> knotsB = geometryB.KnotUs();

                    IEnumerator<double> enumeratorA = knotsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = knotsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double knotA = enumeratorA.Current;
                        double knotB = enumeratorB.Current;
                        Compare (knotA, knotB);
                        }
                    }

                if (Compare (geometryA.GetKnotVCount(), geometryB.GetKnotVCount()))
                    {
                    IEnumerable<double> knotsA = geometryA.KnotVs();
                    IEnumerable<double> knotsB = geometryB.KnotVs();

                    IEnumerator<double> enumeratorA = knotsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = knotsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double knotA = enumeratorA.Current;
                        double knotB = enumeratorB.Current;
                        Compare (knotA, knotB);
                        }
                    }
                }
            }

        /// <summary>
        /// The curves of the chain are compared one by one in order, so a closed chain that starts
        /// at a different curve of the same loop fails.
        /// </summary>
        public override void DDHandle (ICurveChain geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICurveChain geometryB = objectB as ICurveChain;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetCurveCount(), geometryB.GetCurveCount()))
                    {
                    IEnumerable<IPrimitiveCurve> curvesA = geometryA.Curves();
                    IEnumerable<IPrimitiveCurve> curvesB = geometryB.Curves();

                    IEnumerator<IPrimitiveCurve> enumeratorA = curvesA.GetEnumerator();
                    IEnumerator<IPrimitiveCurve> enumeratorB = curvesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        IPrimitiveCurve curveA = enumeratorA.Current;
                        IPrimitiveCurve curveB = enumeratorB.Current;
                        // Each curve pair recurses through Compare(IGeometry), so a line compared
                        // with an arc in the same slot is reported as a type mismatch one level
                        // down.
                        Compare (curveA, curveB);
                        }
                    }
                }
            }

        /// <summary>
        /// The group's curves are compared pairwise in stored order; the group adds no fields of
        /// its own beyond the count.
        /// </summary>
        public override void DDHandle (ICurveGroup geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICurveGroup geometryB = objectB as ICurveGroup;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetCurveCount(), geometryB.GetCurveCount()))
                    {
                    IEnumerable<ICurve> curvesA = geometryA.Curves();
                    IEnumerable<ICurve> curvesB = geometryB.Curves();

                    IEnumerator<ICurve> enumeratorA = curvesA.GetEnumerator();
                    IEnumerator<ICurve> enumeratorB = curvesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ICurve curveA = enumeratorA.Current;
                        ICurve curveB = enumeratorB.Current;
                        Compare (curveA, curveB);
                        }
                    }
                }
            }

        /// <summary>
        /// The reversal flag and the referenced parent curve are compared. The parent is compared
        /// by full recursion, so two references to equal but separate curve objects match.
        /// </summary>
        public override void DDHandle (ICurveReference geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ICurveReference geometryB = objectB as ICurveReference;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetReversed(), geometryB.GetReversed());
                Compare (geometryA.GetParentCurve(), geometryB.GetParentCurve());
                }
            }

        /// <summary>
        /// Members are compared in order through the recursive geometry comparison; the group
        /// itself has no other fields.
        /// </summary>
        public override void DDHandle (IGroup geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IGroup geometryB = objectB as IGroup;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetMemberCount(), geometryB.GetMemberCount()))
                    {
                    IEnumerable<IGeometry> membersA = geometryA.Members();
                    IEnumerable<IGeometry> membersB = geometryB.Members();

                    IEnumerator<IGeometry> enumeratorA = membersA.GetEnumerator();
                    IEnumerator<IGeometry> enumeratorB = membersB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        IGeometry memberA = enumeratorA.Current;
                        IGeometry memberB = enumeratorB.Current;
                        Compare (memberA, memberB);
                        }
                    }
                }
            }

        /// <summary>
        /// The end condition and knot codes and the start and end vectors are compared by the
        /// overloads matching their types. The fit points and knots are then walked in order when
        /// their counts agree.
        /// </summary>
        public override void DDHandle (IInterpolatingCurve geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IInterpolatingCurve geometryB = objectB as IInterpolatingCurve;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetEndConditionCode(), geometryB.GetEndConditionCode());
                Compare (geometryA.GetKnotCode(), geometryB.GetKnotCode());
                Compare (geometryA.GetStartVector(), geometryB.GetStartVector());
                Compare (geometryA.GetEndVector(), geometryB.GetEndVector());

                // The fit points are compared by position in the list, so the same points in
                // reverse order fail.
                if (Compare (geometryA.GetPointCount(), geometryB.GetPointCount()))
                    {
                    IEnumerable<DPoint3d> pointsA = geometryA.Points();
                    IEnumerable<DPoint3d> pointsB = geometryB.Points();

                    IEnumerator<DPoint3d> enumeratorA = pointsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = pointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d pointA = enumeratorA.Current;
                        DPoint3d pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }

                if (Compare (geometryA.GetKnotCount(), geometryB.GetKnotCount()))
                    {
                    IEnumerable<double> knotsA = geometryA.Knots();
                    IEnumerable<double> knotsB = geometryB.Knots();

                    IEnumerator<double> enumeratorA = knotsA.GetEnumerator();
                    IEnumerator<double> enumeratorB = knotsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        double knotA = enumeratorA.Current;
                        double knotB = enumeratorB.Current;
                        Compare (knotA, knotB);
                        }
                    }
                }
            }

        /// <summary>
        /// The vertices are compared in order with the point tolerance, so the same path traced
        /// backwards does not match.
        /// </summary>
        public override void DDHandle (ILineString geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ILineString geometryB = objectB as ILineString;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetPointCount(), geometryB.GetPointCount()))
                    {
                    IEnumerable<DPoint3d> pointsA = geometryA.Points();
                    IEnumerable<DPoint3d> pointsB = geometryB.Points();

                    IEnumerator<DPoint3d> enumeratorA = pointsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = pointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d pointA = enumeratorA.Current;
                        DPoint3d pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }
                }
            }

        /// <summary>
        /// The operation name is compared case-insensitively, so "Union" equals "UNION", and then
        /// the operand members are compared in order. Swapping the operands of an order-independent
        /// operation therefore still counts as a difference.
        /// </summary>
        public override void DDHandle (IOperation geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IOperation geometryB = objectB as IOperation;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetName(), geometryB.GetName());

                if (Compare (geometryA.GetMemberCount(), geometryB.GetMemberCount()))
                    {
                    IEnumerable<IGeometry> membersA = geometryA.Members();
                    IEnumerable<IGeometry> membersB = geometryB.Members();

                    IEnumerator<IGeometry> enumeratorA = membersA.GetEnumerator();
                    IEnumerator<IGeometry> enumeratorB = membersB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        IGeometry memberA = enumeratorA.Current;
                        IGeometry memberB = enumeratorB.Current;
                        Compare (memberA, memberB);
                        }
                    }
                }
            }

        /// <summary>
        /// The loop type must match exactly, and the underlying surface is compared by recursion.
        /// The bounding curve chains are then compared pairwise in order.
        /// </summary>
        public override void DDHandle (IParametricSurfacePatch geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IParametricSurfacePatch geometryB = objectB as IParametricSurfacePatch;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetLoopType(), geometryB.GetLoopType());
                Compare (geometryA.GetSurface(), geometryB.GetSurface());

                if (Compare (geometryA.GetCurveChainCount(), geometryB.GetCurveChainCount()))
                    {
                    IEnumerable<ICurveChain> curveChainsA = geometryA.CurveChains();
                    IEnumerable<ICurveChain> curveChainsB = geometryB.CurveChains();

                    IEnumerator<ICurveChain> enumeratorA = curveChainsA.GetEnumerator();
                    IEnumerator<ICurveChain> enumeratorB = curveChainsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ICurveChain curveChainA = enumeratorA.Current;
                        ICurveChain curveChainB = enumeratorB.Current;
                        Compare (curveChainA, curveChainB);
                        }
                    }
                }
            }

        /// <summary>
        /// Each point of the chain is itself geometry, so every pair goes through the recursive
        /// comparison and its own type check.
        /// </summary>
        public override void DDHandle (IPointChain geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IPointChain geometryB = objectB as IPointChain;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetPointCount(), geometryB.GetPointCount()))
                    {
                    IEnumerable<ISinglePoint> pointsA = geometryA.Points();
                    IEnumerable<ISinglePoint> pointsB = geometryB.Points();

                    IEnumerator<ISinglePoint> enumeratorA = pointsA.GetEnumerator();
                    IEnumerator<ISinglePoint> enumeratorB = pointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISinglePoint pointA = enumeratorA.Current;
                        ISinglePoint pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }
                }
            }

        /// <summary>
        /// Members are compared in order by recursion, so a permuted point group does not match.
        /// </summary>
        public override void DDHandle (IPointGroup geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IPointGroup geometryB = objectB as IPointGroup;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetMemberCount(), geometryB.GetMemberCount()))
                    {
                    IEnumerable<IPoint> pointsA = geometryA.Members();
                    IEnumerable<IPoint> pointsB = geometryB.Members();

                    IEnumerator<IPoint> enumeratorA = pointsA.GetEnumerator();
                    IEnumerator<IPoint> enumeratorB = pointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        IPoint pointA = enumeratorA.Current;
                        IPoint pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }
                }
            }

        /// <summary>
        /// The vertices are compared in order with the point tolerance. The same polygon listed
        /// from a different starting vertex fails.
        /// </summary>
        public override void DDHandle (IPolygon geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IPolygon geometryB = objectB as IPolygon;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetPointCount(), geometryB.GetPointCount()))
                    {
                    IEnumerable<DPoint3d> pointsA = geometryA.Points();
                    IEnumerable<DPoint3d> pointsB = geometryB.Points();

                    IEnumerator<DPoint3d> enumeratorA = pointsA.GetEnumerator();
                    IEnumerator<DPoint3d> enumeratorB = pointsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        DPoint3d pointA = enumeratorA.Current;
                        DPoint3d pointB = enumeratorB.Current;
                        Compare (pointA, pointB);
                        }
                    }
                }
            }

        /// <summary>
        /// Same checks as the curve reference: the reversal flag, then the parent curve by full
        /// recursion.
        /// </summary>
        public override void DDHandle (IPrimitiveCurveReference geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IPrimitiveCurveReference geometryB = objectB as IPrimitiveCurveReference;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetReversed(), geometryB.GetReversed());
                Compare (geometryA.GetParentCurve(), geometryB.GetParentCurve());
                }
            }

        /// <summary>
        /// The definition's name is compared case-insensitively, and its geometry is compared by
        /// recursion.
        /// </summary>
        public override void DDHandle (ISharedGroupDef geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISharedGroupDef geometryB = objectB as ISharedGroupDef;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetName(), geometryB.GetName());
                Compare (geometryA.GetGeometry(), geometryB.GetGeometry());
                }
            }

        /// <summary>
        /// Only the group name and the transform are compared. The named definition is not looked
        /// up or visited, so two instances match when they name the same group, ignoring case, and
        /// their transforms agree.
        /// </summary>
        public override void DDHandle (ISharedGroupInstance geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISharedGroupInstance geometryB = objectB as ISharedGroupInstance;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetSharedGroupName(), geometryB.GetSharedGroupName());
                Compare (geometryA.GetTransform(), geometryB.GetTransform());
                }
            }

        /// <summary>
        /// The solid is judged entirely by its bounding surface, compared by recursion.
        /// </summary>
        public override void DDHandle (IShelledSolid geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IShelledSolid geometryB = objectB as IShelledSolid;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetBoundingSurface(), geometryB.GetBoundingSurface());
                }
            }

        /// <summary>
        /// The base geometry and the rail curve are each compared by recursion. If the base
        /// differs, the rail comparison returns immediately because Aborted is then set.
        /// </summary>
        public override void DDHandle (ISolidBySweptSurface geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISolidBySweptSurface geometryB = objectB as ISolidBySweptSurface;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetBaseGeometry(), geometryB.GetBaseGeometry());
                Compare (geometryA.GetRailCurve(), geometryB.GetRailCurve());
                }
            }

        /// <summary>
        /// The sections are compared in sweep order, so reversing the section list counts as a
        /// difference.
        /// </summary>
        public override void DDHandle (ISolidByRuledSweep geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISolidByRuledSweep geometryB = objectB as ISolidByRuledSweep;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetSectionCount(), geometryB.GetSectionCount()))
                    {
                    IEnumerable<ISweepable> sectionsA = geometryA.Sections();
                    IEnumerable<ISweepable> sectionsB = geometryB.Sections();

                    IEnumerator<ISweepable> enumeratorA = sectionsA.GetEnumerator();
                    IEnumerator<ISweepable> enumeratorB = sectionsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISweepable sectionA = enumeratorA.Current;
                        ISweepable sectionB = enumeratorB.Current;
                        Compare (sectionA, sectionB);
                        }
                    }
                }
            }

        /// <summary>
        /// Same section-by-section walk as the ruled solid, for the surface form.
        /// </summary>
        public override void DDHandle (ISurfaceByRuledSweep geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISurfaceByRuledSweep geometryB = objectB as ISurfaceByRuledSweep;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetSectionCount(), geometryB.GetSectionCount()))
                    {
                    IEnumerable<ISweepable> sectionsA = geometryA.Sections();
                    IEnumerable<ISweepable> sectionsB = geometryB.Sections();

                    IEnumerator<ISweepable> enumeratorA = sectionsA.GetEnumerator();
                    IEnumerator<ISweepable> enumeratorB = sectionsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISweepable sectionA = enumeratorA.Current;
                        ISweepable sectionB = enumeratorB.Current;
                        Compare (sectionA, sectionB);
                        }
                    }
                }
            }

        /// <summary>
        /// The member solids are compared pairwise in stored order by recursion.
        /// </summary>
        public override void DDHandle (ISolidGroup geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISolidGroup geometryB = objectB as ISolidGroup;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetSolidCount(), geometryB.GetSolidCount()))
                    {
                    IEnumerable<ISolid> solidsA = geometryA.Solids();
                    IEnumerable<ISolid> solidsB = geometryB.Solids();

                    IEnumerator<ISolid> enumeratorA = solidsA.GetEnumerator();
                    IEnumerator<ISolid> enumeratorB = solidsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISolid solidA = enumeratorA.Current;
                        ISolid solidB = enumeratorB.Current;
                        Compare (solidA, solidB);
                        }
                    }
                }
            }

        /// <summary>
        /// The type, both end points, both bearings, both curvatures and the attached geometry are
        /// compared. Each scalar uses the overload matching its type, and the geometry is compared
        /// by recursion.
        /// </summary>
        public override void DDHandle (ISpiral geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISpiral geometryB = objectB as ISpiral;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetSpiralType(), geometryB.GetSpiralType());
                Compare (geometryA.GetStartPoint(), geometryB.GetStartPoint());
                Compare (geometryA.GetStartBearing(), geometryB.GetStartBearing());
                Compare (geometryA.GetStartCurvature(), geometryB.GetStartCurvature());
                Compare (geometryA.GetEndPoint(), geometryB.GetEndPoint());
                Compare (geometryA.GetEndBearing(), geometryB.GetEndBearing());
                Compare (geometryA.GetEndCurvature(), geometryB.GetEndCurvature());
                Compare (geometryA.GetGeometry(), geometryB.GetGeometry());
                }
            }

        /// <summary>
        /// The base geometry and the rail curve are compared by recursion, in that order.
        /// </summary>
        public override void DDHandle (ISurfaceBySweptCurve geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISurfaceBySweptCurve geometryB = objectB as ISurfaceBySweptCurve;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetBaseGeometry(), geometryB.GetBaseGeometry());
                Compare (geometryA.GetRailCurve(), geometryB.GetRailCurve());
                }
            }

        /// <summary>
        /// The surfaces are compared pairwise in stored order by recursion.
        /// </summary>
        public override void DDHandle (ISurfaceGroup geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISurfaceGroup geometryB = objectB as ISurfaceGroup;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                if (Compare (geometryA.GetSurfaceCount(), geometryB.GetSurfaceCount()))
                    {
                    IEnumerable<ISurface> surfacesA = geometryA.Surfaces();
                    IEnumerable<ISurface> surfacesB = geometryB.Surfaces();

                    IEnumerator<ISurface> enumeratorA = surfacesA.GetEnumerator();
                    IEnumerator<ISurface> enumeratorB = surfacesB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISurface surfaceA = enumeratorA.Current;
                        ISurface surfaceB = enumeratorB.Current;
                        Compare (surfaceA, surfaceB);
                        }
                    }
                }
            }

        /// <summary>
        /// The exterior loop is compared first by recursion, then the hole loops in order when
        /// their counts agree. Holes listed in a different order fail.
        /// </summary>
        public override void DDHandle (ISurfacePatch geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ISurfacePatch geometryB = objectB as ISurfacePatch;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetExteriorLoop(), geometryB.GetExteriorLoop());

                if (Compare (geometryA.GetHoleLoopCount(), geometryB.GetHoleLoopCount()))
                    {
                    IEnumerable<ICurveChain> curveChainsA = geometryA.HoleLoops();
                    IEnumerable<ICurveChain> curveChainsB = geometryB.HoleLoops();

                    IEnumerator<ICurveChain> enumeratorA = curveChainsA.GetEnumerator();
                    IEnumerator<ICurveChain> enumeratorB = curveChainsB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ICurveChain curveChainA = enumeratorA.Current;
                        ICurveChain curveChainB = enumeratorB.Current;
                        Compare (curveChainA, curveChainB);
                        }
                    }
                }
            }

        /// <summary>
        /// The transform and the inner geometry are compared separately. A transformed line
        /// therefore does not match a plain line placed at the transformed coordinates, because the
        /// top-level types already differ.
        /// </summary>
        public override void DDHandle (ITransformedGeometry geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ITransformedGeometry geometryB = objectB as ITransformedGeometry;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetTransform(), geometryB.GetTransform());
                Compare (geometryA.GetGeometry(), geometryB.GetGeometry());
                }
            }

        /// <summary>
        /// The extrusion vector, the capped flag and the base profile are compared, the profile by
        /// recursion.
        /// </summary>
        public override void DDHandle (IDgnExtrusion geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnExtrusion geometryB = objectB as IDgnExtrusion;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetExtrusionVector(), geometryB.GetExtrusionVector());
                Compare (geometryA.GetCapped(), geometryB.GetCapped());
                Compare (geometryA.GetBaseGeometry(), geometryB.GetBaseGeometry());
                }
            }

        /// <summary>
        /// The centre, axis, sweep angle and capped flag are compared before the base profile is
        /// compared by recursion.
        /// </summary>
        public override void DDHandle (IDgnRotationalSweep geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnRotationalSweep geometryB = objectB as IDgnRotationalSweep;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetCenter(), geometryB.GetCenter());
                Compare (geometryA.GetAxis(), geometryB.GetAxis());
                Compare (geometryA.GetSweepAngle(), geometryB.GetSweepAngle());
                Compare (geometryA.GetCapped(), geometryB.GetCapped());
                Compare (geometryA.GetBaseGeometry(), geometryB.GetBaseGeometry());
                }
            }

        /// <summary>
        /// The capped flag is compared, then the contours in sweep order when their counts agree.
        /// </summary>
        public override void DDHandle (IDgnRuledSweep geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnRuledSweep geometryB = objectB as IDgnRuledSweep;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetCapped(), geometryB.GetCapped());

                if (Compare (geometryA.GetContourCount(), geometryB.GetContourCount()))
                    {
                    IEnumerable<ISweepable> contoursA = geometryA.Contours();
                    IEnumerable<ISweepable> contoursB = geometryB.Contours();

                    IEnumerator<ISweepable> enumeratorA = contoursA.GetEnumerator();
                    IEnumerator<ISweepable> enumeratorB = contoursB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        ISweepable contourA = enumeratorA.Current;
                        ISweepable contourB = enumeratorB.Current;
                        Compare (contourA, contourB);
                        }
                    }
                }
            }

        /// <summary>
        /// The spiral type, placement, bearings, radii and active fractions are compared by the
        /// overloads matching their types, then the attached geometry by recursion. An active
        /// fraction range of 0 to 1 does not match a range of 0 to 0.5 on an otherwise equal
        /// spiral.
        /// </summary>
        public override void DDHandle (ITransitionSpiral geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            ITransitionSpiral geometryB = objectB as ITransitionSpiral;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetSpiralType (), geometryB.GetSpiralType ());
                Compare (geometryA.GetPlacement (), geometryB.GetPlacement ());
                Compare (geometryA.GetStartBearing (), geometryB.GetStartBearing ());
                Compare (geometryA.GetStartRadius (), geometryB.GetStartRadius ());
                Compare (geometryA.GetEndBearing (), geometryB.GetEndBearing ());
                Compare (geometryA.GetEndRadius (), geometryB.GetEndRadius ());
                Compare (geometryA.GetActiveStartFraction (), geometryB.GetActiveStartFraction ());
                Compare (geometryA.GetActiveEndFraction(), geometryB.GetActiveEndFraction ());
                Compare (geometryA.GetGeometry(), geometryB.GetGeometry());
                }
            }

        /// <summary>
        /// The boundary type is compared first, then the members in order through the recursive
        /// geometry comparison when their counts agree.
        /// </summary>
        public override void DDHandle (IDgnCurveVector geometryA)
            {
            if (Aborted)
                return;

            Object objectB = Peek();
            IDgnCurveVector geometryB = objectB as IDgnCurveVector;

            if (geometryB == null)
                {
                ReportError ("Missmatched types");
                return;
                }

            if (m_compareFields)
                {
                Compare (geometryA.GetBoundaryType(), geometryB.GetBoundaryType());

                if (Compare (geometryA.GetMemberCount(), geometryB.GetMemberCount()))
                    {
                    IEnumerable<IDgnCurveVectorMember> membersA = geometryA.Members();
                    IEnumerable<IDgnCurveVectorMember> membersB = geometryB.Members();

                    IEnumerator<IDgnCurveVectorMember> enumeratorA = membersA.GetEnumerator();
                    IEnumerator<IDgnCurveVectorMember> enumeratorB = membersB.GetEnumerator();
                    while (!Aborted && enumeratorA.MoveNext() && enumeratorB.MoveNext())
                        {
                        IDgnCurveVectorMember memberA = enumeratorA.Current;
                        IDgnCurveVectorMember memberB = enumeratorB.Current;
                        Compare (memberA, memberB);
                        }
                    }
                }
            }
        }
}
