using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common.Test
{
    /// <summary>
    /// A class with methods to create various classes of geometry in varying configurations.
    /// This class is designed to help other classes with testing of code that accepts geometry
    /// (e.g., fitting a cylinder to a set of points, implementing a serialize/deserialize method, etc).
    /// </summary>
    internal class SampleGeometry
    {
        // selector ranges for bspline curve configurations
        private const int numInteriorSelect = 5;
        /// <summary>
        /// These four selector ranges multiply to the number of B-spline curve variants (5 * 3 * 4
        /// * 3 = 180), matching sNumIBsplineCurve and the numSelect bound in
        /// CreateCanonicalIBsplineCurve.
        /// </summary>
        private const int numOrderSelect = 4;
        private const int numWeightSelect = 3;
        private const int numKnotSelect = 3;
        /// <summary>
        /// Twelve interpolating-curve variants: 2 point counts * 3 end conditions * 2 knot
        /// conditions, the lengths of ic_pointCount, ic_endCondition and ic_knotCondition.
        /// </summary>
        private const int sNumIInterpolatingCurve = 12;
        // mesh index conventions
        private const int sBaseIndex = 1;
        /// <summary>
        /// A zero index ends a face in the index lists, which is why vertex indices must start at
        /// sBaseIndex and never be zero.
        /// </summary>
        private const int sSeparator = 0;

        /// <summary>
        /// Every Create* method builds through this factory; a Create* method that checks a factory
        /// result for null returns null, and one that does not passes the factory result straight
        /// back.
        /// </summary>
        private AbstractFactory mFactory; // remember factory given during construction of this class
        /// <summary>
        /// Keyed by delegate; delegate equality compares the target and method, so a fresh delegate
        /// over the same method on this instance finds its entry in GetCount.
        /// </summary>
        private Dictionary<D_CreateIndexedGeometry, int> mCounts; // remember the count for each "Create" method
        /// <summary>
        /// Shared starting frame for the Create* methods that use CurrentPlacement or
        /// CurrentTransform, so changing it moves or reorients all of those samples at once.
        /// </summary>
        private IPlacement mPlacement; // remember the placement to start with for various Create* calls

        /// <summary>
        /// Maps a geometry interface type to the Create* delegate that builds samples of it,
        /// letting tests choose a generator from an instance's type.
        /// </summary>
        internal Dictionary<Type, D_CreateIndexedGeometry> mCanonicalGeometryDelegateDictionary; // remember the mapping from an instance to the delegate that created it

        /// <summary>
        /// Shared by both constructors; runs after mFactory is set because the delegate tables bind
        /// to this instance's Create* methods.
        /// </summary>
        private void Init()
        {

            // current values are part of the current state
            mPlacement = new PlacementZX(DPoint3d.Zero);

            // do some other questionable initialization of non-state 'this' local variables
            InitCanonicalGeometryDelegateDictionary();

            // determine how many instances the different Create* methods will make
            mCounts = InitDelegateCounts();
        }
        
        /// <summary>
        /// Reserve sample geometry for testing. Most methods in this class can build several instances of a
        /// particular class and have a parameter that selects these different configurations.
        /// A select of -1 will yield a "primary" configuration of 0 to n. If any other select value is
        /// provided a uniquely different instance of the same type will be created.
        /// </summary>
        public SampleGeometry()
        {
            // default "initialize" this class's local variables (static or not)
            mFactory = Factory.DefaultFactory;

            // do any possibly more complex initialization of local variables
            Init();
        }

        /// <summary>
        /// Builds the variant count for each Create* delegate from the static sNum* fields; those
        /// statics are initialized before any instance exists, so every value read here is already
        /// set.
        /// </summary>
        Dictionary<D_CreateIndexedGeometry, int> InitDelegateCounts()
        {
            // Each delegate may be added only once; a second Add with an equal delegate throws
            // ArgumentException.
            Dictionary<D_CreateIndexedGeometry, int> counts = new Dictionary<D_CreateIndexedGeometry, int>();

            // Foundation Classes Create ...
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalILineSegment), sNumILineSegment);
            // Four arc variants: radius, start angle and sweep change with select, and odd selects
            // sweep clockwise.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICircularArc), sNumICircularArc);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIEllipticArc), sNumIEllipticArc);
            // Nine text variants, one per entry of sTextAdjustValues.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISingleLineText), sNumISingleLineText);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICircularDisk), sNumICircularDisk);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIEllipticDisk), sNumIEllipticDisk);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICircularCylinder), sNumICircularCylinder);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISinglePoint), sNumISinglePoint);
            // IPoint variants are the four ISinglePoint variants followed by a point chain and a
            // point group.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPoint), sNumIPoint);
            // Five primitive-curve variants: line segment, circular arc, elliptic arc, B-spline
            // curve and transition spiral.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurve), sNumIPrimitiveCurve);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnCurveVectorMember), sNumIDgnCurveVectorMember);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICurve), sNumICurve);

            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIGeometry), sNumIGeometry);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISurface), sNumISurface);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISolid), sNumISolid);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICurveChain), sNumICurveChain);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalClosedCurveChain), sNumIClosedCurveChain);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICurveReference), sNumICurveReference);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurveReference), sNumIPrimitiveCurveReference);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIParametricSurfacePatch), sNumIParametricSurfacePatch);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnCurveVector), sNumIDgnCurveVector);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIAdjacentSurfacePatches), sNumIAdjacentSurfacePatches);
            // All 180 B-spline combinations are counted, so an enumeration over this count visits
            // every pole, order, weight and knot option.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIBsplineCurve), sNumIBsplineCurve);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIBsplineSurface), sNumIBsplineSurface);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICurveGroup), sNumICurveGroup);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIGroup), sNumIGroup);
            // Six mesh variants: pairs of selects share a flat, a v-curved or a u-curved height
            // field.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIIndexedMesh), sNumIIndexedMesh);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalILineString), sNumILineString);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPointChain), sNumIPointChain);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPointGroup), sNumIPointGroup);
            // Eight polygon variants: selects 0..3 are regular polygons and 4..7 are wavy
            // many-sided outlines.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIPolygon), sNumIPolygon);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISharedGroupDef), sNumISharedGroupDef);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISharedGroupInstance), sNumISharedGroupInstance);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISolidBySweptSurface), sNumISolidBySweptSurface);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISolidByRuledSweep), sNumISolidByRuledSweep);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISolidGroup), sNumISolidGroup);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISurfaceByRuledSweep), sNumSurfaceByRuledSweep);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISurfaceBySweptCurve), sNumISurfaceBySweptCurve);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISurfaceGroup), sNumISurfaceGroup);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalITransformedGeometry), sNumITransformedGeometry);

            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISurfacePatch), sNumISurfacePatch);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIParametricSurface), sNumIParametricSurface);

            // Four block variants, matching the select values 0..3 accepted by the three-argument
            // AdjustScales.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIBlock), sNumIBlock);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnBox), sNumIDgnBox);
            // Three sphere variants, matching the select values 0..2 accepted by the two-argument
            // AdjustScales.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnSphere), sNumIDgnSphere);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnCone), sNumIDgnCone);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnTorusPipe), sNumIDgnTorusPipe);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnExtrusion), sNumIDgnExtrusion);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnRotationalSweep), sNumIDgnRotationalSweep);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIDgnRuledSweep), sNumIDgnRuledSweep);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICircularCone), sNumICircularCone);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISkewedCone), sNumISkewedCone);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISphere), sNumISphere);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalITorusPipe), sNumITorusPipe);

            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalICoordinate), sNumICoordinate);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIVector), sNumIVector);

            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalISpiral), sNumISpiral);
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalITransitionSpiral), sNumITransitionSpiral);

            // Twelve interpolating-curve variants, the product of the three selector table
            // lengths.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIInterpolatingCurve), sNumIInterpolatingCurve);

            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIShelledSolid), sNumIShelledSolid);
            // Four operation variants, one per Boolean operation name.
            counts.Add(new D_CreateIndexedGeometry(CreateCanonicalIOperation), sNumIOperation);

            return counts;
        }

        /// <summary>
        /// Gets the count of how many instances can be created by calling the provided delegate.
        /// </summary>
        /// <param name="del">identifies the creation method for which a count is required</param>
        /// <returns>number of distinct instances that can be created by the delegate</returns>
        public int GetCount(D_CreateIndexedGeometry del)
        {
            // Unregistered delegates report zero variants, so a loop over GetCount runs no
            // iterations instead of throwing.
            int count = 0;
            if (mCounts.TryGetValue(del, out count))
            {
                return count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the current placement, a data member that is set by calling SetPlacement.
        /// The placement is used as the starting point for calls that sequentially create new
        /// instances of various types of geometry.
        /// </summary>
        public IPlacement CurrentPlacement { get { return mPlacement; } }

        /// <summary>
        /// Gets the current transform, a property dependent on mPlacement being set by SetPlacement.
        /// </summary>
        public DTransform3d CurrentTransform 
        { 
            get 
            {
                DTransform3d transform;
                // The frame comes from the current placement on each read, so a later
                // SetPlacement, SetOrigin or SelectOrientation changes the transform returned
                // here.
                mPlacement.GetNormalizedFrame(out transform);
                return transform;
            }
        }

        /// <summary>
        /// Paired by index with zVectors: entry i of each gives the x and z axes of orientation i,
        /// and each pair is perpendicular (x along X with z along Z, x along Y with z along X, x
        /// along Z with z along Y).
        /// </summary>
        private DVector3d[] xVectors = new DVector3d[]{
            new DVector3d(1,0,0),
            new DVector3d(0,1,0),
            new DVector3d(0,0,1)
        };
        private DVector3d[] zVectors = new DVector3d[]{
            new DVector3d(0,0,1),
            new DVector3d(1,0,0),
            new DVector3d(0,1,0)
        };

        /// <summary>
        /// Returns the number of different orientations that can be indexed for placements.
        /// </summary>
        /// <returns></returns>
        public int NumIndexedOrientation()
        {
            // Both orientation tables have the same length, so this count is valid for either.
            return xVectors.Length;
        }

        /// <summary>
        /// Sets the placement using the provided select value to select an orientation
        /// at the current origin. No other aspect of the placement is disturbed, i.e., the scales are left unchanged.
        /// </summary>
        /// <param name="select">The select.</param>
        public void SelectOrientation(int select)
        {
            // Out-of-range select values fall back to orientation 0 rather than throwing.
            if (select < 0 || select >= xVectors.Length)
                select = 0;

            DPoint3d origin;
            DVector3d xVector, yVector;
            // Only the origin is kept; the scaled x and y vectors are read for the call's
            // signature and then dropped, so the new placement takes both axes from the tables.
            mPlacement.GetScaledXYVectors(1, 1, out origin, out xVector, out yVector);
            // PlacementZX takes the z axis before the x axis, which is why zVectors[select] comes
            // first.
            mPlacement = new PlacementZX(origin, zVectors[select], xVectors[select]);
        }

        /// <summary>
        /// Sets the origin to be used for all created placements. This origin remains fixed, i.e., all successively
        /// made placements remain passing through this point but other aspects of each placement may vary.
        /// </summary>
        /// <param name="origin">The origin.</param>
        public void SetOrigin(DPoint3d origin)
        {
            // The identity start value is overwritten by the out call on the next line.
            DTransform3d placementTransform = DTransform3d.Identity;
            mPlacement.GetNormalizedFrame(out placementTransform);

            // Keeps the current z and x axes and replaces only the origin, so a chosen orientation
            // survives an origin change.
            mPlacement = new PlacementZX(origin, placementTransform.ColumnZ, placementTransform.ColumnX);
        }

        /// <summary>
        /// Sets the placement to be used for the initial placement in subsequent calls that create
        /// new placements that accompany the creation of new geometry instances.
        /// </summary>
        /// <param name="placement">the new current placement</param>
        public void SetPlacement(IPlacement placement)
        {
            // The placement reference is stored as given, and a null placement makes
            // CurrentTransform and the placement-based Create* methods fail on their next use.
            mPlacement = placement;
        }

        /// <summary>
        /// A variation of the default constructor, but which takes a specific Factory as a method parameter rather
        /// than just using the static DefaultFactory.
        /// </summary>
        /// <param name="factory">a Factory (abstract) from which to create geometry objects</param>
        public SampleGeometry(AbstractFactory factory)
        {
            // The factory is stored without a null check; Create* methods that test a factory
            // result for null return null when a factory yields no object.
            mFactory = factory;

            // do any possibly more complex initialization of local variables
            Init();
        }

        /// <summary>
        /// Create a canonical LineSegment3d.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ILineSegment CreateCanonicalILineSegment(int select)
        {
            // Builds a unit segment along the local x axis of the current frame; select does not
            // change the segment, so every select gives the same geometry.
            DTransform3d transform = CurrentTransform;
            DPoint3d origin = DPoint3d.Zero;
            DPoint3d xPoint = new DPoint3d(1, 0, 0);

            // Both ends are mapped into world space so the segment follows SetOrigin and
            // SelectOrientation.
            origin = transform * origin;
            xPoint = transform * xPoint;

            return mFactory.NewLineSegment(origin, xPoint);
        }

        /// <summary>
        /// Doubles one of two scale factors by select: 0 leaves both at their inputs, 1 doubles a0,
        /// 2 doubles a1; any other select changes nothing and returns false so the caller can
        /// return null.
        /// </summary>
        private static bool AdjustScales(ref double a0, ref double a1, int select)
        {
            // With inputs (1, 1): select 0 gives (1, 1), select 1 gives (2, 1), select 2 gives (1,
            // 2).
            if (select == 0)
                return true;

            if (select == 1)
            {
                a0 *= 2;
                return true;
            }
            if (select == 2)
            {
                a1 *= 2;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Three-factor form: select 0 leaves all three at their inputs, 1..3 double a0, a1 or a2
        /// respectively, and any other select returns false with nothing changed.
        /// </summary>
        private static bool AdjustScales(ref double a0, ref double a1, ref double a2, int select)
        {
            if (select == 0)
                return true;

            if (select == 1)
            {
                a0 *= 2;
                return true;
            }
            if (select == 2)
            {
                a1 *= 2;
                return true;
            }
            if (select == 3)
            {
                a2 *= 2;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Create circular arc.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICircularArc CreateCanonicalICircularArc(int select)
        {
            IPlacement placement = CurrentPlacement;
            // Radius grows by 0.125 per select; select 3 gives 1.375.
            double radius = 1.0 + select * 0.125;
            // Selects 0 and 1 start at 0 degrees and selects 2 and up start at 180 degrees.
            Angle startAngle = Angle.FromDegrees(select < 2 ? 0.0 : 180.0);
            // Sweep shrinks by 15 degrees per select; select 3 gives 135 degrees, negated below
            // because 3 is odd.
            double sweepAngle = 180 - select * 15;
            // Odd selects reverse the sweep direction, so both orientations of an arc appear among
            // the variants.
            if ((select & 0x01) == 1)
                sweepAngle = -sweepAngle;
            return mFactory.NewCircularArc(placement, radius, startAngle, Angle.FromDegrees(sweepAngle));
        }

        /// <summary>
        /// Create elliptic arc.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IEllipticArc CreateCanonicalIEllipticArc(int select)
        {
            IPlacement placement = CurrentPlacement;
            double primaryRadius = 1.0;
            // Only the secondary radius varies: 0.85 for select 0, 0.975 for select 1, and so on
            // in steps of 0.125.
            double secondaryRadius = 0.85 + select * 0.125;
            Angle startAngle = Angle.FromDegrees(select < 2 ? 0.0 : 180.0);
            double sweepAngle = 180 - select * 15;
            if ((select & 0x01) == 1)
                sweepAngle = -sweepAngle;
            return mFactory.NewEllipticArc(placement, primaryRadius, secondaryRadius, startAngle, Angle.FromDegrees(sweepAngle));
        }

        /// <summary>
        /// Create single line text <see cref="ISingleLineText"/>.
        /// with 9 geometric configurations combinations determined by selectIn.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISingleLineText CreateCanonicalISingleLineText(int select)
        {
            // Selects outside 0..8 return null because they have no entry in sTextAdjustValues.
            if (select >= 0 && select < sTextAdjustValues.Length)
            {
                return mFactory.NewSingleLineText(
                    CurrentPlacement, "Hello", "Arial", 0.75, 0.75, sTextAdjustValues[select]);
            }

            return null;
        }

        /// <summary>
        /// Create Circular disk.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICircularDisk CreateCanonicalICircularDisk(int select)
        {
            // Select is not used, so every call yields the same unit disk at the current
            // placement.
            return mFactory.NewCircularDisk(CurrentPlacement, 1);
        }

        /// <summary>
        /// Create Elliptic Disk.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IEllipticDisk CreateCanonicalIEllipticDisk(int select)
        {
            double primaryRadius = 1.0;
            double secondaryRadius = 1.0;
            // The AdjustScales result is ignored, so a select outside 0..2 still yields a unit
            // disk instead of null.
            AdjustScales(ref primaryRadius, ref secondaryRadius, select);
            return mFactory.NewEllipticDisk(CurrentPlacement, primaryRadius, secondaryRadius);
        }

        /// <summary>
        /// Create Circular cylinder.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICircularCylinder CreateCanonicalICircularCylinder(int select)
        {
            double primaryRadius = 1.0;
            double secondaryRadius = 1.0;
            // Selects outside 0..2 return null because AdjustScales rejects them.
            if (AdjustScales(ref primaryRadius, ref secondaryRadius, select))
                return
                    mFactory.NewCircularCylinder(CurrentPlacement, primaryRadius, secondaryRadius, true);
            return null;
        }

        /// <summary>
        /// Create canonical double.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public double CreateCanonicaldouble(int select)
        {
            // Returns the select value as a double, so select 3 yields 3.0.
            return 1.0 * select;
        }

        /// <summary>
        /// Create canonical integer.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public int CreateCanonicalint(int select)
        {
            // Returns the select value unchanged.
            return select;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISinglePoint CreateCanonicalISinglePoint(int select)
        {
            // Each select draws variant 0 of a different single-point kind; selects outside 0..3
            // return null.
            if (select == 0)
                return CreateCanonicalICoordinate(0);
            if (select == 1)
                return CreateCanonicalISharedGroupInstance(0);
            if (select == 2)
                return CreateCanonicalISingleLineText(0);
            if (select == 3)
                return CreateCanonicalITransformedGeometry(0);
            return null;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IPoint CreateCanonicalIPoint(int select)
        {
            // Selects below sNumISinglePoint go to CreateCanonicalISinglePoint, and higher selects
            // are shifted down to index the point chain and point group.
            if (select < sNumISinglePoint)
                return CreateCanonicalISinglePoint(select);

            // After the shift, select 4 becomes 0 (point chain) and select 5 becomes 1 (point
            // group); higher selects return null.
            select -= sNumISinglePoint;
            if (select == 0)
                return CreateCanonicalIPointChain(0);
            if (select == 1)
                return CreateCanonicalIPointGroup(0);

            return null;
        }

        /// <summary>
        /// Create canonical 2d point.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public DPoint2d CreateCanonicalDPoint2d(int select)
        {
            // Points lie on a spiral in the plane: angle theta = select * pi / 4 and radius 1 +
            // theta. Select 0 gives (1, 0); select 2 gives theta = pi / 2 and the point (0, 1 + pi
            // / 2).
            double f = 0.25 * select;
            double theta = f * Math.PI;
            double r = 1.0 + theta;
            double x = r * Math.Cos(theta);
            double y = r * Math.Sin(theta);
            return new DPoint2d(x, y);
        }

        /// <summary>
        /// Create canonical 3d point.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public DPoint3d CreateCanonicalDPoint3d(int select)
        {
            // Like the 2d spiral but also rising 0.25 per select in z, so select 2 gives z = 0.5,
            // angle pi / 2 and a point near (0, 2.571, 0.5).
            double dz = 0.25;
            double z = select * dz;
            double f = z * Math.PI;
            double r = 1.0 + f;   // spiral to make X distinct from Y
            double x = r * Math.Cos(f);
            double y = r * Math.Sin(f);
            return new DPoint3d(x, y, z);
        }

        /// <summary>
        /// Create canonical 3d vector.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public DVector3d CreateCanonicalDVector3d(int select)
        {
            // Uses the same angle and radius as CreateCanonicalDPoint3d, so select k gives a
            // vector tied to the point of select k.
            double dz = 0.25;
            double z = select * dz;
            double f = z * Math.PI;
            double r = 1.0 + f;    // spiral to make X distinct from Y
            double cosF = Math.Cos(f);
            double sinF = Math.Sin(f);
            // The x and y parts mix the angle's cosine and sine with step dz and radius r, so the
            // vector differs as select changes.
            double x = dz * cosF - (r) * sinF;
            double y = dz * sinF + (r) * cosF;
            // The z part is always 0.25, whatever select is.
            double zz = dz;
            return new DVector3d(x, y, zz);
        }

        
        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICurve CreateCanonicalICurve(int select)
        {
            // Only the primitive-curve variants are reachable here; selects at or past their count
            // return null.
            int numPrimitive = GetCount(new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurve));
            if (select < numPrimitive)
                return CreateCanonicalIPrimitiveCurve(select);
            // The subtraction leaves a shifted index for kinds that could follow the primitive
            // curves, but no later branch reads it before the method returns null.
            select -= numPrimitive;
            return null;
        }
        /// <summary>
        /// Create var for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IDgnCurveVectorMember CreateCanonicalIDgnCurveVectorMember(int select)
        {
            // Delegates to the primitive curves for selects below their registered count, and
            // returns null for higher selects.
            int numPrimitive = GetCount(new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurve));
            if (select < numPrimitive)
                return CreateCanonicalIPrimitiveCurve(select);
            select -= numPrimitive;
            return null;
        }
        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISweepable CreateCanonicalISweepable(int select)
        {
            // Both the registered primitive-curve count and sNumISweepable bound the select, and
            // the lower of the two limits is the one that applies.
            int numPrimitive = GetCount(new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurve));
            if (select < numPrimitive && select < sNumISweepable)
                return CreateCanonicalIPrimitiveCurve(select);
            select -= numPrimitive;
            return null;
        }
        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IPrimitiveCurve CreateCanonicalIPrimitiveCurve(int select)
        {
            // Each select maps to variant 0 of one curve kind, so the variants differ by type, not
            // by shape; selects outside 0..4 return null.
            if (select == 0)
                return CreateCanonicalILineSegment(0);
            if (select == 1)
                return CreateCanonicalICircularArc(0);
            if (select == 2)
                return CreateCanonicalIEllipticArc(0);
            if (select == 3)
                return CreateCanonicalIBsplineCurve(0);
            if (select == 4)
                return CreateCanonicalITransitionSpiral(0);
            return null;
        }

        /// <summary>
        /// Create var per geometric configuration.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IGeometry CreateCanonicalIGeometry(int select)
        {
            // Select is passed on, but the line segment ignores it, so every IGeometry variant is
            // the same unit segment.
            return CreateCanonicalILineSegment(select);
        }

        /// <summary>
        /// Create ISurface instance per kind of geometry.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISurface CreateCanonicalISurface(int selectA, int selectB)
        {
            // selectA picks the surface kind and selectB the variant within that kind; selectA
            // outside 0..2 returns null.
            if (selectA == 0)
                return CreateCanonicalICircularDisk(selectB);
            if (selectA == 1)
                return CreateCanonicalISurfaceByRuledSweep(selectB);
            if (selectA == 2)
                return CreateCanonicalISurfaceBySweptCurve(selectB);
            return null;
        }

        /// <summary>
        /// One-argument form used by the delegate tables; it always takes variant 0 of the chosen
        /// kind.
        /// </summary>
        public ISurface CreateCanonicalISurface(int selectA)
        {
            return CreateCanonicalISurface(selectA, 0);
        }

        /// <summary>
        /// Create var per geometric configuration.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISolid CreateCanonicalISolid(int selectA, int selectB)
        {
            // selectA picks one of 15 solid kinds (0..14) and selectB the variant within it; other
            // selectA values return null.
            if (selectA == 0)
                return CreateCanonicalICircularCylinder(selectB);
            if (selectA == 1)
                return CreateCanonicalICircularCone(selectB);
            if (selectA == 2)
                return CreateCanonicalISkewedCone(selectB);
            if (selectA == 3)
                return CreateCanonicalIBlock(selectB);
            if (selectA == 4)
                return CreateCanonicalISphere(selectB);
            if (selectA == 5)
                return CreateCanonicalITorusPipe(selectB);
            if (selectA == 6)
                return CreateCanonicalISolidBySweptSurface(selectB);
            if (selectA == 7)
                return CreateCanonicalISolidByRuledSweep(selectB);
            if (selectA == 8)
                return CreateCanonicalIDgnBox(selectB);
            if (selectA == 9)
                return CreateCanonicalIDgnSphere(selectB);
            if (selectA == 10)
                return CreateCanonicalIDgnCone(selectB);
            if (selectA == 11)
                return CreateCanonicalIDgnTorusPipe(selectB);
            if (selectA == 12)
                return CreateCanonicalIDgnExtrusion(selectB);
            if (selectA == 13)
                return CreateCanonicalIDgnRotationalSweep(selectB);
            if (selectA == 14)
                return CreateCanonicalIDgnRuledSweep(selectB);
            return null;
        }

        /// <summary>
        /// One-argument form used by the delegate tables and by CreateCanonicalISolidGroup; it
        /// always takes variant 0 of the chosen kind.
        /// </summary>
        public ISolid CreateCanonicalISolid(int selectA)
        {
            return CreateCanonicalISolid(selectA, 0);
        }

        /// <summary>
        /// Create var per geometric configuration.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICurveChain CreateCanonicalICurveChain(int select)
        {
            // Builds an open two-curve chain: a unit segment along x followed by an arc.
            ICurveChainConstruction curveChain = mFactory.NewCurveChain();
            if (null == curveChain)
                return null;

            // Coordinates here are fixed world values, so this chain does not follow the current
            // placement.
            curveChain.AddCurve(mFactory.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0)) as IPrimitiveCurve);
            // The arc is centred at (1, 2, 0) with radius 1 and starts at -90 degrees, which puts
            // its start at (1, 1, 0); it sweeps 180 degrees to end at (1, 3, 0).
            curveChain.AddCurve(mFactory.NewCircularArc(new PlacementZX(new DPoint3d(1, 2, 0)),
                                     1,
                                     Angle.FromDegrees(-90),
                                     Angle.FromDegrees(90 + 90)) as IPrimitiveCurve);

            return curveChain;
        }

        /// <summary>
        /// Create canonical closed curve chain.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ICurveChain CreateCanonicalClosedCurveChain(int select)
        {
            // Same segment and arc as CreateCanonicalICurveChain, followed by a closing segment.
            ICurveChainConstruction curveChain = mFactory.NewCurveChain();
            if (null == curveChain)
                return null;

            curveChain.AddCurve(mFactory.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0)) as IPrimitiveCurve);
            curveChain.AddCurve(mFactory.NewCircularArc(new PlacementZX(new DPoint3d(1, 2, 0)),
                                     1,
                                     Angle.FromDegrees(-90),
                                     Angle.FromDegrees(90 + 90)) as IPrimitiveCurve);
            // Runs from the arc end (1, 3, 0) back to the origin, so the chain's last point
            // matches its first.
            curveChain.AddCurve(mFactory.NewLineSegment(new DPoint3d(1, 3, 0), new DPoint3d(0, 0, 0)) as IPrimitiveCurve);

            return curveChain;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICurveReference CreateCanonicalICurveReference(int select)
        {
            ICurveReferenceConstruction curveRef = mFactory.NewCurveReference();
            if (null == curveRef)
                return null;

            // The parent is a line segment built from the same select; the line segment ignores
            // select, so the parent is always the unit segment.
            curveRef.SetParentCurve(CreateCanonicalILineSegment(select) as ICurve);
            // Even selects are reversed and odd selects are not.
            curveRef.SetReversed(0 == (select & 0x01));
            return curveRef;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IPrimitiveCurveReference CreateCanonicalIPrimitiveCurveReference(int select)
        {
            IPrimitiveCurveReferenceConstruction primCurveRef = mFactory.NewPrimitiveCurveReference();
            if (null == primCurveRef)
                return null;

            // Two selects share each parent curve: select / 2 picks the primitive curve and the
            // low bit picks the direction, so selects 2 and 3 both reference the elliptic arc.
            primCurveRef.SetParentCurve(CreateCanonicalIPrimitiveCurve(select / 2));
            // Odd selects are reversed, the opposite parity of CreateCanonicalICurveReference.
            primCurveRef.SetReversed(1 == (select & 0x01));
            return primCurveRef;
        }

        // Bspline surface boundary curve string ..
        private ICurveChain CreateBSurfBoundary(int select)
        {
            if (select == 1)
            {
                ICurveChainConstruction boundary1 = mFactory.NewCurveChain();
                ILineStringConstruction boundaryCurveString1 = mFactory.NewLineString();
                double center = 0.5;
                boundaryCurveString1.AddPoint(new DPoint3d(center, 0, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(1, center, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(center, 1, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(0, center, 0));
                // The last point repeats the first so the boundary string is closed.
                boundaryCurveString1.AddPoint(new DPoint3d(center, 0, 0));
                boundary1.AddCurve(boundaryCurveString1);
                return boundary1;
            }
            else
            {
                ICurveChainConstruction boundary0 = mFactory.NewCurveChain();
                ILineStringConstruction boundaryCurveString0 = mFactory.NewLineString();
                boundaryCurveString0.AddPoint(new DPoint3d(0, 0, 0));
                boundaryCurveString0.AddPoint(new DPoint3d(1, 0, 0));
                boundaryCurveString0.AddPoint(new DPoint3d(1, 1, 0));
                boundaryCurveString0.AddPoint(new DPoint3d(0, 1, 0));
                boundaryCurveString0.AddPoint(new DPoint3d(0, 0, 0));
                boundary0.AddCurve(boundaryCurveString0);
                return boundary0;
            }
        }

        /// <summary>
        /// Create a canonical ParametricSurfacePatch.
        /// </summary>
        /// <param name="select">select which canonical ParametricSurfacePatch to build.</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IParametricSurfacePatch CreateCanonicalIParametricSurfacePatch(int select)
        {
            // Selects 0 and 1 differ only in boundary shape; other selects return null.
            if (select < 2)
            {
                IParametricSurfacePatchConstruction surfacePatch = mFactory.NewParametricSurfacePatch();
                if (null == surfacePatch)
                    return null;
                // Every patch uses the same B-spline surface variant 0 as its base surface.
                surfacePatch.SetSurface(CreateCanonicalIBsplineSurface(0) as IParametricSurface);
                surfacePatch.SetLoopType(LoopType.Parity);
                surfacePatch.AddCurveChain(CreateBSurfBoundary(select));

                // Returns null when the construction does not validate, so a caller can get null
                // even with a working factory.
                if (surfacePatch.ValidateConstruction())
                    return surfacePatch;
            }


            return null;
        }

        /// <summary>
        /// Create canonical _I_adjacent_surface_patches.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IAdjacentSurfacePatches CreateCanonicalIAdjacentSurfacePatches(int select)
        {
            IAdjacentSurfacePatchesConstruction adjacentSurfacePatches = mFactory.NewAdjacentSurfacePatches();
            if (null == adjacentSurfacePatches)
                return null;

            // Builds select + 1 patches side by side; select 2 gives three patches starting at x =
            // 0, 1 and 2.
            for (int k = 0; k < select + 1; k++)
            {
                // Each patch is one unit wide, so patch k shares its edge x = k + 1 with patch k +
                // 1.
                double startX = k;

                ILineStringConstruction boundaryCurveString1 = mFactory.NewLineString();
                if (null == boundaryCurveString1)
                    return null;

                boundaryCurveString1.AddPoint(new DPoint3d(startX, 0, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(startX + 1, 0, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(startX + 1, 1, 0));
                // A peak at height 1.25 halfway across makes each patch a pentagon rather than a
                // square.
                boundaryCurveString1.AddPoint(new DPoint3d(startX + 0.5, 1.25, 0));
                boundaryCurveString1.AddPoint(new DPoint3d(startX, 1, 0));
                // The last point repeats the first to close the boundary.
                boundaryCurveString1.AddPoint(new DPoint3d(startX, 0, 0));

                ICurveChainConstruction boundary1 = mFactory.NewCurveChain();
                if (null == boundary1)
                    return null;
                boundary1.AddCurve(boundaryCurveString1);

                ISurfacePatchConstruction surfacePatch1 = mFactory.NewSurfacePatch();
                if (null == surfacePatch1)
                    return null;
                surfacePatch1.SetExteriorLoop(boundary1);

                adjacentSurfacePatches.AddPatch(surfacePatch1);
            }
            return adjacentSurfacePatches;
        }

        /// <summary>
        /// Create bspline curve.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IBsplineCurve CreateCanonicalIBsplineCurve(int select)
        {
            // Returns null for selects outside 0..179, which is the range of mixed-radix digits
            // decoded below.
            IBsplineCurveConstruction bsplineCurve = null;
            int numSelect = 5 * 3 * 4 * 3;
            if (select >= 0 && select < numSelect)
            {
                bsplineCurve = mFactory.NewBsplineCurve();
                // select is decoded as mixed-radix digits, lowest first: interior-pole count (base
                // 5), weight option (base 3), order (base 4), knot option (base 3). Select 37
                // gives numK = 2, weights = 1, numP = 4, knots = 0.
                int index = select;
                int numK = index % 5;
                int weights = 0;
                index = index / 5;
                // weight
                weights = index % 3;    // Note: weights contains the weight option selector.
                index = index / 3;
                // number of poles
                int numP = 2 + index % 4;   // While numP pertains to the number of poles, it is also used to determine the order.
                index = index / 4;
                int knots = index;
                // For select 37: 6 poles and 10 knots, since numP + numK = 4 + 2 and 2 * numP +
                // numK = 8 + 2.
                int numpol = numP + numK;       // the number of poles
                int numKnot = 2 * numP + numK;  // the number of knots
                // Create numpol poles, tight arc, from 0 to 360 (180)
                double a = 30;
                for (int i = 0; i < numpol; i++)
                {
                    Angle angle = Angle.FromDegrees(i * a);
                    bsplineCurve.AddControlPoint(new DPoint3d(angle.Cos, angle.Sin, 0.0));
                }



                // Weight option 0 adds no weights, leaving the curve non-rational.
                if (weights == 1 || weights == 2)
                {
                    const double halfWeight = 0.5;
                    // Option 1 gives all weights 1, and option 2 keeps the end weights at 1 with
                    // interior weights of 0.5.
                    double midValue = (1 == weights) ? 1.0 : halfWeight;    // two alternative values for middle weights
                    bsplineCurve.AddWeight(1.0);
                    for (int i = 1; i < numpol - 1; i++)
                        bsplineCurve.AddWeight(midValue);
                    bsplineCurve.AddWeight(1.0);
                }

                // Knot option 2 writes evenly spaced knots 1, 2, ..., numKnot with no repeated end
                // knots.
                if (knots == 2)
                {

                    // Knot vector:  A uniform vector, each knot at each vertex.
                    double knot = 0;
                    for (int i = 0; i < numKnot; i++)
                    {
                        knot += 1.0;
                        bsplineCurve.AddKnot(knot);
                    }
                }
                else
                {
                    // Knot vector: [0, 0, ... 1 .. 1, 2 .. 2]
                    double knot = 0;
                    // Options 0 and 1 repeat the first and last knot numP times. With option 0 and
                    // select 37 the knots are four 0s, 1/3, 2/3 and four copies of 5/3.
                    int i;
                    for (i = 0; i < numP; i++)
                        bsplineCurve.AddKnot(knot);
                    double delta = 1.0 / (numK + 1);
                    for (i = 0; i < numK; i++)
                    {
                        // Option 1 steps interior knots by 1 and option 0 by 1 / (numK + 1).
                        if (knots == 1)
                            knot += 1;
                        else
                            knot += delta;
                        bsplineCurve.AddKnot(knot);
                    }
                    knot += 1;
                    for (i = 0; i < numP; i++)
                        bsplineCurve.AddKnot(knot);
                }

                bsplineCurve.SetClosed(false);
                // Order is set equal to numP, the same value used for the end-knot multiplicity
                // above.
                bsplineCurve.SetOrder(numP);
                // The validation result is ignored, so the curve is returned whether or not it
                // validates.
                bsplineCurve.ValidateConstruction();
            }
            return bsplineCurve;
        }

        // dereference a low order term from a select factor and update the selector for a subsequent term to be extracted
        private void extractAndDereferenceLowOrderDigit(int compositeIndex, int[] valueArray, out int residual, out int value)
        {
            // Splits one mixed-radix digit off compositeIndex: value is the table entry at
            // compositeIndex % n and residual is the remaining quotient. For the 2-entry
            // point-count table, index 5 gives entry 1 and residual 2.
            int n = valueArray.Length;
            int i = compositeIndex % n;
            residual = compositeIndex / n;
            value = valueArray[i];
        }

        /// <summary>
        /// Create a canonical InterpolatingCurve.
        /// </summary>
        /// <param name="select">select which canonical InterpolatingCurve to build.</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IInterpolatingCurve CreateCanonicalIInterpolatingCurve(int select)
        {
            IInterpolatingCurveConstruction interpolatingCurve = null;
            interpolatingCurve = mFactory.NewInterpolatingCurve();

            // The digits are taken lowest first in this order: point count, end condition, knot
            // condition. Select 5 gives 20 points, end code -2 and knot code 1.
            int numP;
            extractAndDereferenceLowOrderDigit(select, ic_pointCount, out select, out numP);
            int eC;
            extractAndDereferenceLowOrderDigit(select, ic_endCondition, out select, out eC);
            int knotCondition;
            extractAndDereferenceLowOrderDigit(select, ic_knotCondition, out select, out knotCondition);

            DVector3d uStart = DVector3d.Zero;
            DVector3d uEnd = DVector3d.Zero;
            // Create numpol poles, tight arc, from 0 to 360 (180)
            double a = 15;
            for (int k = 0; k < numP; k++)
            {
                Angle angle = Angle.FromDegrees(k * a);
                // The start and end vectors are the circle's tangent at the first and last point,
                // turned so they point clockwise along the circle.
                if (k == 0)
                    uStart = new DVector3d(angle.Sin, -angle.Cos, 0.0);
                else if (k == numP - 1)
                    uEnd = new DVector3d(angle.Sin, -angle.Cos, 0.0);
                interpolatingCurve.AddPoint(new DPoint3d(angle.Cos, angle.Sin, 0.0));
            }

            interpolatingCurve.SetKnotCode(knotCondition);
            interpolatingCurve.SetEndConditionCode(eC);
            interpolatingCurve.SetStartVector(uStart);
            interpolatingCurve.SetEndVector(uEnd);

            return interpolatingCurve;
        }

        /// <summary>
        /// Create a 3 * 2 biquadratic surface
        /// </summary>
        /// <param name="select">select which nonUniformSurface to build.</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IBsplineSurface CreateCanonicalIBsplineSurface(int select)
        {
            // Builds a single surface of order 3 in u and order 2 in v with a 3 by 2 control net;
            // select is not used.
            IBsplineSurfaceConstruction biquadraticSurface = mFactory.NewBsplineSurface();
            if (null == biquadraticSurface)
                return null;

            // Set orders, control point counts and closure
            biquadraticSurface.SetOrderU(3);
            biquadraticSurface.SetOrderV(2);
            biquadraticSurface.SetNumUControlPoint(3);
            biquadraticSurface.SetNumVControlPoint(2);
            biquadraticSurface.SetClosedU(false);
            biquadraticSurface.SetClosedV(false);

            //control points in row major order
            biquadraticSurface.AddControlPoint(new DPoint3d(0, 0, 0));
            biquadraticSurface.AddWeight(1.0);
            biquadraticSurface.AddControlPoint(new DPoint3d(1, 0, 0));
            biquadraticSurface.AddWeight(1.0);
            biquadraticSurface.AddControlPoint(new DPoint3d(2, 0, 0));
            biquadraticSurface.AddWeight(1.0);

            biquadraticSurface.AddControlPoint(new DPoint3d(0, 1, 0));
            biquadraticSurface.AddWeight(1.0);
            biquadraticSurface.AddControlPoint(new DPoint3d(1, 1, 0));
            biquadraticSurface.AddWeight(1.0);
            // The last point sits at x = 3 instead of 2, so the second row is not a straight copy
            // of the first.
            biquadraticSurface.AddControlPoint(new DPoint3d(3, 1, 0));
            biquadraticSurface.AddWeight(1.0);

            // knot vectors
            biquadraticSurface.AddKnotU(0);
            biquadraticSurface.AddKnotU(0);
            biquadraticSurface.AddKnotU(0);
            biquadraticSurface.AddKnotU(1);
            biquadraticSurface.AddKnotU(1);
            biquadraticSurface.AddKnotU(1);

            // v needs 2 + 2 = 4 knots, here running from 1 to 2 rather than 0 to 1.
            biquadraticSurface.AddKnotV(1);
            biquadraticSurface.AddKnotV(1);
            biquadraticSurface.AddKnotV(2);
            biquadraticSurface.AddKnotV(2);

            return biquadraticSurface;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICurveGroup CreateCanonicalICurveGroup(int select)
        {
            ICurveGroupConstruction curveGroup = mFactory.NewCurveGroup();
            if (null == curveGroup)
                return null;

            IGeometry curve;
            // Adds primitive curves until CreateCanonicalIPrimitiveCurve returns null, so the
            // group holds all five kinds and grows if more primitive kinds are added there.
            for (int k = 0; null != (curve = CreateCanonicalIPrimitiveCurve(k)); k++)
                curveGroup.AddCurve(curve as ICurve);

            return curveGroup;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IGroup CreateCanonicalIGroup(int select)
        {
            // Holds one line segment and one disk built from the same select.
            IGroupConstruction group = mFactory.NewGroup();
            if (null == group)
                return null;

            group.AddMember(CreateCanonicalILineSegment(select));
            group.AddMember(CreateCanonicalICircularDisk(select));

            return group;
        }

        /// <summary>
        /// Writes one quad face, or two triangle faces when triangulating, into the coordinate,
        /// parameter and color index lists, each entry one-based and each face ending with a 0.
        /// </summary>
        private static void AddQuad(IIndexedMeshConstruction mesh, int i0, int i1, int i2, int i3, bool bTriangulate)
        {
            // A zero i3 also takes the triangle path, because the four-index path would store i3
            // as 1 + 0 and the face would repeat vertex 0.
            if (bTriangulate || (0 == i3))
            {
                mesh.AddCoordIndex(1 + i0);
                mesh.AddCoordIndex(1 + i1);
                mesh.AddCoordIndex(1 + i2);
                // The 0 separates this face from the next in the index list.
                mesh.AddCoordIndex(0);

                mesh.AddParamIndex(1 + i0);
                mesh.AddParamIndex(1 + i1);
                mesh.AddParamIndex(1 + i2);
                mesh.AddParamIndex(0);

                mesh.AddColorIndex(1 + i0);
                mesh.AddColorIndex(1 + i1);
                mesh.AddColorIndex(1 + i2);
                mesh.AddColorIndex(0);

                // A second triangle is written only when i2 is not zero.
                if (0 != i2)
                {
                    // The second triangle takes its corners from i2, i3 and i0, closing the quad
                    // across the diagonal from i0 to i2.
                    mesh.AddCoordIndex(1 + i2);
                    mesh.AddCoordIndex(1 + i3);
                    mesh.AddCoordIndex(1 + i0);
                    mesh.AddCoordIndex(0);

                    // Parameter and color indices for the second triangle are written from i1, i2
                    // and i3.
                    mesh.AddParamIndex(1 + i1);
                    mesh.AddParamIndex(1 + i2);
                    mesh.AddParamIndex(1 + i3);
                    mesh.AddParamIndex(0);

                    mesh.AddColorIndex(1 + i1);
                    mesh.AddColorIndex(1 + i2);
                    mesh.AddColorIndex(1 + i3);
                    mesh.AddColorIndex(0);
                }
            }
            else
            {
                mesh.AddCoordIndex(1 + i0);
                mesh.AddCoordIndex(1 + i1);
                mesh.AddCoordIndex(1 + i2);
                mesh.AddCoordIndex(1 + i3);
                mesh.AddCoordIndex(0);

                mesh.AddParamIndex(1 + i0);
                mesh.AddParamIndex(1 + i1);
                mesh.AddParamIndex(1 + i2);
                mesh.AddParamIndex(1 + i3);
                mesh.AddParamIndex(0);

                mesh.AddColorIndex(1 + i0);
                mesh.AddColorIndex(1 + i1);
                mesh.AddColorIndex(1 + i2);
                mesh.AddColorIndex(1 + i3);
                mesh.AddColorIndex(0);
            }
        }

        /// <summary>
        /// Create canonical indexed mesh.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IIndexedMesh CreateCanonicalIIndexedMesh(int select)
        {
            // Builds a 4 by 5 grid of vertices (20 in all) and 12 faces between them.
            IIndexedMeshConstruction mesh = mFactory.NewIndexedMesh();
            if (null == mesh)
                return null;
            int m = 0;
            // The early return above ensures mesh is not null here, so this block always runs.
            if (null != mesh)
            {
                int meshCornersU = 3;   // number of corners in U direction
                // Corner counts are cells per direction; vertex counts are one more, so 4 in u and
                // 5 in v.
                int meshCornersV = 4;  // number of corners in V direction
                // Vertices are stored row by row, so stepping one row in v adds 4 to the vertex
                // index.
                int offsetU = meshCornersU + 1;
                int q;  // topology index -- 0 for quads, 1 for triangulated
                // Splits selects into three pairs: 0 and 1 are flat, 2 and 3 curve with v squared,
                // 4 and 5 curve with u squared, and 6 and up are flat again.
                int nCallsCreateIndexedMeshCurvature = 6;
                // Add grid columns and rows
                int u, v;
                for (v = 0; v <= meshCornersV; v++)
                {
                    for (u = 0; u <= meshCornersU; u++)
                    {
                        double dz;
                        if (select < nCallsCreateIndexedMeshCurvature / 3)
                            dz = 0.0;
                        else if (select < 2 * nCallsCreateIndexedMeshCurvature / 3)
                            dz = 0.1 * v * v;
                        else if (select < nCallsCreateIndexedMeshCurvature)
                            dz = 0.1 * u * u;
                        else
                            dz = 0.0;

                        // Parameter values equal the grid indices, so they run from 0 to 3 in u
                        // and 0 to 4 in v.
                        mesh.AddCoord(new DPoint3d(u, v, dz));
                        mesh.AddParam(new DPoint2d(u, v));
                        // Every vertex gets the same color and an upward normal, so these lists do
                        // not vary across the grid.
                        mesh.AddColor(new DVector3d(1, 2, 3));
                        mesh.AddNormal(new DVector3d(0, 0, 1.0));
                        // Voila! Normals will resolve to Z-positive
                    }
                }

                // Create connectivity to build mesh
                for (u = 0; u < meshCornersU; u++)
                {
                    for (v = 0; v < meshCornersV; v++)
                    {
                        // b is the vertex at the lower-left corner of cell (u, v); the four
                        // corners are b, b + 1, b + 1 + offsetU and b + offsetU.
                        int b = v * offsetU + u;

                        // m counts faces across the whole loop, so even-numbered faces are quads
                        // and odd-numbered faces are split into triangles, giving a mix of both in
                        // one mesh.
                        q = ((m & 0x01) == 0) ? 0 : (1 & 0x01);
                        AddQuad(mesh, b, b + 1, b + 1 + offsetU, b + offsetU, q != 0);
                        m += 1;
                    }
                }
            }

            return mesh;
        }

        /// <summary>
        /// Builds the 8 corners of the axis-aligned box spanned by pointA and pointB and its 6 quad
        /// faces.
        /// </summary>
        private IIndexedMesh CreateBlockMesh(DPoint3d pointA, DPoint3d pointB)
        {
            IIndexedMeshConstruction mesh = mFactory.NewIndexedMesh();
            if (null == mesh)
                return null;

            // Corner k takes x from pointB when bit 0 of k is set, y from pointB when bit 1 is set
            // and z from pointB when bit 2 is set; the AddQuad calls below depend on this
            // numbering.
            mesh.AddCoord(new DPoint3d(pointA.X, pointA.Y, pointA.Z));
            mesh.AddCoord(new DPoint3d(pointB.X, pointA.Y, pointA.Z));
            mesh.AddCoord(new DPoint3d(pointA.X, pointB.Y, pointA.Z));
            mesh.AddCoord(new DPoint3d(pointB.X, pointB.Y, pointA.Z));
            mesh.AddCoord(new DPoint3d(pointA.X, pointA.Y, pointB.Z));
            mesh.AddCoord(new DPoint3d(pointB.X, pointA.Y, pointB.Z));
            mesh.AddCoord(new DPoint3d(pointA.X, pointB.Y, pointB.Z));
            mesh.AddCoord(new DPoint3d(pointB.X, pointB.Y, pointB.Z));

            // Faces in order: bottom (z from pointA), top (z from pointB), x-min side, x-max side,
            // y-min side, y-max side.
            AddQuad(mesh, 0, 2, 3, 1, false);
            AddQuad(mesh, 4, 5, 7, 6, false);
            AddQuad(mesh, 0, 4, 6, 2, false);
            AddQuad(mesh, 1, 3, 7, 5, false);
            AddQuad(mesh, 0, 1, 5, 4, false);
            AddQuad(mesh, 6, 7, 3, 2, false);

            return mesh;
        }

        /// <summary>
        /// Create var per geometric configuration.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IShelledSolid CreateCanonicalIShelledSolid(int select)
        {
            // The shell is a unit cube mesh; select is not used.
            IShelledSolidConstruction shelledSolid = mFactory.NewShelledSolid();
            if (null == shelledSolid)
                return null;

            shelledSolid.SetBoundingSurface(CreateBlockMesh(new DPoint3d(0, 0, 0), new DPoint3d(1, 1, 1)));

            return shelledSolid;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IOperation CreateCanonicalIOperation(int select)
        {
            IOperationConstruction operation = mFactory.NewOperation();
            if (null == operation)
                return null;

            // Names are kept fixed; the reading code matches them as text, so a changed name is a
            // different operation.
            string[] operations = {"CG.UNION", "CG.DIFFERENCE", "CG.XOR", "CG.INTERSECTION"};
            // Wraps select into 0..3 so any non-negative select picks a name; a negative select
            // leaves a negative index and throws.
            select %= operations.Length;
            operation.SetName(operations[select]);

            double midCoord = 0.5;
            double maxCoord = 1.5;
            // Two unit cubes overlapping in the cube from 0.5 to 1, plus a third box crossing
            // both.
            operation.AddMember(CreateBlockMesh(new DPoint3d(0, 0, 0), new DPoint3d(1, 1, 1)));
            operation.AddMember(CreateBlockMesh(new DPoint3d(midCoord, midCoord, midCoord), new DPoint3d(maxCoord, maxCoord, maxCoord)));
            // This box spans y from -1 to 2, past both cubes on each side, and z from 0.25 to 0.75
            // inside them.
            operation.AddMember(CreateBlockMesh(new DPoint3d(0.5, -1, 0.25), new DPoint3d(1.5, 2, 0.75))); //for intersection

            return operation;
        }

        /// <summary>
        /// Create a canonical line string.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ILineString CreateCanonicalILineString(int select)
        {
            ILineStringConstruction lineString = mFactory.NewLineString();
            if (null == lineString)
                return null;

            // Four points on the spiral of CreateCanonicalDPoint3d at selects 0..3; the select
            // argument is not used.
            for (int m = 0; m < 4; m++)
                lineString.AddPoint(CreateCanonicalDPoint3d(m));

            return lineString;
        }

        /// <summary>
        /// Create point chain <see cref="IPointChain"/>. of four <see cref="ICoordinate"/>
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IPointChain CreateCanonicalIPointChain(int select)
        {
            IPointChainConstruction pointChain = mFactory.NewPointChain();
            if (null == pointChain)
                return null;

            // Coordinates 0..3 from sPoints: the origin followed by the three unit axis points.
            for (int m = 0; m < 4; m++)
                pointChain.AddPoint(CreateCanonicalICoordinate(m));

            return pointChain;
        }

        /// <summary>
        /// Create point group <see cref="IPointGroup"/>. of four <see cref="ICoordinate"/>.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IPointGroup CreateCanonicalIPointGroup(int select)
        {
            IPointGroupConstruction pointGroup = mFactory.NewPointGroup();
            if (null == pointGroup)
                return null;

            // Same four coordinates as the point chain, but held as group members.
            for (int m = 0; m < 4; m++)
                pointGroup.AddMember(CreateCanonicalICoordinate(m));

            return pointGroup;
        }

        /// <summary>
        ///  Create a canonical polygon.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IPolygon CreateCanonicalIPolygon(int select)
        {
            IPolygonConstruction polygon = null;
            // Selects 0..3 give regular polygons with 4 to 7 sides on the unit circle.
            if (select < 4)
            {
                polygon = mFactory.NewPolygon();

                // Select 2 gives a hexagon with corners every 60 degrees.
                int nGon = select + 4;
                double dA = 360.0 / nGon;
                // nGon + 1 points: the last index wraps to 0 through i % nGon, so the final point
                // repeats the first and closes the polygon.
                for (int i = 0; i <= nGon; ++i)
                {
                    // The half-step offset puts the first corner at dA / 2 rather than on the x
                    // axis, so select 0 gives a square at 45, 135, 225 and 315 degrees.
                    double a = (i % nGon + 0.5) * dA;
                    DPoint3d point = DPoint3d.Cylindrical(1, Angle.FromDegrees(a), 0);

                    polygon.AddPoint(point);
                }
            }
            else if (select < (4 + 6))
            {
                polygon = mFactory.NewPolygon();

                // Selects 4..9 give many-sided outlines: select 4 gives 8 * (5 + 3) = 64 sides and
                // select 9 gives 104.
                int nGon = 8 * ((select + 1) + 3);
                double dA = 360.0 / nGon;
                double baseRadius = 1.0;
                double nonCircularity = 0.25;
                double cyclicCount = 5;
                for (int i = 0; i <= nGon; ++i)
                {
                    double a = (i % nGon + 0.5) * dA;
                    // Radius swings between 0.75 and 1.25 five times around the outline.
                    double r = baseRadius + nonCircularity * Math.Cos(cyclicCount * a * Math.PI / 180);
                    DPoint3d point = DPoint3d.Cylindrical(r, Angle.FromDegrees(a), 0);

                    polygon.AddPoint(point);
                }
            }
            // Selects of 10 and up return null.
            return polygon;
        }

        /// <summary>
        /// Create canonical shared group.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISharedGroupDef CreateCanonicalISharedGroupDef(int select)
        {
            ISharedGroupDefConstruction sharedGroupDef = mFactory.NewSharedGroupDef();
            if (null == sharedGroupDef)
                return null;

            // The name "SharedGroup" plus select is the same name that
            // CreateCanonicalISharedGroupInstance writes for the same select, so instance 0 names
            // definition 0.
            sharedGroupDef.SetName("SharedGroup" + select);
            sharedGroupDef.SetGeometry(mFactory.NewLineSegment(new DPoint3d(0.0, 0.0, 0.0),
                                                               DPoint3d.Polar(1.0, select * Angle.FromDegrees(10)))); // Test Sample

            return sharedGroupDef;
        }

        /// <summary>
        /// Create shared instance.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ISharedGroupInstance CreateCanonicalISharedGroupInstance(int select)
        {
            ISharedGroupInstanceConstruction sharedInstance = mFactory.NewSharedGroupInstance();
            if (null == sharedInstance)
                return null;

            // Refers to its definition by name only, so the matching definition must be created
            // from the same select.
            sharedInstance.SetSharedGroupName("SharedGroup" + select);
            sharedInstance.SetTransform(DTransform3d.Identity); // Test Sample

            return sharedInstance;
        }

        /// <summary>
        /// Create a solid by sweeping a surface along a curve.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ISolidBySweptSurface CreateCanonicalISolidBySweptSurface(int select)
        {
            ISolidBySweptSurfaceConstruction solidBySweptSurface = mFactory.NewSolidBySweptSurface();
            if (null == solidBySweptSurface)
                return null;

            // The early return above ensures this construction is not null here.
            if (null != solidBySweptSurface)
            {
                // Select 0 sweeps a unit disk straight up by 1 along z; every other select sweeps
                // a smaller disk along a half-circle rail.
                if (select == 0)
                {
                    ICircularDisk circularDisk = mFactory.NewCircularDisk(new PlacementZX(new DPoint3d(0, 0, 0)), 1);

                    ILineSegment lineSegment = mFactory.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(0, 0, 1));

                    solidBySweptSurface.SetBaseGeometry(circularDisk);
                    solidBySweptSurface.SetRailCurve(lineSegment);
                }
                else
                {
                    // The disk sits at (2, 0, 0) with its plane spanned by x and z, so its normal
                    // lies along y.
                    ICircularDisk circularDisk = mFactory.NewCircularDisk(
                                                                PlacementZX.FromOriginXY(
                                                                        new DPoint3d(2, 0, 0),
                                                                        new DVector3d(1, 0, 0),
                                                                        new DVector3d(0, 0, 1)),
                                                                0.5);
                    // The rail is a radius-2 arc in the xy plane starting at 45 degrees and
                    // sweeping 180 degrees.
                    ICircularArc circularArc = mFactory.NewCircularArc(
                                                                PlacementZX.FromOriginXY(
                                                                        new DPoint3d(0, 0, 0),
                                                                        new DVector3d(1, 0, 0),
                                                                        new DVector3d(0, 1, 0)),
                                                                2,
                                                                Angle.FromDegrees(45),
                                                                Angle.FromDegrees(180));

                    solidBySweptSurface.SetBaseGeometry(circularDisk);
                    solidBySweptSurface.SetRailCurve(circularArc);
                }
            }

            return solidBySweptSurface;
        }

        /// <summary>
        /// Create solid by ruled sweep .
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ISolidByRuledSweep CreateCanonicalISolidByRuledSweep(int select)
        {
            ISolidByRuledSweepConstruction solidByRuledSweep = mFactory.NewSolidByRuledSweep();
            if (null == solidByRuledSweep)
                return null;

            if (null != solidByRuledSweep)
            {
                // select + 2 sections, one per unit of z; select 0 gives two sections at z = 0 and
                // z = 1.
                for (int i = 0; i < 2 + select; i++)
                {
                    double z = i * 1.0;
                    // Every section is the same radius-0.5 disk centred at (2, 0, z) with its
                    // plane spanned by x and z.
                    ICircularDisk circularDisk = mFactory.NewCircularDisk(
                                                                PlacementZX.FromOriginXY(
                                                                        new DPoint3d(2, 0, z),
                                                                        new DVector3d(1, 0, 0),
                                                                        new DVector3d(0, 0, 1)),
                                                                0.5);

                    solidByRuledSweep.AddSection(circularDisk);
                }
            }
            return solidByRuledSweep;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISolidGroup CreateCanonicalISolidGroup(int select)
        {
            ISolidGroupConstruction solidGroup = mFactory.NewSolidGroup();
            if (null == solidGroup)
                return null;
            ISolid solid;
            // Adds solid kinds until CreateCanonicalISolid returns null; the limit of 100 stops
            // the loop if that never happens.
            for (int i = 0; i < 100; ++i)
            {
                // Variant 0 of each kind, so the group holds one of each of the 15 solid kinds.
                solid = CreateCanonicalISolid(i);
                if (null == solid)
                    break;
                solidGroup.AddSolid(solid);
            }

            return solidGroup;      
        }

        /// <summary>
        /// Create canonical surface by curve.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ISurfaceBySweptCurve CreateCanonicalISurfaceBySweptCurve(int select)
        {
            ISurfaceBySweptCurveConstruction surfaceBySweptCurve = mFactory.NewSurfaceBySweptCurve();
            if (null == surfaceBySweptCurve)
                return null;

            ILineStringConstruction lineString = mFactory.NewLineString();
            if (null == lineString)
                return null;

            // The three points form an open right angle whose ends are not joined, swept 1 unit
            // along z.
            lineString.AddPoint(new DPoint3d(0, 0, 0));
            lineString.AddPoint(new DPoint3d(1, 0, 0));
            lineString.AddPoint(new DPoint3d(0, 1, 0));
            ILineSegment lineSegment = mFactory.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(0, 0, 1));

            surfaceBySweptCurve.SetBaseGeometry(lineString);
            surfaceBySweptCurve.SetRailCurve(lineSegment);

            return surfaceBySweptCurve;
        }

        /// <summary>
        /// Create a surface by ruled sweep'.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public ISurfaceByRuledSweep CreateCanonicalISurfaceByRuledSweep(int select)
        {
            ISurfaceByRuledSweepConstruction surfaceByRuledSweep = mFactory.NewSurfaceByRuledSweep();
            if (null == surfaceByRuledSweep)
                return null;

            // select + 2 copies of the same open line string, stacked one unit apart in z.
            for (int i = 0; i < 2 + select; i++)
            {
                double z = i * 1.0;

                ILineStringConstruction lineString = mFactory.NewLineString();
                if (null == lineString)
                    return null;

                lineString.AddPoint(new DPoint3d(0, 0, z));
                lineString.AddPoint(new DPoint3d(1, 0, z));
                lineString.AddPoint(new DPoint3d(0, 1, z));

                surfaceByRuledSweep.AddSection(lineString);
            }
            return surfaceByRuledSweep;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISurfaceGroup CreateCanonicalISurfaceGroup(int select)
        {
            ISurfaceGroupConstruction surfaceGroup = mFactory.NewSurfaceGroup();
            if (null == surfaceGroup)
                return null;

            // All three surfaces use the same select, so selects past a kind's range can add null
            // members; polygon selects of 10 and up return null.
            surfaceGroup.AddSurface(CreateCanonicalICircularDisk(select) as ISurface);
            surfaceGroup.AddSurface(CreateCanonicalIEllipticDisk(select) as ISurface);
            surfaceGroup.AddSurface(CreateCanonicalIPolygon(select) as ISurface);

            return surfaceGroup;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ITransformedGeometry CreateCanonicalITransformedGeometry(int select)
        {
            ITransformedGeometryConstruction instance = mFactory.NewTransformedGeometry();
            if (null == instance)
                return null;

            // An identity transform wraps the segment, so the transformed geometry matches the
            // plain unit segment.
            instance.SetTransform(DTransform3d.Identity);
            instance.SetGeometry(CreateCanonicalILineSegment(select));

            return instance;
        }

        /// <summary>
        /// Create a canonical surface patch.
        /// </summary>
        /// <param name="select">select which canonical surface to build.</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISurfacePatch CreateCanonicalISurfacePatch(int select)
        {
            ISurfacePatchConstruction patch = mFactory.NewSurfacePatch();
            if (null == patch)
                return null;

            // Selects above 8 return null.
            if (select > 8)
                return null;

            ICurveChainConstruction exteriorLoop = mFactory.NewCurveChain();
            if (null == exteriorLoop)
                return null;
            ILineStringConstruction boundaryCurveString = mFactory.NewLineString();
            if (null == boundaryCurveString)
                return null;

            // The exterior loop is a 10 by 3 rectangle from (-5, 0) to (5, 3).
            double xMin = -5;
            double xMax = 5;
            double yMin = 0;
            double yMax = 3;
            double dX = 1;
            // dY is used as the gap between holes and the edge margin, not as a vertical step;
            // every hole sits 0.25 above the bottom edge.
            double dY = 0.25;
            double dW = 0.25;
            double dH = 0.75;

            boundaryCurveString.AddPoint(new DPoint3d(xMin, yMin, 0.0));
            boundaryCurveString.AddPoint(new DPoint3d(xMax, yMin, 0.0));
            boundaryCurveString.AddPoint(new DPoint3d(xMax, yMax, 0.0));
            boundaryCurveString.AddPoint(new DPoint3d(xMin, yMax, 0.0));
            boundaryCurveString.AddPoint(new DPoint3d(xMin, yMin, 0.0));
            exteriorLoop.AddCurve(boundaryCurveString);
            patch.SetExteriorLoop(exteriorLoop);
           
            // select requests that many holes; select 0 gives a patch with no holes.
            if (select > 0) // add holes
            {
                int numHoles = select;
                int i = 0;
                // The first hole starts 0.25 in from the left edge, at x = -4.75.
                double xStart = xMin + dY;
                double yStart = yMin + dY;
                while (i < numHoles)
                {
                    ICurveChainConstruction interiorLoop = mFactory.NewCurveChain();
                    if (null == interiorLoop)
                        return null;

                    ILineStringConstruction holeCurvestring = mFactory.NewLineString();
                    if (null == holeCurvestring)
                        return null;

                    // Each hole is 1 wide and 0.75 high, and holes sit 1.25 apart from one start
                    // to the next.
                    double xEnd = xStart + dX;
                    double yEnd = yStart + dH;
                    // Stops once a hole would reach within 0.0025 of the right edge. Hole 7 would
                    // end at x = 5.0, so select 8 yields only 7 holes.
                    if (xEnd > xMax - 0.01 * dY)
                        break;

                    holeCurvestring.AddPoint(new DPoint3d(xStart, yStart, 0.0));
                    holeCurvestring.AddPoint(new DPoint3d(xEnd, yStart, 0.0));
                    holeCurvestring.AddPoint(new DPoint3d(xEnd, yEnd, 0.0));
                    holeCurvestring.AddPoint(new DPoint3d(xStart, yEnd, 0.0));
                    holeCurvestring.AddPoint(new DPoint3d(xStart, yStart, 0.0));
                    interiorLoop.AddCurve(holeCurvestring);
                    patch.AddHoleLoop(interiorLoop);

                    i++;
                    // The next hole starts one gap to the right of this one's end.
                    xStart = xEnd + dY;
                }
            }

            return patch;
        }

        /// <summary>
        /// Internal function for new closed geometry boundaries.
        /// </summary>
        /// <param name="boundaryType">boundary type code for creating closed geometry boundaries</param>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <param name="x0">x value of initial point</param>
        /// <param name="y0">y value of initial point</param>
        /// <param name="ax">span of line segment along x</param>
        /// <param name="ay">span of line segment along y</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        private IDgnCurveVector NewClosedLoop(int boundaryType, int select, double x0, double y0, double ax, double ay)
        {
            // The boundary type code is set before members are added; callers pass 2 or 3.
            IDgnCurveVectorConstruction dgnCurveVectorConstruct = mFactory.NewDgnCurveVector();
            dgnCurveVectorConstruct.SetBoundaryType(boundaryType);

            // (x0, y0) is the centre, and ax and ay are half-widths, so the loop spans 2 * ax by 2
            // * ay.
            double x1 = x0 - ax;
            double x2 = x0 + ax;
            double y1 = y0 - ay;
            double y2 = y0 + ay;

            // Select 0 is a closed rectangle, 1 a full ellipse, and 2 a half ellipse closed by a
            // chord; other selects add no member.
            if (0 == select)
            {
                ILineStringConstruction lsqc = mFactory.NewLineString();
                lsqc.AddPoint(new DPoint3d(x1, y1, 0.0));
                lsqc.AddPoint(new DPoint3d(x2, y1, 0.0));
                lsqc.AddPoint(new DPoint3d(x2, y2, 0.0));
                lsqc.AddPoint(new DPoint3d(x1, y2, 0.0));
                // The repeated first point closes the rectangle.
                lsqc.AddPoint(new DPoint3d(x1, y1, 0.0));
                dgnCurveVectorConstruct.AddMember(lsqc);
            }
            else if (1 == select)
            {
                dgnCurveVectorConstruct.AddMember(
                    mFactory.NewCircularOrEllipticArc(
                        new DEllipse3d(
                            new DPoint3d(x0, y0, 0),
                            new DVector3d(ax, 0, 0),
                            new DVector3d(0, ay, 0),
                            Angle.Zero,
                            Angle.TWOPI)));
            }
            else if (2 == select)
            {
                dgnCurveVectorConstruct.AddMember(
                    mFactory.NewCircularOrEllipticArc(
                        new DEllipse3d(
                            new DPoint3d(x0, y0, 0),
                            new DVector3d(ax, 0, 0),
                            new DVector3d(0, ay, 0),
                            Angle.Zero,
                            Angle.PI)));
                // The chord joins (x1, y0) and (x2, y0), the two ends of the half ellipse from 0
                // to pi, so the loop closes.
                dgnCurveVectorConstruct.AddMember(
                    mFactory.NewLineSegment(
                        new DPoint3d(x1, y0, 0.0),
                        new DPoint3d(x2, y0, 0.0)));
            }

            // The validation result is ignored.
            dgnCurveVectorConstruct.ValidateConstruction();
            return dgnCurveVectorConstruct;
        }

        /// <summary>
        /// Create canonical Dgn CurveVector.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnCurveVector CreateCanonicalIDgnCurveVector(int select)
        {
            // Layout of the 12 variants: 0..4 wrap one open curve each, 5 is two joined segments,
            // 6..8 are single closed loops, and 9..11 are parity regions.
            if (select <= 4)
            {
                IDgnCurveVectorMember curveVectorMember = null;
                if (0 == select)
                    curveVectorMember = CreateCanonicalILineSegment(0);
                else if (1 == select)
                    curveVectorMember = CreateCanonicalICircularArc(0);
                else if (2 == select)
                    curveVectorMember = CreateCanonicalILineString(0);
                else if (3 == select)
                    curveVectorMember = CreateCanonicalIBsplineCurve(0);
                else if (4 == select)
                    curveVectorMember = CreateCanonicalITransitionSpiral(0);

                if (null != curveVectorMember)
                {
                    IDgnCurveVectorConstruction dgnCurveVector = mFactory.NewDgnCurveVector();
                    if (null == dgnCurveVector)
                        return null;
                    // Boundary type 1 marks an open path.
                    dgnCurveVector.SetBoundaryType(1);  // ..._OpenPath;   // 1
                    dgnCurveVector.AddMember(curveVectorMember);
                    dgnCurveVector.ValidateConstruction();
                    return dgnCurveVector;
                }
            }
            else
            {
                if (select == 5)
                {
                    IDgnCurveVectorConstruction dgnCurveVector = mFactory.NewDgnCurveVector();
                    dgnCurveVector.SetBoundaryType(1);      // ..._OpenPath;   // 1
                    // The two segments meet at (1, 0, 0), so the path is continuous.
                    dgnCurveVector.AddMember(mFactory.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0)));
                    dgnCurveVector.AddMember(mFactory.NewLineSegment(new DPoint3d(1, 0, 0), new DPoint3d(2, 0, 0)));
                    dgnCurveVector.ValidateConstruction();
                    return dgnCurveVector;
                }

                select -= 6;
                // Selects 6..8 become loop variants 0..2 of NewClosedLoop.
                if (select < s_numClosedCurveChain)
                {
                    return NewClosedLoop(2, select, 0, 0, 1, 1);    // ..._DefaultClosedPath;   // 2
                }

                select -= s_numClosedCurveChain;
                // Selects 9..11 become loop variants 0..2 again, now inside a parity region.
                if (select < s_numClosedCurveChain)
                {
                    IDgnCurveVectorConstruction dgnCurveVector = mFactory.NewDgnCurveVector();
                    dgnCurveVector.SetBoundaryType(4); // ..._ParityRegion;   // 4
                    // A 20 by 20 outer loop centred at the origin with two 2 by 2 inner loops at x
                    // = 0 and x = 5, both lying inside it.
                    dgnCurveVector.AddMember(NewClosedLoop(2, select, 0, 0, 10, 10));    // ..._DefaultClosedPath;   // 2
                    dgnCurveVector.AddMember(NewClosedLoop(3, select, 0, 0, 1, 1));    // ..._UnionRegion;   // 3
                    dgnCurveVector.AddMember(NewClosedLoop(3, select, 5, 0, 1, 1));    // ..._UnionRegion;   // 3
                    dgnCurveVector.ValidateConstruction();
                    return dgnCurveVector;
                }
            }
            return null;
        }

        /// <summary>
        /// Create a parameteric surface.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public IParametricSurface CreateCanonicalIParametricSurface(int select)
        {
            // Select is passed on, but the B-spline surface ignores it, so every variant is the
            // same surface.
            return CreateCanonicalIBsplineSurface(select);
        }

        /// <summary>
        /// Create canonical block.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IBlock CreateCanonicalIBlock(int select)
        {
            double halfX = 1.0;
            double halfY = 1.0;
            double halfZ = 1.0;
            // Selects outside 0..3 return null; select 1, 2 or 3 doubles the half-size in x, y or
            // z.
            if (AdjustScales(ref halfX, ref halfY, ref halfZ, select))
                return mFactory.NewBlock(CurrentPlacement,
                                         new DPoint3d(-halfX, -halfY, -halfZ),
                                         new DPoint3d(halfX, halfY, halfZ),
                                         0 == (select & 0x01));
            return null;
        }

        /// <summary>
        /// Create generic extruded box.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnBox CreateCanonicalIDgnBox(int select)
        {
            DTransform3d localToWorld;
            IPlacement placement = CurrentPlacement;
            // Corners and axes come from the normalized frame, so the box follows the current
            // placement's origin and orientation.
            placement.GetNormalizedFrame(out localToWorld);

            double halfX = 1.0;
            double halfY = 1.0;
            double halfZ = 1.0;
            // Select 3 doubles halfZ, but halfZ is not passed on below, so select 3 gives the same
            // box as select 0 apart from the capped flag.
            if (AdjustScales(ref halfX, ref halfY, ref halfZ, select))
            {
                DPoint3d baseCenter = localToWorld * new DPoint3d(0, 0, 0);
                // The top is 1 unit above the base along the local z axis whatever the scale
                // factors are.
                DPoint3d topCenter = localToWorld * new DPoint3d(0, 0, 1.0);
                DVector3d vectorX = localToWorld.ColumnX;
                DVector3d vectorY = localToWorld.ColumnY;
                // The same half-widths are passed for the base and the top, so the box does not
                // taper.
                return mFactory.NewDgnBox(baseCenter, topCenter, vectorX, vectorY, halfX, halfY, halfX, halfY, 0 == (select & 0x01));
            }
            return null;
        }

        /// <summary>
        /// Create canonical torus.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnTorusPipe CreateCanonicalIDgnTorusPipe(int select)
        {
            DTransform3d localToWorld;
            IPlacement placement = CurrentPlacement;
            placement.GetNormalizedFrame(out localToWorld);

            double majorRadius = 1.0;
            // The minor radius is a tenth of the major radius, so the pipe is thin relative to its
            // ring.
            double minorRadius = 0.1;
            double sweepRange = 90.0;
            // Select 3 doubles the sweep from 90 to 180 degrees.
            if (AdjustScales(ref majorRadius, ref minorRadius, ref sweepRange, select))
            {
                DPoint3d center = localToWorld * new DPoint3d(0, 0, 0);
                DPoint3d axis = localToWorld *  new DPoint3d(0, 0, 1);
                DVector3d vectorX = localToWorld.ColumnX;
                DVector3d vectorY = localToWorld.ColumnY;
                return mFactory.NewDgnTorusPipe(center, vectorX, vectorY, majorRadius, minorRadius, Angle.FromDegrees(sweepRange), 0 == (select & 0x01));
            }
            return null;
        }


        /// <summary>
        /// Create canonical generic sphere.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnSphere CreateCanonicalIDgnSphere(int select)
        {
            DTransform3d localToWorld;
            IPlacement placement = CurrentPlacement;
            placement.GetNormalizedFrame(out localToWorld);

            double radiusP = 1.0; // xyRadius
            double radiusQ = 1.0;
            // Selects outside 0..2 return null.
            if (AdjustScales(ref radiusP, ref radiusQ, select))
            {
                DPoint3d center = localToWorld * new DPoint3d(0, 0, 0);
                DVector3d vectorX = localToWorld.ColumnX;
                DVector3d vectorZ = localToWorld.ColumnZ;
                // Latitude runs from -90 for 180 degrees, covering the whole sphere from pole to
                // pole.
                return mFactory.NewDgnSphere(center, vectorX, vectorZ, radiusP, radiusQ, Angle.FromDegrees(-90.0), Angle.FromDegrees(180.0), 0 == (select & 0x01));
            }
            return null;
        }

        /// <summary>
        /// Create canonical generic cone.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnCone CreateCanonicalIDgnCone(int select)
        {
            DTransform3d localToWorld;
            IPlacement placement = CurrentPlacement;
            placement.GetNormalizedFrame(out localToWorld);

            double primaryRadius = 1.0;
            double secondaryRadius = 1.0;
            double height = 1.0;
            // Select 3 doubles the height to 2, which moves the top centre along the local z axis.
            if (AdjustScales(ref primaryRadius, ref secondaryRadius, ref height, select))
            {
                DPoint3d baseCenter = localToWorld * new DPoint3d(0, 0, 0);
                DPoint3d topCenter = localToWorld * new DPoint3d(0, 0, height);
                DVector3d vectorX = localToWorld.ColumnX;
                DVector3d vectorY = localToWorld.ColumnY;
                return mFactory.NewDgnCone(baseCenter, topCenter, vectorX, vectorY, primaryRadius, secondaryRadius, 0 == (select & 0x01));
            }
            return null;
        }

        /// <summary>
        /// Create canonical Solid - extrusion.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnExtrusion CreateCanonicalIDgnExtrusion(int select)
        {
            // Select 0 extrudes an open half-circle arc without caps; select 1 extrudes a full
            // disk with caps; other selects return null.
            if (0 == select)
            {
                IDgnExtrusionConstruction extrusion = mFactory.NewDgnExtrusion();
                if (null == extrusion)
                    return null;
                extrusion.SetBaseGeometry(mFactory.NewCircularArc(CurrentPlacement, 3.0, Angle.Zero, Angle.PI));
                // The extrusion direction is not along the local z axis, so the sweep is slanted.
                extrusion.SetExtrusionVector(new DVector3d(1.0, 2.0, 3.0));
                extrusion.SetCapped(false);
                extrusion.ValidateConstruction();
                return extrusion;
            }
            if (1 == select)
            {
                IDgnExtrusionConstruction extrusion = mFactory.NewDgnExtrusion();
                if (null == extrusion)
                    return null;
                extrusion.SetBaseGeometry(mFactory.NewCircularDisk(CurrentPlacement, 3.0));
                extrusion.SetExtrusionVector(new DVector3d(1.0, 2.0, 3.0));
                extrusion.SetCapped(true);
                extrusion.ValidateConstruction();
                return extrusion;
            }
            return null;
        }

        /// <summary>
        /// Create canonical Solid - revolution.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnRotationalSweep CreateCanonicalIDgnRotationalSweep(int select)
        {
            if (select < 2)
            {
                // Select 0 is uncapped and select 1 is capped; other selects return null.
                var capped = (0 == (select & 0x01)) ? false : true;
                DTransform3d localToWorld;
                IPlacement placement = CurrentPlacement;
                placement.GetNormalizedFrame(out localToWorld);
                // Centre and axis come from the current frame, so the sweep revolves about its
                // local z axis.
                DPoint3d center = localToWorld * new DPoint3d(0, 0, 0);
                DVector3d axis = localToWorld * new DVector3d(0, 0, 1);
                var points = new List<DPoint3d>();
                // The profile is a triangle in the local xz-free plane at x = 1..3, away from the
                // axis so the revolution does not cross it.
                var point0 = localToWorld * new DPoint3d(1, 0, 0);
                points.Add(point0);
                points.Add(localToWorld * new DPoint3d(3, 0, 0));
                points.Add(localToWorld * new DPoint3d(2, 2, 0));
                // The first point is added again at the end to close the profile.
                points.Add(point0);

                IPolygonConstruction polygon = mFactory.NewPolygon();
                ILineStringConstruction linestring = mFactory.NewLineString();
                foreach(var point in points)
                {
                    polygon.AddPoint(point);
                    linestring.AddPoint(point);
                }
                
                IDgnRotationalSweepConstruction construction = mFactory.NewDgnRotationalSweep();
                if (null == construction)
                    return null;
                // A capped sweep uses the polygon, which encloses an area; an uncapped sweep uses
                // the line string through the same points.
                if (capped)
                    construction.SetBaseGeometry(polygon);
                else
                    construction.SetBaseGeometry(linestring);
                construction.SetCenter(center);
                construction.SetAxis(axis);
                construction.SetCapped(capped);
                // Unlike the other Dgn solids here, this construction is returned without a
                // ValidateConstruction call.
                return construction;
            }
            return null;
        }

        /// <summary>
        /// Create canonical Solid - sweep.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IDgnRuledSweep CreateCanonicalIDgnRuledSweep(int select)
        {
            if (select < 2)
            {
                // Select 0 is uncapped and select 1 is capped; other selects return null.
                var capped = (0 == (select & 0x01)) ? false : true;
                DTransform3d localToWorld;
                DTransform3d toWorld = CurrentTransform;
                DTransform3d localToOther;
                IPlacement placement = CurrentPlacement;
                placement.GetNormalizedFrame(out localToWorld);
                // The second contour sits one unit along the local z axis from the first, because
                // the translation is applied before the placement frame.
                localToOther = localToWorld * DTransform3d.FromTranslation(0, 0, 1);

                var points = new List<DPoint3d>();
                points.Add(new DPoint3d(0, 0, 0));
                points.Add(new DPoint3d(1, 0, 0));
                points.Add(new DPoint3d(1, 1, 0));
                points.Add(new DPoint3d(0, 1, 0));
                points.Add(new DPoint3d(0, 0, 0));

                IDgnRuledSweepConstruction construction = mFactory.NewDgnRuledSweep();
                if (null == construction)
                    return null;
                construction.SetCapped(capped);
                if (capped)
                {
                    // Contours are created directly instead of through mFactory, so this variant
                    // always uses those concrete types whatever factory was given.
                    var profile0 = new Polygon();
                    var profile1 = new Polygon();

                    foreach (var point in points)
                    {
                        profile0.AddPoint(localToWorld * point);
                        profile1.AddPoint(localToOther * point);
                    }

                    construction.AddContour(profile0);
                    construction.AddContour(profile1);
                }
                else
                {
                    var profile0 = new LineString();
                    var profile1 = new LineString();

                    foreach (var point in points)
                    {
                        profile0.AddPoint(localToWorld * point);
                        profile1.AddPoint(localToOther * point);
                    }

                    construction.AddContour(profile0);
                    construction.AddContour(profile1);
                }
                construction.ValidateConstruction();

                return construction;
            }
            return null;
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICircularCone CreateCanonicalICircularCone(int select)
        {
            double baseRadius = 1.0;
            double topRadius = 1.0;
            double Height = 1.0;
            // The AdjustScales result is ignored, so selects outside 0..3 still yield a unit cone.
            AdjustScales(ref baseRadius, ref topRadius, ref Height, select);
            return
                mFactory.NewCircularCone(CurrentPlacement, baseRadius, topRadius, Height, 0 == (select & 0x01));
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISkewedCone CreateCanonicalISkewedCone(int select)
        {
            double xRadius = 1.0;
            double yRadius = 1.0;
            // The AdjustScales result is ignored, so selects outside 0..2 still yield a cone.
            AdjustScales(ref xRadius, ref yRadius, select);
            // The top point (1, 1, 1) lies off the axis, which gives the skew; even selects pass
            // true and odd selects pass false for the last argument.
            return mFactory.NewSkewedCone(CurrentPlacement, new DPoint3d(1, 1, 1), xRadius, yRadius, 0 == (select & 0x01));
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISphere CreateCanonicalISphere(int select)
        {
            // Select is not used, so every variant is the same unit sphere.
            return mFactory.NewSphere(CurrentPlacement, 1.0);
        }

        /// <summary>
        /// Create single criterion instance for each Create method.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ITorusPipe CreateCanonicalITorusPipe(int select)
        {
            // Select changes only the final flag: even selects pass true and odd selects pass
            // false.
            return mFactory.NewTorusPipe(CurrentPlacement,
                                         2.0,
                                         0.5,
                                         Angle.FromDegrees(0),
                                         Angle.FromDegrees(180),
                                         0 == (select & 0x01));
        }

        /// <summary>
        /// The origin followed by the six unit axis points, positive then negative.
        /// </summary>
        private static readonly DPoint3d[] sPoints = 
        {
            new DPoint3d(   0,   0,  0  ),
            new DPoint3d(   1,   0,  0  ),
            new DPoint3d(   0,   1,  0  ),
            new DPoint3d(   0,   0,  1  ),
            new DPoint3d(  -1,   0,  0  ),
            new DPoint3d(   0,  -1,  0  ),
            new DPoint3d(   0,   0, -1  )
        };
        /// <summary>
        /// Must match sPoints.Length so the enumeration visits each point once.
        /// </summary>
        private static int sNumICoordinate = 7;

        /// <summary>
        /// Create Point.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ICoordinate CreateCanonicalICoordinate(int select)
        { 
            // The modulo lets any non-negative select pick a point; a negative select gives a
            // negative index and throws.
            return mFactory.NewCoordinate(sPoints[select % sPoints.Length]);
        }

        /// <summary>
        /// Six unit axis directions plus one general direction that is not axis-aligned.
        /// </summary>
        private static readonly DVector3d[] sVectors = 
        {
            new DVector3d(   1,   0,  0  ),
            new DVector3d(   0,   1,  0  ),
            new DVector3d(   0,   0,  1  ),
            new DVector3d(  -1,   0,  0  ),
            new DVector3d(   0,  -1,  0  ),
            new DVector3d(   0,   0, -1  ),
            new DVector3d(   1,   2,  3  ),
        };
        /// <summary>
        /// Must match sVectors.Length so the enumeration visits each vector once.
        /// </summary>
        private static int sNumIVector = 7;

        /// <summary>
        /// Create canonical vector.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry or null if factory not assigned.</returns>
        public IVector CreateCanonicalIVector(int select)
        { 
            return
                mFactory.NewVector(new DPoint3d(0, 0, 0), sVectors[select % sVectors.Length]);
        }

        /// <summary>
        /// Create canonical transition Angle::Sweep spiral <see cref="ITransitionSpiral"/>.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ITransitionSpiral CreateCanonicalITransitionSpiral(int select)
        {
            ITransitionSpiralConstruction transitionSpiral = mFactory.NewTransitionSpiral();
            if (null == transitionSpiral)
                return null;

            // The spiral type is passed as a name string, so its spelling must match what the
            // reading code expects.
            transitionSpiral.SetSpiralType("Clothoid");
            transitionSpiral.SetStartBearing(Angle.FromRadians(0.0));
            // Starts with zero radius and a bearing of 0 radians and ends with radius 1 at 2
            // radians.
            transitionSpiral.SetStartRadius(0.0);
            transitionSpiral.SetEndBearing(Angle.FromRadians(2.0));
            transitionSpiral.SetEndRadius(1.0);
            transitionSpiral.SetActiveStartFraction(0.0);
            transitionSpiral.SetActiveEndFraction(1.0);
            // A fixed placement at (1, 2, 3) is used, so this spiral does not follow the current
            // placement.
            IPlacement placement = new PlacementZX(new DPoint3d(1, 2, 3));
            transitionSpiral.SetPlacement(placement);
            // Returns null when validation fails, so the primitive-curve variant 4 can be null
            // even with a working factory.
            if (transitionSpiral.ValidateConstruction())
                return transitionSpiral;
            return null;
        }

        /// <summary>
        /// Create spiral.
        /// </summary>
        /// <param name="select">indexes geometry created in a defined manner</param>
        /// <returns>New geometry object or null if factory not assigned.</returns>
        public ISpiral CreateCanonicalISpiral(int select)
        {
            ISpiralConstruction spiral = mFactory.NewSpiral();
            if (null == spiral)
                return null;

            spiral.SetSpiralType("Clothoid");
            spiral.SetStartPoint(new DPoint3d(0, 0, 0));
            spiral.SetStartBearing(Angle.FromRadians(0));
            spiral.SetStartCurvature(0);
            // The end point is a fixed value given to ten decimal places, so it is not recomputed
            // if the bearings or curvatures change.
            spiral.SetEndPoint(new DPoint3d(2.6703873926, 1.9952474227, 0));
            spiral.SetEndBearing(Angle.FromRadians(2.0));
            spiral.SetEndCurvature(1.0);
            return spiral;
        }

        /// <summary>
        /// Gets the canonical geometry delegate dictionary.
        /// </summary>
        /// <value>The canonical geometry delegate dictionary.</value>
        internal Dictionary<Type, D_CreateIndexedGeometry> CanonicalGeometryDelegateDictionary
        {
            get { return mCanonicalGeometryDelegateDictionary; }
        }

        /// <summary>
        /// Each type may appear only once; a repeated Add throws ArgumentException while the object
        /// is being constructed.
        /// </summary>
        private void InitCanonicalGeometryDelegateDictionary()
        {
            // For initially included IGeometry types, use the methods already defined in this class.
            mCanonicalGeometryDelegateDictionary = new Dictionary<Type, D_CreateIndexedGeometry>();

            mCanonicalGeometryDelegateDictionary.Add(typeof(IPointChain), new D_CreateIndexedGeometry(CreateCanonicalIPointChain));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISharedGroupInstance), new D_CreateIndexedGeometry(CreateCanonicalISharedGroupInstance));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ITransformedGeometry), new D_CreateIndexedGeometry(CreateCanonicalITransformedGeometry));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICoordinate), new D_CreateIndexedGeometry(CreateCanonicalICoordinate));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISingleLineText), new D_CreateIndexedGeometry(CreateCanonicalISingleLineText));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IVector), new D_CreateIndexedGeometry(CreateCanonicalIVector));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICurveReference), new D_CreateIndexedGeometry(CreateCanonicalICurveReference));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICurveChain), new D_CreateIndexedGeometry(CreateCanonicalICurveChain));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IBsplineCurve), new D_CreateIndexedGeometry(CreateCanonicalIBsplineCurve));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICircularArc), new D_CreateIndexedGeometry(CreateCanonicalICircularArc));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISpiral), new D_CreateIndexedGeometry(CreateCanonicalISpiral));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ITransitionSpiral), new D_CreateIndexedGeometry(CreateCanonicalITransitionSpiral));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IPrimitiveCurveReference), new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurveReference));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IEllipticArc), new D_CreateIndexedGeometry(CreateCanonicalIEllipticArc));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ILineSegment), new D_CreateIndexedGeometry(CreateCanonicalILineSegment));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ILineString), new D_CreateIndexedGeometry(CreateCanonicalILineString));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IInterpolatingCurve), new D_CreateIndexedGeometry(CreateCanonicalIInterpolatingCurve));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IAdjacentSurfacePatches), new D_CreateIndexedGeometry(CreateCanonicalIAdjacentSurfacePatches));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IParametricSurfacePatch), new D_CreateIndexedGeometry(CreateCanonicalIParametricSurfacePatch));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IPolygon), new D_CreateIndexedGeometry(CreateCanonicalIPolygon));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICircularDisk), new D_CreateIndexedGeometry(CreateCanonicalICircularDisk));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IEllipticDisk), new D_CreateIndexedGeometry(CreateCanonicalIEllipticDisk));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISurfaceBySweptCurve), new D_CreateIndexedGeometry(CreateCanonicalISurfaceBySweptCurve));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISurfaceByRuledSweep), new D_CreateIndexedGeometry(CreateCanonicalISurfaceByRuledSweep));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISurfacePatch), new D_CreateIndexedGeometry(CreateCanonicalISurfacePatch));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IBsplineSurface), new D_CreateIndexedGeometry(CreateCanonicalIBsplineSurface));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IIndexedMesh), new D_CreateIndexedGeometry(CreateCanonicalIIndexedMesh));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnCurveVector), new D_CreateIndexedGeometry(CreateCanonicalIDgnCurveVector));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IBlock), new D_CreateIndexedGeometry(CreateCanonicalIBlock));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICircularCone), new D_CreateIndexedGeometry(CreateCanonicalICircularCone));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICircularCylinder), new D_CreateIndexedGeometry(CreateCanonicalICircularCylinder));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISolidBySweptSurface), new D_CreateIndexedGeometry(CreateCanonicalISolidBySweptSurface));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISolidByRuledSweep), new D_CreateIndexedGeometry(CreateCanonicalISolidByRuledSweep));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISkewedCone), new D_CreateIndexedGeometry(CreateCanonicalISkewedCone));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISphere), new D_CreateIndexedGeometry(CreateCanonicalISphere));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ITorusPipe), new D_CreateIndexedGeometry(CreateCanonicalITorusPipe));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IShelledSolid), new D_CreateIndexedGeometry(CreateCanonicalIShelledSolid));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnBox), new D_CreateIndexedGeometry(CreateCanonicalIDgnBox));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnSphere), new D_CreateIndexedGeometry(CreateCanonicalIDgnSphere));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnCone), new D_CreateIndexedGeometry(CreateCanonicalIDgnCone));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnTorusPipe), new D_CreateIndexedGeometry(CreateCanonicalIDgnTorusPipe));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnExtrusion), new D_CreateIndexedGeometry(CreateCanonicalIDgnExtrusion));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnRotationalSweep), new D_CreateIndexedGeometry(CreateCanonicalIDgnRotationalSweep));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IDgnRuledSweep), new D_CreateIndexedGeometry(CreateCanonicalIDgnRuledSweep));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISharedGroupDef), new D_CreateIndexedGeometry(CreateCanonicalISharedGroupDef));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IGroup), new D_CreateIndexedGeometry(CreateCanonicalIGroup));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICurveGroup), new D_CreateIndexedGeometry(CreateCanonicalICurveGroup));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IPointGroup), new D_CreateIndexedGeometry(CreateCanonicalIPointGroup));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISurfaceGroup), new D_CreateIndexedGeometry(CreateCanonicalISurfaceGroup));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISolidGroup), new D_CreateIndexedGeometry(CreateCanonicalISolidGroup));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IOperation), new D_CreateIndexedGeometry(CreateCanonicalIOperation));
            
            // The abstract kinds are registered after the concrete ones; their generators dispatch
            // to the concrete Create* methods.
            mCanonicalGeometryDelegateDictionary.Add(typeof(IPoint), new D_CreateIndexedGeometry(CreateCanonicalIPoint));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISinglePoint), new D_CreateIndexedGeometry(CreateCanonicalISinglePoint));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ICurve), new D_CreateIndexedGeometry(CreateCanonicalICurve));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IPrimitiveCurve), new D_CreateIndexedGeometry(CreateCanonicalIPrimitiveCurve));
            // The one-argument overload is chosen here because the delegate takes a single int.
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISurface), new D_CreateIndexedGeometry(CreateCanonicalISurface));
            mCanonicalGeometryDelegateDictionary.Add(typeof(IParametricSurface), new D_CreateIndexedGeometry(CreateCanonicalIParametricSurface));
            mCanonicalGeometryDelegateDictionary.Add(typeof(ISolid), new D_CreateIndexedGeometry(CreateCanonicalISolid));
        }

        // primitives
        private static int sNumILineSegment = 1;
        private static int sNumICircularArc = 4;
        private static int sNumIEllipticArc = 1;
        /// <summary>
        /// Nine text variants draw from three groups of three adjacent values, each group 6 apart:
        /// 0-2, 6-8 and 12-14.
        /// </summary>
        private static int[] sTextAdjustValues = {  0,  1,  2,   // selects 0,1,2
                                                    6,  7,  8,   // selects 3,4,5
                                                   12, 13, 14 }; // selects 6,7,8
        /// <summary>
        /// Must equal sTextAdjustValues.Length, because selects at or beyond the table length
        /// return null.
        /// </summary>
        private static int sNumISingleLineText = 9;
        private static int sNumICircularDisk = 1;
        /// <summary>
        /// Three elliptic disk variants: equal radii, the primary doubled, and the secondary
        /// doubled.
        /// </summary>
        private static int sNumIEllipticDisk = 3;
        private static int sNumICircularCylinder = 3;
        private static int sNumISinglePoint = 4;
        /// <summary>
        /// Declared after sNumISinglePoint so that value is set before this sum is formed; the two
        /// extra variants are the point chain and point group.
        /// </summary>
        private static int sNumIPoint = sNumISinglePoint + 2;
        private static int sNumICurve = 1;
        private static int sNumIDgnCurveVectorMember = 1;
        private static int sNumISweepable = 5;
        /// <summary>
        /// Must match the five branches of CreateCanonicalIPrimitiveCurve.
        /// </summary>
        private static int sNumIPrimitiveCurve = 5;
        private static int sNumIGeometry = 1;
        private static int sNumISurface = 1;
        /// <summary>
        /// Counts 14 variants, while CreateCanonicalISolid accepts selectA 0..14, so the
        /// enumeration reaches variants 0..13.
        /// </summary>
        private static int sNumISolid = 14;
        private static int sNumICurveChain = 1;
        private static int sNumIClosedCurveChain = 1;
        private static int sNumICurveReference = 1;
        private static int sNumIPrimitiveCurveReference = 1;
        private static int sNumIParametricSurfacePatch = 2;
        private static int sNumIAdjacentSurfacePatches = 3;
        /// <summary>
        /// Must agree with numSelect in CreateCanonicalIBsplineCurve, where the same product bounds
        /// the accepted selects.
        /// </summary>
        private static int sNumIBsplineCurve = 5 * 3 * 4 * 3;
        // Inner loop: point counts ic_pointCount[i], i = n % 2
        private static int[] ic_pointCount = {4, 20};
        // Inner loop: end conditions ic_endCondition[i], i = n % 3
        private static int[] ic_endCondition = {-1, 1, -2};
        // Inner Loop: Knot conditions ic_knotCondition[i], i = n % 2
        private static int[] ic_knotCondition = {1, 2};
        private static int sNumIBsplineSurface = 1;
        private static int sNumICurveGroup = 1;
        private static int sNumIGroup = 1;
        /// <summary>
        /// Six variants: selects 0 and 1 are flat, 2 and 3 bend with v, 4 and 5 bend with u.
        /// </summary>
        private static int sNumIIndexedMesh = 6;
        private static int sNumIShelledSolid = 1;
        private static int sNumIOperation = 4;
        private static int sNumILineString = 1;
        private static int sNumIPointChain = 1;
        private static int sNumIPointGroup = 1;
        /// <summary>
        /// Eight variants: four regular polygons (selects 0..3) and four wavy outlines (selects
        /// 4..7).
        /// </summary>
        private static int sNumIPolygon = 8;
        private static int sNumISharedGroupDef = 1;
        private static int sNumISharedGroupInstance = 1;
        private static int sNumISolidByRuledSweep = 2;
        private static int sNumISolidBySweptSurface = 2;
        private static int sNumISolidGroup = 1;
        private static int sNumISurfaceBySweptCurve = 1;
        private static int sNumSurfaceByRuledSweep = 1;
        private static int sNumISurfaceGroup = 1;
        private static int sNumITransformedGeometry = 1;
        /// <summary>
        /// Five variants give patches with 0 to 4 holes.
        /// </summary>
        private static int sNumISurfacePatch = 5;
        /// <summary>
        /// Three loop shapes in NewClosedLoop: rectangle, full ellipse and half ellipse with chord.
        /// </summary>
        private static int s_numClosedCurveChain = 3;
        /// <summary>
        /// 5 single-curve paths + 1 two-segment path + 3 closed loops + 3 parity regions = 12.
        /// </summary>
        private static int sNumIDgnCurveVector = 12;
        private static int sNumIParametricSurface = 1;
        private static int sNumIBlock = 4;
        private static int sNumIDgnBox = 4;
        private static int sNumIDgnTorusPipe = 4;
        private static int sNumIDgnSphere = 3;
        private static int sNumIDgnCone = 4;
        private static int sNumIDgnExtrusion = 2;
        private static int sNumIDgnRotationalSweep = 1;
        private static int sNumIDgnRuledSweep = 1;
        private static int sNumICircularCone = 4;
        private static int sNumISkewedCone = 1;
        private static int sNumISphere = 1;
        private static int sNumITorusPipe = 1;
        private static int sNumITransitionSpiral = 1;
        private static int sNumISpiral = 1;
    }
}
