/*
 * Models a structural surface member for clash distance checks and analytical-model output. The
 * first constructor builds one expanded prism solid per region, reads the centroid and boundary
 * polygons, snaps each opening onto both of their planes, and then lets SetAnalysisLocation pick
 * which polygon and opening list become the analysis location. NonPlanarMemberGenerator handles
 * cylindrical and elliptical-cylindrical members. It unrolls their boundaries into an (angle,
 * height) plane, slices that plane at angle cuts, and traces 2D polygons between neighbouring
 * cuts. It then maps each polygon back onto the surface as a planar 3D polygon and wraps it with
 * the second constructor. Inside the generator, ProjectBoundariesTo2DSpace must run first, because
 * the slicing and back-mapping steps read the projected boundaries, start point and minimum height
 * that it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
{
    using Api_5_0;

    /// <summary>
    /// Provides functionality needed to support clash-detection (how far a point is from an analysis member, through their solids) and analytical model creation and querying.
    /// </summary>
    internal class IsmAnalysisSurfaceMember : IsmAnalysisMember
    {
        #region Private fields

        /// <summary>
        /// Centroid polygon of the whole member; it stays null when the member cannot supply one,
        /// and then the centroid plane and the centroid opening list are not built.
        /// </summary>
        private IsmPolygon3D m_centroidLocation;
        /// <summary>
        /// Opening outlines snapped onto the centroid plane; skipped openings mean this list need
        /// not line up index-for-index with the member's openings.
        /// </summary>
        private List<IsmPolygon3D> m_openingCentroidLocations;
        /// <summary>
        /// Outer boundary (member line) polygon; like the centroid polygon it may be null, and its
        /// plane drives the member-line opening snapping.
        /// </summary>
        private IsmPolygon3D m_memberLineLocation;
        private List<IsmPolygon3D> m_openingMemberLineLocations;
        /// <summary>
        /// Polygon chosen by SetAnalysisLocation; a null value here is what makes
        /// CanDoAnalyticalModelCalcs report false.
        /// </summary>
        private IsmPolygon3D m_analysisLocation;
        private List<IsmPolygon3D> m_openingAnalysisLocations;
        /// <summary>
        /// Read-only view handed out by OpeningAnalysisLocations; it is rebuilt at the end of each
        /// SetAnalysisLocation call, so it must not be read before the constructor finishes.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<IsmPolygon3D> m_readOnlyOpeningAnalysisLocations;
        /// <summary>
        /// Set to true only by the polygon-based constructor, so only members produced from a
        /// non-planar split report true.
        /// </summary>
        private bool m_isNonPlanarSurfaceMemberSegment;

        #endregion

        #region Properties

        #region Analytical Edge Location
        /// <summary>
        /// Gets the analytical edge in the global coordinate system.
        /// </summary>
        public IsmPolygon3D AnalysisLocation { get { return m_analysisLocation; } }

        /// <summary>
        /// Gets the edge of the centroid polygon, in the global coordinate system.
        /// </summary>
        public IsmPolygon3D CentroidLocation { get { return m_centroidLocation; } }

        /// <summary>
        /// Gets the analytical openings of this sm in the global coordinate system.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<IsmPolygon3D> OpeningAnalysisLocations { get { return m_readOnlyOpeningAnalysisLocations; } }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this IsmAnalysisSurfaceMember has enough information about the surface member to construct a IIsmAnalyticalModel.
        /// If false, only the geometric model should be outputted.
        /// Indicates whether the internal calculations to support an analytical model were successfully completed.
        /// </summary>
        public override bool CanDoAnalyticalModelCalcs
        {
            // With the first constructor this depends on which location DetermineAnalysisLocation
            // chose and whether that polygon was obtained; with the second it follows the supplied
            // polygon.
            get { return null != m_analysisLocation; }
        }

        /// <summary>
        /// Gets an indicator if this member is a surface member.
        /// </summary>
        public override bool IsSurfaceMember
        {
            get { return true; }
        }

        /// <summary>
        /// Exposes the flag set by the polygon constructor, letting callers tell split segments of
        /// a curved member apart from whole planar members.
        /// </summary>
        public override bool IsNonPlanarSurfaceMemberSegment { get { return m_isNonPlanarSurfaceMemberSegment; } }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the IsmAnalysisSurfaceMember class.
        /// </summary>
        /// <param name="surfaceMember">The surface member.</param>
        /// <param name="useSurfaceMemberSection">A value indicating whether to use the surface member cross section when constructing the IsmAnalysisSurfaceMember.</param>
        /// <param name="expandSolidsBy">The distance to expand the solid (both sides) by.</param>
        public IsmAnalysisSurfaceMember(IsmSurfaceMember surfaceMember, bool useSurfaceMemberSection, double expandSolidsBy)
            : base(surfaceMember)
        {
            // create internal structures based on platework
            SetupSolids(surfaceMember, useSurfaceMemberSection, expandSolidsBy);
            // The bounding box is derived from the solids just added, so it must follow
            // SetupSolids; the polygon fields below do not feed into it.
            GenerateBoundingBoxfromSolids();

            // Both polygons may come back null (each is null-checked below); the solids above are
            // built from per-region polygons instead, so they do not depend on these two.
            m_centroidLocation = surfaceMember.CentroidPolygon();
            m_memberLineLocation = surfaceMember.BoundaryPolygon();

            // Each plane is computed once and reused for every opening; a missing polygon leaves
            // its plane null, and the matching opening list then stays empty.
            IsmPlane3D centroidPlane = null;
            if (null != m_centroidLocation)
            {
                centroidPlane = m_centroidLocation.Plane();
            }
            IsmPlane3D memberLinePlane = null;
            if (null != m_memberLineLocation)
            {
                memberLinePlane = m_memberLineLocation.Plane();
            }

            m_openingMemberLineLocations = new List<IsmPolygon3D>();
            m_openingCentroidLocations = new List<IsmPolygon3D>();
            // Every opening is snapped separately onto the member-line plane and the centroid
            // plane, so an opening outline drawn slightly off-plane still ends up coplanar with
            // each candidate analysis polygon; openings without a boundary are dropped from both
            // lists.
            foreach (var opening in surfaceMember.Openings)
            {
                IsmPolygon3D openingLocation = opening.BoundaryPolygon();
                if (null != openingLocation)
                {
                    if (null != memberLinePlane)
                    {
                        IsmPolygon3D openingMemberLocation = openingLocation.SnappedToPlane(memberLinePlane);
                        m_openingMemberLineLocations.Add(openingMemberLocation);
                    }
                    if (null != centroidPlane)
                    {
                        IsmPolygon3D openingCentroidLocation = openingLocation.SnappedToPlane(centroidPlane);
                        m_openingCentroidLocations.Add(openingCentroidLocation);
                    }
                }
            }

            // A missing thickness counts as 0, which gives a characteristic dimension and section
            // dimensions of 0.
            double thickness = surfaceMember.Thickness ?? 0;

            SetCharacteristicDimension(thickness);
            // A plate has one governing size, so minimum and maximum are both the thickness, for
            // example 0.25 gives (0.25, 0.25).
            SetMinMaxSectionDimensions(thickness, thickness);

            // This must come last because SetAnalysisLocation copies the polygons and opening
            // lists filled above; the base class decides between centroid and member line.
            SetAnalysisLocation(DetermineAnalysisLocation());
        }

        /// <summary>
        /// Builds a member for one planar piece of a split curved surface: the given polygon serves
        /// as centroid, member line and solid base at once, and no opening lists are filled because
        /// the piece is traced around the openings already.
        /// </summary>
        public IsmAnalysisSurfaceMember(IsmSurfaceMember surfaceMember, IsmPolygon3D polygon, double polygonMinDimension, double expandSolidsBy)
            : base(surfaceMember)
        {
            // The solid takes the whole member's thickness, not a region thickness, and there is
            // no useSurfaceMemberSection switch here.
            SetupSolidFromPolygon(polygon, surfaceMember.Thickness, expandSolidsBy);
            GenerateBoundingBoxfromSolids();

            m_centroidLocation = polygon;
            // The same polygon backs both locations, so whichever location is chosen, the analysis
            // polygon is this segment.
            m_memberLineLocation = polygon;
            m_openingMemberLineLocations = new List<IsmPolygon3D>();
            m_openingCentroidLocations = new List<IsmPolygon3D>();

            double thickness = surfaceMember.Thickness ?? 0;
            SetCharacteristicDimension(thickness);
            // The polygon's smallest size competes with the thickness. For example, thickness 0.3
            // and polygonMinDimension 0.9 give min 0.3 and max 0.9, while polygonMinDimension 0.1
            // would give min 0.1 and max 0.3.
            SetMinMaxSectionDimensions(Math.Min(thickness, polygonMinDimension), Math.Max(thickness, polygonMinDimension));

            SetAnalysisLocation(DetermineAnalysisLocation());

            // Set after SetAnalysisLocation, so it does not influence the location choice.
            m_isNonPlanarSurfaceMemberSegment = true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the straight distance from the point to its nearest point on the analysis
        /// polygon; AnalysisLocation is used without a null check, so callers need
        /// CanDoAnalyticalModelCalcs to be true first.
        /// </summary>
        public override double AnalyticalDistanceFromPoint(IsmPoint3D point)
        {
            // ClosestPoint on the polygon supplies the foot point; the distance is then measured
            // back to the query point.
            IsmPoint3D closestPoint = AnalysisLocation.ClosestPoint(point);
            return closestPoint.Distance(point);
        }
        #endregion

        #region Private methods

        #region Locations and Analytical Members
        /// <summary>
        /// Points the analysis polygon and opening list at either the centroid or the member-line
        /// data; the lists are copied into new lists before being wrapped read-only.
        /// </summary>
        private void SetAnalysisLocation(MemberLocation location)
        {
            switch (location)
            {
                case MemberLocation.Centroid:
                    {
                        m_analysisLocation = m_centroidLocation;
                        // Copying means the exposed opening list is a separate list object from
                        // the per-location list it came from.
                        m_openingAnalysisLocations = new List<IsmPolygon3D>(m_openingCentroidLocations);
                        break;
                    }
                case MemberLocation.MemberLine:
                    {
                        m_analysisLocation = m_memberLineLocation;
                        m_openingAnalysisLocations = new List<IsmPolygon3D>(m_openingMemberLineLocations);
                        break;
                    }
                // Any other location value falls back to the centroid polygon.
                default:
                    {
                        m_analysisLocation = m_centroidLocation;
                        break;
                    }
            }

            // The read-only wrapper is made after the switch so it always wraps the list assigned
            // in this call.
            m_readOnlyOpeningAnalysisLocations = m_openingAnalysisLocations.AsReadOnly();
        }
        #endregion

        #region Internal structure setup
        /// <summary>
        /// Adds one prism per region: the region's centroid polygon is simplified, grown outward in
        /// its own plane by expandSolidsBy, and extruded both ways along its normal by half the
        /// thickness plus expandSolidsBy.
        /// </summary>
        private void SetupSolids(IsmSurfaceMember surfaceMember, bool useSurfaceMemberSection, double expandSolidsBy)
        {
            // Without a whole-member centroid polygon no solids are added at all, so the bounding
            // box is generated from an empty solid set.
            if (null == surfaceMember.CentroidPolygon())
            {
                return; // for non4n platework we can't do anything, the IM has nothing
            }
            foreach (var region in surfaceMember.AllRegions)
            {
                // Each region gets its own centroid polygon, so regions of different thickness get
                // separate prisms.
                IsmPolygon3D centroidPoly = IsmSurfaceMemberRegionCalcs.CalcCentroidPolygon(region);

                // Runs before the null check because SimplifyPolygon itself returns early on null
                // input.
                SimplifyPolygon(ref centroidPoly);

                if (null == centroidPoly)
                {
                    System.Diagnostics.Trace.WriteLine("Can't get centroid polygon from surface member region");
                    continue;
                }
                // A degenerate region (for example collinear points) gives no plane; such regions
                // are traced and skipped rather than stopping the loop.
                IsmPlane3D plane = centroidPoly.Plane();
                if (null == plane)
                {
                    System.Diagnostics.Trace.WriteLine("Can't get plane from centroid polygon of surface member region\n");
                    continue;
                }

                // transform to plane coordinates, expand the outside, put back into global coordinates
                IsmPlaneTransform transform = plane.Transform;
                // Working in 2D plane coordinates lets Inset grow the outline within the plane;
                // the result is mapped back with the same transform.
                IsmPolygon2D planarPoly = transform.ToPlaneCoordinates2D(centroidPoly);
                // A negative inset distance grows the polygon outward, so expandSolidsBy 0.01
                // pushes every edge 0.01 outward.
                IsmPolygon2D expandedPlanarPolygon = planarPoly.Inset(-expandSolidsBy);
                IsmPolygon3D expandedPoly = transform.ToGlobalCoordinates(expandedPlanarPolygon);

                IsmPoint3D normal = plane.Normal;
                double thickness = 0;
                // Thickness stays 0 unless the section is requested and the region has one; the
                // prism is then only 2 × expandSolidsBy thick.
                if (useSurfaceMemberSection)
                {
                    if (region.Thickness != null)
                    {
                        thickness = region.Thickness.Value;
                    }
                }
                // Offset per side; thickness 0.2 and expandSolidsBy 0.01 give 0.11 each way, a
                // 0.22-thick prism centred on the centroid plane.
                double up = thickness / 2 + expandSolidsBy;
                IsmPoint3D directionUp = normal.Times(up);
                IsmPolygon3D above = expandedPoly.Offset(directionUp);
                // The bottom face is the same outline shifted by the opposite vector, keeping the
                // prism symmetric about the centroid plane.
                IsmPolygon3D below = expandedPoly.Offset(directionUp.Times(-1));

                // NewSolid takes the lower face first and the upper face second.
                var solid = IsmSolid.NewSolid(below, above);
                AddSolid(solid);
            }
        }
     
        /// <summary>
        /// Removes consecutive repeated points and a closing point equal to the first, judged by
        /// IsmPoint3D.Equals. For example, A,A,B,C,A becomes A,B,C, and A,B,A becomes A,B.
        /// </summary>
        private void SimplifyPolygon(ref IsmPolygon3D polygon)
        {
            // Null or under-three-point input is returned untouched, so the ref argument keeps its
            // original value.
            if (polygon == null || polygon.PointCount < 3)
                return;
            List<IsmPoint3D> points = new List<IsmPoint3D>();
            points.Add(polygon.Point(0));
            // Each point is compared only with the last kept point, so only adjacent duplicates
            // are removed; A,B,A,C stays as it is.
            for (int n = 1; n < polygon.PointCount; n++)
            {
                IsmPoint3D point = polygon.Point(n);
                if (!points.Last().Equals(point))
                {
                    points.Add(point);
                }
            }

            // If first point is same as last point, remove latter
            if (points.First().Equals(points.Last()))
                points.RemoveAt(points.Count - 1);

            // The caller's reference is replaced, so the result may end up with fewer than three
            // points even though the input had at least three.
            polygon = new IsmPolygon3D(points.ToArray());
        }

        /// <summary>
        /// Single-polygon form of SetupSolids, used by the second constructor: the same in-plane
        /// growth and two-sided extrusion, but using the member thickness.
        /// </summary>
        private void SetupSolidFromPolygon(IsmPolygon3D polygon, double? thickness, double expandSolidsBy)
        {
            // Fewer than two points cannot define a plane, so no solid is added and the bounding
            // box built afterwards covers nothing from this member.
            if (polygon == null || polygon.PointCount < 2)
                return;

            IsmPlane3D plane = polygon.Plane();
            if (null == plane)
            {
                System.Diagnostics.Trace.WriteLine("Can't get plane from centroid polygon of surface member");
                return;
            }

            // transform to plane coordinates, expand the outside, put back into global coordinates
            IsmPlaneTransform transform = plane.Transform;
            IsmPolygon2D planarPoly = transform.ToPlaneCoordinates2D(polygon);
            IsmPolygon2D expandedPlanarPolygon = planarPoly.Inset(-expandSolidsBy);
            IsmPolygon3D expandedPoly = transform.ToGlobalCoordinates(expandedPlanarPolygon);

            IsmPoint3D normal = plane.Normal;
            // A null thickness becomes 0, leaving a prism 2 × expandSolidsBy thick around the
            // polygon.
            double cuttedThickness = thickness ?? 0;
            double up = cuttedThickness / 2 + expandSolidsBy;
            IsmPoint3D directionUp = normal.Times(up);
            IsmPolygon3D above = expandedPoly.Offset(directionUp);
            IsmPolygon3D below = expandedPoly.Offset(directionUp.Times(-1));

            var solid = IsmSolid.NewSolid(below, above);
            AddSolid(solid);
        }

        /// <summary>
        /// Returns the plane of whichever whole-member polygon the base class would choose as
        /// analysis location, without creating an analysis member.
        /// </summary>
        public static IsmPlane3D SimplifiedAnalysisPlane(IsmSurfaceMember member)
        {
            IsmPolygon3D polygon = null;
            // Any location other than MemberLine uses the centroid polygon, matching the default
            // branch of SetAnalysisLocation.
            if (IsmAnalysisMember.DetermineAnalysisLocation(member) == MemberLocation.MemberLine)
            {
                polygon = member.BoundaryPolygon();
            }
            else
            {
                polygon = member.CentroidPolygon();
            }
            // A missing polygon yields null; a present but degenerate polygon returns whatever
            // Plane() gives.
            if (null == polygon)
            {
                return null;
            }
            return polygon.Plane();
        }
        #endregion

        #endregion

        /// <summary>
        /// Splits a cylindrical or elliptical-cylindrical surface member into planar analysis
        /// members. The constructor stores the offset surface and ellipse geometry, and
        /// GenerateAnalysisMembers then runs the whole split. Each generator instance appends to
        /// its projected-boundary list, so it is meant for one split.
        /// </summary>
        internal class NonPlanarMemberGenerator
        {
            #region Constants

            // Constant for decreaisng precision of comparing
            static double s_absoluteTolerance = 0.00001;

            #endregion

            #region Private fields

            // The surface member
            private IsmSurfaceMember m_surfaceMember;

            // The location of the surface member
            private IsmTrimmedSurface3D m_centeredLocation;

            // The coordinate system of the surface
            private IsmCoordinateSystem3D m_surfaceCoordinateSystem;

            // R and S axis radiuses
            private double m_rAxisRadius;
            /// <summary>
            /// For a circular cylinder both radii equal the cylinder radius; for an elliptical one
            /// they are the R and S semi-axes.
            /// </summary>
            private double m_sAxisRadius;

            // ellipse formed from R and S axis radiuses
            private Bentley.Geometry.DEllipse3d m_cachedEllipse3D;

            // Minimum coordinate value on the Z axis of the coordinate system
            private double m_minZCoordinateValue = double.MaxValue;

            // Start point for circular projections
            private IsmPoint3D m_startPoint;

            // Cached projected boundaries of the surface member
            private List<IList<IsmPoint2D>> m_projectedBoundaries = new List<IList<IsmPoint2D>>();

            #endregion

            #region Constructor

            /// <summary>
            /// Each early return leaves later fields at their defaults, and GenerateAnalysisMembers
            /// then either returns an empty list or hits the exception guard in
            /// SplitSurfaceMemberToPolygons.
            /// </summary>
            public NonPlanarMemberGenerator(IsmSurfaceMember surfaceMember, bool useSurfaceMemberSection)
            {
                // Planar members are handled by the ordinary constructor, so nothing is stored and
                // the generator yields no members.
                if (surfaceMember.IsPlanar)
                    return;

                // Get the location of the surface member
                m_surfaceMember = surfaceMember;
                // m_surfaceMember is assigned before this check, so a member without location
                // still fails later through the null m_centeredLocation.
                if (m_surfaceMember.Location == null)
                    return;

                double calculationThickness = 0;
                // As in SetupSolids, the thickness only shifts the surface when the section is
                // requested.
                if (useSurfaceMemberSection && (m_surfaceMember.Thickness != null))
                {
                    calculationThickness = m_surfaceMember.Thickness.Value;
                }

                // A missing offset counts as 0 and a missing placement surface counts as midplane,
                // which gives an offset factor relative to the midplane.
                double experimentalOffset = m_surfaceMember.Offset ?? 0;
                IsmPlacementSurface placementSurface = m_surfaceMember.PlacementSurface ?? IsmPlacementSurface.Midplane;

                // Computes how far, in thickness units, the stored placement surface lies from the
                // midplane.
                var offsetFactor = IsmSurfaceMemberRegionCalcs.CalcOffsetFactor(placementSurface, IsmPlacementSurface.Midplane);
                // For example, offset 0.05, thickness 0.2 and factor f give a total shift of 0.05
                // + 0.2f.
                double totalOffset = experimentalOffset + (offsetFactor * calculationThickness);

                // The location surface is expanded by that shift so that every later step works on
                // the member's mid-surface.
                m_centeredLocation = m_surfaceMember.Location.GetExpanded(totalOffset);

                if (m_centeredLocation == null)
                    return;

                // Determine if the surface is cylinder or elliptical cylinder
                var ellipticalCylinder = m_centeredLocation.Surface as IsmEllipticalCylinder3D;
                var cylindricalSurface = m_centeredLocation.Surface as IsmCylinder3D;
                // Only these two surface types have the axis-and-radius geometry that the
                // unrolling relies on; any other curved surface produces no members.
                if (ellipticalCylinder == null && cylindricalSurface == null)
                    return;

                // Determine the radiuses and set up all variables
                m_surfaceCoordinateSystem = (cylindricalSurface == null ? ellipticalCylinder.CoordinateSystem : cylindricalSurface.CoordinateSystem) as IsmCoordinateSystem3D;
                // The elliptical values are used when the surface is not a plain cylinder.
                m_rAxisRadius = cylindricalSurface == null ? ellipticalCylinder.RAxisRadius : cylindricalSurface.Radius;
                m_sAxisRadius = cylindricalSurface == null ? ellipticalCylinder.SAxisRadius : cylindricalSurface.Radius;

                // The code treats local X and Y as the cross-section plane and local Z as the
                // height along the axis, so the semi-axes lie along unit X and unit Y.
                var rAxisVector = Bentley.Geometry.DVector3d.UnitX;
                rAxisVector.ScaleInPlace(m_rAxisRadius);

                var sAxisVector = Bentley.Geometry.DVector3d.UnitY;
                sAxisVector.ScaleInPlace(m_sAxisRadius);

                // The ellipse is centred at the local origin and is used throughout to turn a
                // local point into an angle via FractionAtPoint and then AngleAtFraction.
                m_cachedEllipse3D = new Bentley.Geometry.DEllipse3d(ref Bentley.Geometry.DPoint3d.Zero, ref rAxisVector, ref sAxisVector);
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Generate the separate analysis members for non-planar surface member
            /// </summary>
            /// <param name="expandBy">Value to expand the members with</param>
            /// <returns>Collection of analysis members</returns>
            public IEnumerable<IsmAnalysisMember> GenerateAnalysisMembers(double expandBy)
            {
                // Returns an empty list rather than null on every failure path, so callers can
                // enumerate the result directly.
                var analysisMembers = new List<IsmAnalysisMember>();

                // Validate the current state
                if (m_surfaceMember == null || m_surfaceMember.IsPlanar)
                {
                    return analysisMembers;
                }

                // Split the surface member into polygons
                var polygons = SplitSurfaceMemberToPolygons();
                // A null split result covers both invalid state and any exception caught during
                // splitting.
                if (polygons == null)
                {
                    return analysisMembers;
                }

                // Create an analysis member for each polygon
                foreach (var polygon in polygons)
                {
                    // The key is the planar 3D polygon and the value is its scaled minimum size;
                    // pieces without an analysis location are dropped.
                    IsmAnalysisSurfaceMember analysisSurfaceMember = new IsmAnalysisSurfaceMember(m_surfaceMember, polygon.Key, polygon.Value, expandBy);
                    if (analysisSurfaceMember.CanDoAnalyticalModelCalcs)
                        analysisMembers.Add(analysisSurfaceMember);
                }

                return analysisMembers;
            }

            #endregion

            #region Private methods for creating the polygons

            /// <summary>
            /// Split the surface member to separate IsmPolygon2D
            /// </summary>
            /// <returns>The polygons as dictionary of IsmPolygon3D and double (indicating the surface thickness)</returns>
            private Dictionary<IsmPolygon3D, double> SplitSurfaceMemberToPolygons()
            {
                // Order matters here: projection fills the shared boundaries, start point and
                // minimum height; the cut angles come from those; cut points come from angles and
                // boundaries; and the polygons come from cut points.
                if (m_surfaceMember == null || m_surfaceMember.IsPlanar || m_centeredLocation == null || m_centeredLocation.Boundaries.Length < 1)
                {
                    return null;
                }

                // Any exception in the pipeline (for example Min or Max over an empty list, or a
                // null surface) turns into a null result, so nothing is produced.
                try
                {
                    // Project the boundaries to 2D space
                    if (!ProjectBoundariesTo2DSpace())
                    {
                        return null;
                    }

                    // Calculate and collect the angles where the cut should be done
                    var sliceCutAngles = GetSliceCutAngles();

                    // Generate the data for the cut points and split the surface member
                    var pointsData = GenerateDataForCutPoints(sliceCutAngles);
                    // Cut point lists and cut angles are index-aligned, which the pairing of
                    // consecutive slices relies on.
                    var polygons2D = Create2DPolygons(pointsData, sliceCutAngles);
                    IList<double> polygonDimensions = null;
                    // Create3DPolygons adds a dimension only together with a polygon, so the two
                    // outputs line up by index. The dimension is then multiplied by 0.9, for
                    // example 2.0 becomes 1.8.
                    var polygons3D = Create3DPolygons(polygons2D, out polygonDimensions);

                    // Create dictionary
                    return polygons3D.Select((polygon, index) => new { k = polygon, v = polygonDimensions[index] * 0.9 })
                        .ToDictionary(x => x.k, x => x.v);
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Project the boundaries to 2D space
            /// </summary>
            /// <returns>True - if operation is successful, false - otherwise</returns>
            private bool ProjectBoundariesTo2DSpace()
            {
                // Gets the first boundary of the surface member location.
                var boundary1 = m_centeredLocation.Boundaries[0].ToDefaultPolyline();
                // Gets the second boundary - if openings are present, contains only boundary1 if not
                var boundary2 = 2 == m_centeredLocation.Boundaries.Length ? m_centeredLocation.Boundaries[1].ToDefaultPolyline() : null;

                // Calculate the control points for both boundaries
                boundary1 = boundary1.InLocalCoordinates(m_surfaceCoordinateSystem);
                // Both boundaries are moved into the surface's local frame so that Z is height
                // along the axis and XY angles can be read from the cached ellipse.
                boundary2 = boundary2 != null ? boundary2.InLocalCoordinates(m_surfaceCoordinateSystem) : null;

                // One boundary is traced on its own; a second boundary is merged with the first
                // into a single loop before projection.
                if (boundary2 == null)
                {
                    // If only a single boundary is available, project it
                    var controlPoints = boundary1.ControlPoints();
                    m_minZCoordinateValue = controlPoints.Min(point => point.Z);
                    // The first control point becomes the angular zero for every later projection
                    // and for ConvertPointToGlobal3DSpace.
                    m_startPoint = controlPoints[0];

                    // The outer loop is forced into the orientation that IsBoundaryClockwise
                    // reports as clockwise, so all slicing sees one winding.
                    if (!IsBoundaryClockwise(controlPoints))
                    {
                        controlPoints.Reverse();
                    }

                    m_projectedBoundaries.Add(ProjectsPointsTo2DSpace(controlPoints));
                }
                else
                {
                    // If two boundaries are present, merge them into a single one where the inner boundaries are "cut"
                    var boundary = MergeBoundaries(boundary1, boundary2);
                    // For the merged loop the minimum height and start point come from the merged
                    // points, whose first point is the main boundary's start.
                    m_minZCoordinateValue = boundary.Min(point => point.Z);
                    m_startPoint = boundary[0];

                    m_projectedBoundaries.Add(ProjectsPointsTo2DSpace(boundary));
                }

                // Return false if polygon can not be projected to 2D space
                if (m_projectedBoundaries[0] == null || m_projectedBoundaries[0].Count < 3)
                {
                    // Fewer than three projected points cannot enclose an area, so the split stops
                    // here before any openings are added.
                    return false;
                }

                // Process the openings
                foreach (var opening in m_surfaceMember.Openings)
                {
                    // Openings without a usable location are skipped; only the first boundary of
                    // each opening is used.
                    if (opening == null || opening.Location == null || opening.Location.Boundaries.Length < 1)
                        continue;
                    var ellipticalArc = opening.Location.Boundaries[0].ToDefaultPolyline();

                    ellipticalArc = ellipticalArc.InLocalCoordinates(m_surfaceCoordinateSystem);

                    var controlPoints = ellipticalArc.ControlPoints();
                    // Openings are forced into the opposite winding from the outer loop, so the
                    // tracing walk goes around them the other way.
                    if (IsBoundaryClockwise(controlPoints))
                    {
                        controlPoints.Reverse();
                    }

                    // Passing the projected outer loop lets angles that fall past the outer loop's
                    // left or right edge be wrapped back inside it.
                    m_projectedBoundaries.Add(ProjectsPointsTo2DSpace(controlPoints, m_projectedBoundaries[0]));
                }

                // Remove duplicates
                foreach (var boundary in m_projectedBoundaries)
                {
                    // Removes, within each loop, any later point that lies within the absolute
                    // tolerance of an earlier one in both X and Y, keeping the earliest. For
                    // example, (0,0), (1,0), (0,0.000001) loses its third point.
                    int pointsCount = boundary.Count;
                    for (int index1 = 0; index1 < pointsCount - 1; index1++)
                    {
                        for (int index2 = index1 + 1; index2 < pointsCount; index2++)
                        {
                            if (IsmMath.DoubleEquals(boundary[index1].X, boundary[index2].X, 0, s_absoluteTolerance) && IsmMath.DoubleEquals(boundary[index1].Y, boundary[index2].Y, 0, s_absoluteTolerance))
                            {
                                // After RemoveAt the remaining points shift down, so the count and
                                // index2 are lowered to recheck the new occupant of the same slot.
                                boundary.RemoveAt(index2);
                                pointsCount--;
                                index2--;
                            }
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Generate data for the cut points used for split of the polygons
            /// </summary>
            /// <param name="sliceCutAngles">Collection of slice angles</param>
            /// <returns>List of PointData</returns>
            private IList<IList<PointData>> GenerateDataForCutPoints(IEnumerable<double> sliceCutAngles)
            {
                // Calculate max and min X values - needed to calculate intersections
                double maxAngle = m_projectedBoundaries[0].Max(point => point.X);
                // The outer loop's angle range is needed to recognise opening seam segments, which
                // span exactly this width.
                double minAngle = m_projectedBoundaries[0].Min(point => point.X);

                var readyPoints = new List<IList<PointData>>();

                // For each cut angle, every segment of every loop (index 0 is the outer loop,
                // higher indices are openings) is tested against the vertical line X = angle, and
                // the hits are collected for that slice.
                foreach (var sliceAngle in sliceCutAngles)
                {
                    double currentSliceAngle = sliceAngle;

                    List<PointData> sliceCutPointsData = new List<PointData>();
                    for (int index = 0; index < m_projectedBoundaries.Count; index++)
                    {
                        bool isOpening = index > 0;
                        var boundary = m_projectedBoundaries[index];

                        // Tracks, per loop, the direction of segments meeting the cut at a vertex.
                        // Each such segment adds +1 when X decreases and -1 when it increases. A
                        // sum of ±2 means the loop passes through the cut at that vertex, while +1
                        // followed by -1 cancels to 0 for a loop that only touches the cut and
                        // turns back.
                        int state = 0;

                        for (int index2 = 0; index2 < boundary.Count; index2++)
                        {
                            PointData data = null;

                            var startPoint = boundary[index2];
                            // Indices wrap around the closed loop; with 4 points and index2 3, the
                            // end index is 0 and the third index is 1.
                            int endPointIndex = (index2 + 1) % (boundary.Count);
                            int thirdPointIndex = (endPointIndex + 1) % (boundary.Count);
                            var endPoint = boundary[endPointIndex];

                            // If the segment doesn't have a range within the cut, do not process it
                            if ((startPoint.X < currentSliceAngle && endPoint.X < currentSliceAngle ||
                                 startPoint.X > currentSliceAngle && endPoint.X > currentSliceAngle) &&
                                !IsmMath.DoubleEquals(currentSliceAngle, startPoint.X, 0, s_absoluteTolerance) &&
                                !IsmMath.DoubleEquals(currentSliceAngle, endPoint.X, 0, s_absoluteTolerance))
                            {
                                continue;
                            }

                            // Segments of constant X are parallel to the cut and give no single
                            // crossing; their end vertices are handled by the neighbouring
                            // segments.
                            if (IsmMath.DoubleEquals(startPoint.X, endPoint.X, 0, s_absoluteTolerance))
                                continue;

                            // An opening segment exactly as wide as the outer loop is a seam
                            // segment added when the opening wrapped across the angle range, and
                            // it is handled on its own.
                            if (isOpening && IsmMath.DoubleEquals(Math.Abs(startPoint.X - endPoint.X), (maxAngle - minAngle), 0, s_absoluteTolerance))
                            {
                                data = HandleSpecialOpeningCrossing(startPoint, endPoint, currentSliceAngle, minAngle, maxAngle,
                                                                        index, index2, endPointIndex, thirdPointIndex, ref state);

                            }
                            else if (IsmMath.DoubleEquals(currentSliceAngle, startPoint.X, 0, s_absoluteTolerance))
                            {
                                // The segment starts on the cut, so its direction is counted and
                                // the start vertex may be emitted with the end index as the next
                                // point.
                                state += (startPoint.X > endPoint.X) ? (1) : (-1);

                                data = HandleSegmentEndCase(startPoint, index, endPointIndex, index2, ref state);
                            }
                            else if (IsmMath.DoubleEquals(currentSliceAngle, endPoint.X, 0, s_absoluteTolerance) && index2 != boundary.Count)
                            {
                                // The segment ends on the cut, so the emitted point is that end
                                // vertex, and the walk continues with the point after it (the
                                // third index).
                                state += (startPoint.X > endPoint.X) ? (1) : (-1);

                                data = HandleSegmentEndCase(endPoint, index, thirdPointIndex, index2, ref state);
                            }
                            else
                            {
                                // A plain crossing in the segment's interior always produces a
                                // point.
                                data = HandleSegmentCrossing(startPoint, endPoint, currentSliceAngle, index, endPointIndex, index2);
                            }

                            // Add the point if it is successfully calculated
                            if (data != null && !sliceCutPointsData.Any(pointData => IsmMath.DoubleEquals(pointData.Point.Y, data.Point.Y, 0, s_absoluteTolerance)))
                            {
                                // A hit whose height matches an existing hit for this slice is
                                // dropped, even if it came from another loop, so each height
                                // appears once per slice.
                                sliceCutPointsData.Add(data);
                            }
                        }
                    }

                    // One list per cut angle, in the same order as the angle list.
                    readyPoints.Add(sliceCutPointsData);
                }

                return readyPoints;
            }

            /// <summary>
            /// Emits the vertex only when two consecutive end-touching segments went the same way,
            /// then resets the count for the next vertex.
            /// </summary>
            private static PointData HandleSegmentEndCase(IsmPoint2D point, int boundaryIndex, int nextPointIndex, int segmentIndex, ref int state)
            {
                if (state == -2 || state == 2)
                {
                    state = 0;
                    return new PointData(point, boundaryIndex, nextPointIndex, segmentIndex);
                }
                return null;
            }

            /// <summary>
            /// Finds where the vertical line X = sliceCutAngle meets the segment in the 2D
            /// angle-height plane and records the segment's end index as the next point to follow.
            /// </summary>
            private static PointData HandleSegmentCrossing(IsmPoint2D startPoint, IsmPoint2D endPoint, double sliceCutAngle, int boundaryIndex, int endPointIndex, int segmentIndex)
            {
                // Calculate the point of segment crossing
                var currentSliceAnglePoint = new Bentley.Geometry.DPoint3d(sliceCutAngle, 0, 0);
                // The cut is modelled as a ray from (angle, 0) along unit Y, so its intersection
                // with the segment's line gives the height at that angle.
                var sliceAnglesAsVector = new Bentley.Geometry.DRay3d(ref currentSliceAnglePoint, ref Bentley.Geometry.DVector3d.UnitY);
                var segmentStartPoint = startPoint.ToDPoint3d();
                var segmentEndPoint = endPoint.ToDPoint3d();
                var segmentAsRay = new Bentley.Geometry.DRay3d(ref segmentStartPoint, ref segmentEndPoint);
                double uno;
                Bentley.Geometry.DPoint3d intersectionPoint;
                // The fraction outputs are discarded, and one variable receives both reported
                // intersection points.
                Bentley.Geometry.DRay3d.IntersectXY(ref sliceAnglesAsVector, ref segmentAsRay, out uno, out intersectionPoint, out uno, out intersectionPoint);
                var intersection = new IsmPoint2D(intersectionPoint.X, intersectionPoint.Y);

                // Construct the point data
                var returnPoint = new PointData(intersection, boundaryIndex, endPointIndex, segmentIndex);
                return returnPoint;
            }

            /// <summary>
            /// Handles a seam segment joining the outer loop's minimum and maximum angle. The point
            /// is emitted only at the cut where the segment starts; at the other edge, only the
            /// running count is primed with ±1 for the next vertex.
            /// </summary>
            private PointData HandleSpecialOpeningCrossing(IsmPoint2D startPoint, IsmPoint2D endPoint, double sliceCutAngle, double minAngle, double maxAngle, int boundaryIndex, int segmentIndex, int endPointIndex, int thirdPointIndex, ref int state)
            {
                // The segment runs from the minimum edge to the maximum edge, so its start point
                // sits on the minimum cut.
                if (startPoint.X < endPoint.X)
                {
                    if (IsmMath.DoubleEquals(sliceCutAngle, minAngle, 0, s_absoluteTolerance))
                    {
                        state = 0;
                        return new PointData(startPoint, boundaryIndex, endPointIndex, segmentIndex);
                    }
                    else if (IsmMath.DoubleEquals(sliceCutAngle, maxAngle, 0, s_absoluteTolerance))
                    {
                        state = 1;
                    }
                }
                else
                {
                    // The segment runs from the maximum edge back to the minimum edge, so the walk
                    // continues past the end vertex with the third index.
                    if (IsmMath.DoubleEquals(sliceCutAngle, maxAngle, 0, s_absoluteTolerance))
                    {
                        state = 0;
                        return new PointData(startPoint, boundaryIndex, thirdPointIndex, segmentIndex);
                    }
                    else if (IsmMath.DoubleEquals(sliceCutAngle, minAngle, 0, s_absoluteTolerance))
                    {
                        state = -1;
                    }
                }

                return null;
            }

            /// <summary>
            /// Calculate the cut angles
            /// </summary>
            private IList<double> GetSliceCutAngles()
            {
                // Calculate max and min X values
                double maxAngle = m_projectedBoundaries[0].Max(point => point.X);
                // The cuts are clipped to this range below, and its ends are forced into the list.
                double minAngle = m_projectedBoundaries[0].Min(point => point.X);

                // Gets the angle of the start point
                var startPoint = m_startPoint.ToDPoint3d();
                // Finds the angle of the start point on the ellipse, so the reference arc below
                // begins where the projection's zero lies.
                Bentley.Geometry.Angle startPointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref startPoint));

                // Calculate at which angle each point should be cut
                var ellipticalArc = new IsmEllipticalArc3D(new IsmPoint3D(0, 0, 0), m_rAxisRadius, m_sAxisRadius, new IsmPoint3D(1, 0, 0),
                                                            new IsmPoint3D(0, 0, 1), startPointAngle.Radians, Math.PI * 2);

                var ellipticalArcBoundary = ellipticalArc.ToDefaultPolyline();
                // Projecting a full-turn polyline of the same ellipse gives the angle of each
                // polyline vertex, so cuts fall on the facet breaks of the default tessellation.
                var arcPointsCollection = ProjectsPointsTo2DSpace(ellipticalArcBoundary.ControlPoints());
                var yAxisAngles = arcPointsCollection.Select(point => point.X).ToList();

                // The cut list begins with the one-turn angles, and their negatives are then
                // prepended.
                IList<double> angles = new List<double>(yAxisAngles);
                int yAxisAnglesCount = yAxisAngles.Count;

                // Starting at index 1 skips the zero angle. For example, [0, 0.5, 1.0] becomes
                // [-1.0, -0.5, 0, 0.5, 1.0].
                for (int index = 1; index < yAxisAnglesCount; index++)
                {
                    angles.Insert(0, -yAxisAngles[index]);
                }

                int counter = 0;

                // Further turns are appended until the largest cut reaches the outer loop's
                // maximum angle, covering boundaries that wind more than once.
                angles.Add(2 * Math.PI);
                while (angles.Max() < maxAngle)
                {
                    counter++;
                    // Integer division gives the turn number. With 3 base angles [0, 0.5, 1.0],
                    // counter 1 and 2 give 2π+0.5 and 2π+1.0, and counter 3 gives 4π+0.
                    angles.Add((2 * Math.PI * (1 + (counter / yAxisAngles.Count))) + yAxisAngles[counter % yAxisAngles.Count]);
                }

                counter = 0;
                // The negative side is extended the same way until the cuts pass below the minimum
                // angle.
                angles.Insert(0, -2 * Math.PI);
                while (angles.Min() > minAngle)
                {
                    counter++;
                    angles.Insert(0, -2 * Math.PI * (1 + (counter / yAxisAngles.Count)) - yAxisAngles[counter % yAxisAngles.Count]);
                }

                // Cuts outside the outer loop's angle range are discarded.
                angles = angles.Where(angle => angle <= maxAngle && angle >= minAngle).ToList();

                // A cut within 0.01 of the range end is dropped before the exact end is inserted,
                // avoiding a sliver strip. For example, minAngle -0.995 with a first cut at -0.99
                // keeps only -0.995.
                if (IsmMath.DoubleEquals(minAngle, angles.Min(), 0, 0.01))
                {
                    angles.RemoveAt(0);
                }
                angles.Insert(0, minAngle);

                // The same replacement at the maximum end.
                if (IsmMath.DoubleEquals(maxAngle, angles.Max(), 0, 0.01))
                {
                    angles.RemoveAt(angles.Count - 1);
                }
                angles.Add(maxAngle);

                // Distinct compares exact values, so only exact repeats are removed here.
                return angles.Distinct().ToList();
            }

            /// <summary>
            /// Collect the polygons as collection of IsmPolygon3D
            /// </summary>
            /// <param name="polygonDimensions">List of double, indicating the minimum dimension of the polygon</param>
            /// <returns>Collection of IsmPolygon3D</returns>
            private IEnumerable<IsmPolygon3D> Create3DPolygons(IEnumerable<IsmPolygon2D> polygons, out IList<double> polygonDimensions)
            {
                // Turns each 2D strip polygon into a planar 3D polygon on the surface and records
                // a minimum size for it. A polygon with any unmappable vertex, or too few points
                // on its cut edges, is left out of both outputs.
                List<IsmPolygon3D> polygons3D = new List<IsmPolygon3D>();
                polygonDimensions = new List<double>();
                foreach (var polygon in polygons)
                {
                    // Sized to the 2D point count; it is set to null to mark a failed vertex
                    // mapping.
                    IsmPoint3D[] polygonPoints = new IsmPoint3D[polygon.PointCount];
                    var ponts2D = polygon.GetPoints();
                    double minDimension = double.MaxValue;

                    // The polygon's own left and right cut angles, used to pick the points lying
                    // on its cut edges.
                    double maxX = ponts2D.Max(point => point.X);
                    double minX = ponts2D.Min(point => point.X);
                    // The height span of the piece, one of the three candidates for its minimum
                    // size.
                    double startEndDimension = Math.Abs(ponts2D.Max(point => point.Y) - ponts2D.Min(point => point.Y));

                    var options = new List<IsmPoint3D>();

                    for (int index = 0; index < polygon.PointCount; index++)
                    {
                        var point = polygon.Point(index);
                        var point3D = ConvertPointToGlobal3DSpace(point);
                        // Any vertex that cannot be placed on the surface abandons the whole
                        // polygon.
                        if (point3D == null)
                        {
                            polygonPoints = null;
                            break;
                        }

                        polygonPoints[index] = point3D;

                        // Points on the two straight cut edges lie on the surface rulings, so the
                        // plane is fitted to them only.
                        if (IsmMath.DoubleEquals(point.X, minX, 0, s_absoluteTolerance) ||
                            IsmMath.DoubleEquals(point.X, maxX, 0, s_absoluteTolerance))
                        {
                            options.Add(point3D);
                        }

                        var nextPoint = polygon.Point((index + 1) % polygon.PointCount);
                        // Edge lengths are measured in the 2D angle-height space, with the closing
                        // edge included by index wrap.
                        var distance = point.Distance(nextPoint);

                        minDimension = Math.Min(minDimension, distance);
                    }

                    // At least three cut-edge points are needed to fit a plane.
                    if (polygonPoints != null && options.Count > 2)
                    {
                        var plane = IsmPlane3D.FitToPoints(options);
                        if (plane != null)
                        {
                            // Every vertex is projected onto the fitted plane, so the resulting
                            // polygon is exactly planar even though the surface is curved.
                            var ismPoly = new IsmPolygon3D(polygonPoints.Select(plane.ClosestPoint).ToArray());
                            polygons3D.Add(ismPoly);

                            // collect the min dimensions
                            var startPlaneCoord3D = ConvertPointToGlobal3DSpace(new IsmPoint2D(minX, 0));
                            var endPlaneCoord3D = ConvertPointToGlobal3DSpace(new IsmPoint2D(maxX, 0));
                            // The size is the smallest of the shortest 2D edge, the chord and the
                            // height span; for example 0.4, 1.2 and 3.0 give 0.4.
                            polygonDimensions.Add(Math.Min(minDimension, Math.Min(startPlaneCoord3D.Distance(endPlaneCoord3D), startEndDimension)));
                        }
                    }
                }
                return polygons3D;
            }

            /// <summary>
            /// Merges two boundaries into a single one, trimming the inner one
            /// </summary>
            /// <param name="boundary1">First boundary</param>
            /// <param name="boundary2">Second boundary</param>
            /// <returns>Merged boundaries</returns>
            private IList<IsmPoint3D> MergeBoundaries(IsmPolyline3D boundary1, IsmPolyline3D boundary2)
            {
                // Joins an outer and an inner boundary into one loop. The walk starts at the main
                // boundary's first point, bridges straight to the nearest helper point on the same
                // axial line, goes all the way round the helper, comes back across the bridge and
                // then walks the main boundary.
                var points = boundary1.ControlPoints();
                var helperBoundaryPoints = boundary2.ControlPoints();

                double maxZ1 = points.Max(point => point.Z);
                double maxZ2 = helperBoundaryPoints.Max(point => point.Z);

                // The boundary that reaches higher along local Z becomes the main one; on a tie,
                // the second boundary is the main one.
                List<IsmPoint3D> mainBoundary = maxZ1 > maxZ2 ? points : helperBoundaryPoints;
                List<IsmPoint3D> helperBoundary = maxZ1 > maxZ2 ? helperBoundaryPoints : points;

                // The final control point of each list is dropped as the closing repeat of its
                // first point, so the index wrap below does not visit the same point twice.
                mainBoundary.RemoveAt(mainBoundary.Count - 1);
                helperBoundary.RemoveAt(helperBoundary.Count - 1);

                var startPointMainBoundary = mainBoundary[0].ToDPoint3d();
                // Helper points with the same local X and Y as the main start lie on the same
                // axial line, so the bridge can be a straight axial segment.
                var matchingPoints = helperBoundary.Where(point => IsmMath.DoubleEquals(point.X, startPointMainBoundary.X, 0, s_absoluteTolerance) && IsmMath.DoubleEquals(point.Y, startPointMainBoundary.Y, 0, s_absoluteTolerance)).ToList();

                IsmPoint3D helperBoundaryMatchingPoint;
                int indexBefore, indexAfter;
                bool isMatchingPointCalculated = false;

                if (matchingPoints.Any())
                {
                    // Of several matches, the highest one is used.
                    matchingPoints = matchingPoints.OrderBy(point => point.Z).ToList();

                    helperBoundaryMatchingPoint = matchingPoints.Last();
                    int helperBoundaryMatchingPointIndex = helperBoundary.IndexOf(helperBoundaryMatchingPoint);

                    // The neighbour indices wrap, so a match at index 0 has neighbours Count-1 and
                    // 1.
                    indexBefore = helperBoundaryMatchingPointIndex - 1 < 0 ? helperBoundary.Count - 1 : helperBoundaryMatchingPointIndex - 1;
                    // indexAfter wraps to 0 past the last point, as indexBefore wraps to
                    // Count - 1.
                    indexAfter = (helperBoundaryMatchingPointIndex + 1) % helperBoundary.Count;
                }
                else
                {
                    // With no helper vertex on that line, a point is interpolated on a helper
                    // segment; it is not part of the helper list and must be added again to close
                    // the helper loop.
                    isMatchingPointCalculated = true;

                    helperBoundaryMatchingPoint = CalculateMatchingPoint(startPointMainBoundary, helperBoundary, out indexBefore, out indexAfter);
                }

                // Orientation is judged before any reversing, because the helper's winding decides
                // the walk direction below.
                bool isMainBoundaryClockwise = IsBoundaryClockwise(mainBoundary);
                bool isHelperBoundaryClockwise = IsBoundaryClockwise(helperBoundary);

                if (!isMainBoundaryClockwise)
                {
                    mainBoundary.Reverse();
                }

                int helperBoubdaryClockDirectionModifier = 1;
                // A clockwise helper is walked backwards from the neighbour before the match, so
                // the helper is always traced in one rotational sense.
                if (isHelperBoundaryClockwise)
                {
                    indexAfter = indexBefore;
                    helperBoubdaryClockDirectionModifier = -1;
                }

                // The merged loop opens with the main start and the bridge point.
                List<IsmPoint3D> returnPointsCollection = new List<IsmPoint3D> { new IsmPoint3D(startPointMainBoundary), helperBoundaryMatchingPoint };

                // Exactly one full lap over the helper points, wrapping at either end.
                int pointsToProcess = helperBoundary.Count;

                while (pointsToProcess > 0)
                {
                    returnPointsCollection.Add(helperBoundary[indexAfter]);
                    pointsToProcess--;

                    indexAfter += helperBoubdaryClockDirectionModifier;

                    if (helperBoubdaryClockDirectionModifier > 0 && indexAfter == helperBoundary.Count)
                    {
                        indexAfter = 0;
                    }
                    else if (helperBoubdaryClockDirectionModifier < 0 && indexAfter == -1)
                    {
                        indexAfter = helperBoundary.Count - 1;
                    }
                }

                // Closes the helper lap with the interpolated point so the bridge is crossed back
                // at the same place.
                if (isMatchingPointCalculated)
                {
                    returnPointsCollection.Add(helperBoundaryMatchingPoint);
                }

                // After reversing, the main start sits at the end of the main list, so it is added
                // here to return across the bridge. Either way the main walk is bracketed by the
                // start point at both ends.
                if (!isMainBoundaryClockwise)
                {
                    returnPointsCollection.Add(new IsmPoint3D(startPointMainBoundary));
                }

                // The main boundary follows in clockwise order, starting or ending at its start
                // point depending on whether it was reversed.
                returnPointsCollection.AddRange(mainBoundary);

                if (isMainBoundaryClockwise)
                {
                    returnPointsCollection.Add(new IsmPoint3D(startPointMainBoundary));
                }

                return returnPointsCollection;
            }

            /// <summary>
            /// Calculate matching point
            /// </summary>
            private IsmPoint3D CalculateMatchingPoint(Bentley.Geometry.DPoint3d point, IList<IsmPoint3D> boundary, out int indexBefore, out int indexAfter)
            {
                // Calculate the angles
                Bentley.Geometry.Angle pointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref point));
                // The angle of the point around the axis, used to find helper segments whose
                // angular span contains it.
                double startPointAngle = pointAngle.Radians;

                Dictionary<LineSegment, double[]> potentialLines = new Dictionary<LineSegment, double[]>();
                // Only consecutive pairs are tested; the segment from the last point back to the
                // first is not included.
                for (int index = 0; index < boundary.Count - 1; index++)
                {
                    var startLineSegmentPoint = boundary[index].ToDPoint3d();
                    Bentley.Geometry.Angle startLineSegmentPointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref startLineSegmentPoint));
                    double startLSAngle = startLineSegmentPointAngle.Radians;

                    var endLineSegmentPoint = boundary[index + 1].ToDPoint3d();

                    double endLSAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref endLineSegmentPoint)).Radians;

                    // A segment spanning more than π is treated as crossing the angle wrap, so all
                    // three angles are rotated a quarter turn and normalized before the Between
                    // test.
                    if (Math.Abs(startLSAngle - endLSAngle) > Math.PI)
                    {
                        if (IsmMath.Between(IsmMath.NormalizeAngle(startLSAngle - 0.25 * Math.PI), IsmMath.NormalizeAngle(startPointAngle - 0.25 * Math.PI), IsmMath.NormalizeAngle(endLSAngle - 0.25*Math.PI)))
                        {
                            potentialLines.Add(new LineSegment(startLineSegmentPoint, endLineSegmentPoint), new double[] { startLSAngle, endLSAngle });
                        }
                    }
                    else if (IsmMath.Between(startLSAngle, startPointAngle, endLSAngle))
                    {
                        potentialLines.Add(new LineSegment(startLineSegmentPoint, endLineSegmentPoint), new double[] { startLSAngle, endLSAngle });
                    }
                }

                // The point and each candidate segment are flattened to Z 0, so the closest-point
                // fraction depends on XY only.
                var segmentStartPoint = new Bentley.Geometry.DPoint3d(point.X, point.Y, 0);
                Dictionary<IsmPoint3D, int[]> intersectionPoints = new Dictionary<IsmPoint3D, int[]>();
                foreach (var potentialPairKey in potentialLines)
                {
                    double uno;
                    Bentley.Geometry.DPoint3d startLs, endLs;
                    potentialPairKey.Key.GetLineSegment(out startLs, out endLs);
                    // The flattened copies keep the segment's XY, and the original segment is kept
                    // in the key for its heights.
                    var startPoint = new Bentley.Geometry.DPoint3d(startLs.X, startLs.Y, 0);
                    var endPoint = new Bentley.Geometry.DPoint3d(endLs.X, endLs.Y, 0);
                    var line = new LineSegment(startPoint, endPoint);

                    // Only the fraction is used from this call.
                    line.ClosestPoint(segmentStartPoint, out uno, out startPoint);

                    // Evaluating the original 3D segment at that fraction gives the height at
                    // which it meets the point's axial line.
                    var intersectionPoint = potentialPairKey.Key.PointAtFraction(uno);

                    // The result keeps the point's XY and takes the interpolated height, so it
                    // lies on the same axial line as the main start.
                    var returnPointIntersection = new IsmPoint3D(segmentStartPoint.X, segmentStartPoint.Y, intersectionPoint.Z);
                    // Indices are found by point equality in the list, and they become the
                    // neighbours the bridge connects to.
                    int indexStartPoint = boundary.IndexOf(new IsmPoint3D(startLs));
                    int indexEndPoint = boundary.IndexOf(new IsmPoint3D(endLs));

                    intersectionPoints.Add(returnPointIntersection, new[] { indexStartPoint, indexEndPoint });
                }

                // Cannot resolve
                if (!intersectionPoints.Any())
                {
                    // With no candidate segment, -1 indices and a null point are returned.
                    indexAfter = -1;
                    indexBefore = -1;
                    return null;
                }

                // The highest intersection is chosen, matching the highest-vertex choice when a
                // helper vertex matches directly.
                var orderedIntersectionPointSet = intersectionPoints.OrderBy(item => item.Key.Z);
                var mostTopPoint = orderedIntersectionPointSet.Last();

                var outputPoint = mostTopPoint.Key;
                indexBefore = mostTopPoint.Value[0];
                indexAfter = mostTopPoint.Value[1];

                return outputPoint;
            }

            /// <summary>
            /// Converts a 2D planar point to a 3D point, based on the coordinate system of the elliptical cylinder
            /// </summary>
            private IsmPoint3D ConvertPointToGlobal3DSpace(IsmPoint2D point)
            {
                // Calculate the point in the coordinate system
                double height = point.Y + m_minZCoordinateValue;

                // Inverse of the projection: X is an angle from the start point around the axis,
                // and Y plus the minimum height gives the axial height.
                var startPointAsVector = m_startPoint.ToDVector3d();
                // Rotating the start point's local vector by X radians gives the radial direction
                // for this angle.
                startPointAsVector.RotateXY(new Bentley.Geometry.Angle { Radians = point.X });
                IsmPoint3D fixedPoint = new IsmPoint3D(0, 0, height);
                // Only the XY direction is kept, normalised, so the radial line is perpendicular
                // to the axis at the target height.
                IsmPoint3D endSegmentPoint = new IsmPoint3D(startPointAsVector.X, startPointAsVector.Y, 0).UnitVector();

                // The radial line is made longer than the larger radius plus the thickness, so it
                // always reaches past the surface. For example, R 5, S 3 and thickness 0.2 give
                // 5.2.
                endSegmentPoint = endSegmentPoint.Times(Math.Max(m_rAxisRadius, m_sAxisRadius) + (m_surfaceMember.Thickness ?? 0));
                // The line is built in local coordinates, from the axis point at this height
                // outward, and then converted to global coordinates to match the surface.
                var lineSegment = new IsmLineSegment3D(fixedPoint.InGlobalCoordinates(m_surfaceCoordinateSystem),
                    (new IsmPoint3D(endSegmentPoint.X, endSegmentPoint.Y, height)).InGlobalCoordinates(m_surfaceCoordinateSystem));

                var ellipticalCylinder = m_centeredLocation.Surface as IsmEllipticalCylinder3D;
                var cylindricalSurface = m_centeredLocation.Surface as IsmCylinder3D;
                // The surface is intersected with that line using the general length tolerance.
                var points = cylindricalSurface == null ? ellipticalCylinder.IntersectLine(lineSegment, IsmTolerances.LengthTolerance) : cylindricalSurface.IntersectLine(lineSegment, IsmTolerances.LengthTolerance);
                // Only a hit lying on the finite line counts; with none, null is returned and the
                // caller drops the polygon.
                var intersectionPoint = points.FirstOrDefault(p => IsmMath.DoubleEquals(lineSegment.ClosestPoint(p).Distance(p), 0, 0, s_absoluteTolerance));

                return intersectionPoint;
            }

            /// <summary>
            /// Create 2D polygons using the calculated points at calculated angles
            /// </summary>
            /// <param name="pointsData">Collection of points and their angle</param>
            /// <param name="spliceAngles">Angles where the slice should be done</param>
            /// <returns>Collection of IsmPolygon2D</returns>
            private IEnumerable<IsmPolygon2D> Create2DPolygons(IList<IList<PointData>> pointsData, IList<double> spliceAngles)
            {
                // Collection of Triangles representing the splitted segment
                List<IsmPolygon2D> polygons = new List<IsmPolygon2D>();

                // Spline each two points togeather to create segments
                for (int splineIndex = 0; splineIndex < pointsData.Count - 1; splineIndex++)
                {
                    // Collect the two sides
                    var leftAngle = spliceAngles[splineIndex];
                    // Strips are formed between each pair of neighbouring cuts, so N cut angles
                    // give N-1 strips.
                    var rightAngle = spliceAngles[splineIndex + 1];

                    var leftBoundarySet = pointsData[splineIndex];
                    var rightBoundarySet = pointsData[splineIndex + 1];

                    // Collect data used for checks and iterations
                    List<PointData> sortedPointsData = new List<PointData>(leftBoundarySet);
                    sortedPointsData.AddRange(rightBoundarySet);
                    // Both cut edges' points are pooled and sorted by height, and tracing always
                    // starts from the highest remaining one.
                    sortedPointsData = sortedPointsData.OrderBy(pointData => pointData.Point.Y).ToList();

                    // Generate the polygons
                    List<IsmPolygon2D> polygonsCollection = new List<IsmPolygon2D>();
                    // Each trace removes the points it used, so a strip split by an opening yields
                    // several polygons.
                    while (sortedPointsData.Count > 0)
                    {
                        // The highest remaining point starts the next trace.
                        var startPointData = sortedPointsData.Last();
                        var polygonPoints = CollectPolygonPoints(startPointData, sortedPointsData, leftAngle, rightAngle);

                        // A trace of two or fewer points, including the empty dead-end result,
                        // ends this strip, and any remaining points are left unused.
                        if (polygonPoints.Count <= 2)
                            break;

                        // PointData has no value equality here, so Contains removes exactly the
                        // objects the trace used.
                        sortedPointsData = sortedPointsData.Where(pointData => !polygonPoints.Contains(pointData)).ToList();

                        IsmPolygon2D polygon = new IsmPolygon2D(polygonPoints.Select(data => data.Point).ToArray());
                        // GetReduced with the absolute tolerance may simplify the polygon or
                        // return null, and a null result is not kept.
                        polygon = polygon.GetReduced(s_absoluteTolerance);

                        if (polygon != null)
                        {
                            polygonsCollection.Add(polygon);
                        }
                    }

                    if (polygonsCollection.Any())
                    {
                        polygons.AddRange(polygonsCollection);
                    }
                }

                return polygons;
            }

            /// <summary>
            /// Collect the points for a polygon
            /// </summary>
            /// <param name="startPointData">Starting point</param>
            /// <param name="slicePointsData">Boundaries that should be sliced</param>
            /// <param name="startAngle">Start cut angle</param>
            /// <param name="endAngle">End cut angle</param>
            private List<PointData> CollectPolygonPoints(PointData startPointData, List<PointData> slicePointsData, double startAngle, double endAngle)
            {
                // Walks a closed outline inside one strip. It follows loop vertices while they
                // stay between the two cut angles, steps along a cut edge between cut points
                // otherwise, and stops on returning to the start location.
                List<PointData> polygonPoints = new List<PointData> { startPointData };
                PointData currentPoint = null;

                // currentPoint starts as null so the first test fails and the loop is entered.
                while (!startPointData.IsLocationEqual(currentPoint, s_absoluteTolerance))
                {
                    currentPoint = currentPoint ?? startPointData;

                    // The next vertex of the loop the current point lies on, taken from its stored
                    // next index.
                    var nextBoundaryPoint = m_projectedBoundaries[currentPoint.BoundaryIndex][currentPoint.NextPointIndex];
                    // A vertex inside the strip, including one on either cut, is followed directly
                    // along the loop.
                    if (PointData.IsPointLocationInRange(nextBoundaryPoint, startAngle, endAngle, s_absoluteTolerance))
                    {
                        // An existing cut point at that location is reused so that its own loop
                        // indices steer the walk; otherwise a new PointData locates the vertex in
                        // its loop.
                        PointData point = slicePointsData.FirstOrDefault(pointData => pointData.IsLocationEqual(nextBoundaryPoint, s_absoluteTolerance)) ??
                                            new PointData(nextBoundaryPoint, m_projectedBoundaries[currentPoint.BoundaryIndex], currentPoint.BoundaryIndex);
                        currentPoint = point;
                        polygonPoints.Add(currentPoint);
                        continue;
                    }

                    // Looks for another cut point on the same segment of the same loop, which can
                    // lie between the current point and the vertex that leaves the strip.
                    var previousOpeningPoint = slicePointsData.FirstOrDefault(pointData => pointData.BoundaryIndex == currentPoint.BoundaryIndex &&
                                                        pointData.BoundarySegmentIndex == currentPoint.BoundarySegmentIndex &&
                                                        !currentPoint.IsLocationEqual(pointData, s_absoluteTolerance));

                    // Only considered when that other point's next index is not before the current
                    // one's.
                    if (previousOpeningPoint != null && previousOpeningPoint.NextPointIndex >= currentPoint.NextPointIndex)
                    {
                        nextBoundaryPoint = m_projectedBoundaries[currentPoint.BoundaryIndex][currentPoint.NextPointIndex];

                        // The segment's start vertex is the one before the other point's next
                        // index, wrapping to the last vertex when that index is 0.
                        var previousPointIndex = previousOpeningPoint.NextPointIndex - 1 > -1 ? previousOpeningPoint.NextPointIndex - 1 : m_projectedBoundaries[currentPoint.BoundaryIndex].Count - 1;
                        var previousOpeningSegmentPoint = m_projectedBoundaries[currentPoint.BoundaryIndex][previousPointIndex];

                        IsmLineSegment2D opBoundarySegment = new IsmLineSegment2D(previousOpeningSegmentPoint, nextBoundaryPoint);
                        // Fractions along that segment; the point with the smaller fraction lies
                        // earlier along the loop.
                        var currentPointFraction = opBoundarySegment.Ratio(currentPoint.Point);
                        var openingPointFraction = opBoundarySegment.Ratio(previousOpeningPoint.Point);

                        // If the other cut point comes after the current one along the segment,
                        // the walk jumps to it instead of following the cut edge.
                        if (currentPointFraction < openingPointFraction)
                        {
                            currentPoint = previousOpeningPoint;
                            polygonPoints.Add(currentPoint);
                            continue;
                        }
                    }

                    // Calculate the distance between the intersections with the Y axis
                    var potentialPoints = slicePointsData.Where(pointData => IsmMath.DoubleEquals(currentPoint.Point.X, pointData.Point.X, 0, s_absoluteTolerance) && !currentPoint.IsLocationEqual(pointData, s_absoluteTolerance))
                                                            .Where(pointData => !polygonPoints.Exists(pointData2 => pointData2.IsLocationEqual(pointData, s_absoluteTolerance)) || pointData.IsLocationEqual(startPointData, s_absoluteTolerance));

                    // Check which one to use
                    List<PointData> allValidPoints;
                    // On the left cut the walk moves down to a lower cut point; elsewhere it moves
                    // up. Each point must share the current X and must not be visited already,
                    // except the start point, which is allowed so that the loop can close.
                    if (IsmMath.DoubleEquals(currentPoint.Point.X, startAngle, 0, s_absoluteTolerance))
                    {
                        allValidPoints = potentialPoints.Where(pointData => pointData.Point.Y < currentPoint.Point.Y).ToList();
                    }
                    else
                    {
                        allValidPoints = potentialPoints.Where(pointData => pointData.Point.Y > currentPoint.Point.Y).ToList();
                    }

                    // If there is no such point, figure out which point to use
                    if (!allValidPoints.Any())
                    {
                        // If the first direction finds nothing, the right cut tries downward and
                        // any other point tries upward.
                        if (IsmMath.DoubleEquals(currentPoint.Point.X, endAngle, 0, s_absoluteTolerance))
                        {
                            allValidPoints = potentialPoints.Where(pointData => pointData.Point.Y < currentPoint.Point.Y).ToList();
                        }
                        else
                        {
                            allValidPoints = potentialPoints.Where(pointData => pointData.Point.Y > currentPoint.Point.Y).ToList();
                        }
                    }

                    // Try to find the closest one
                    if (!allValidPoints.Any())
                    {
                        // An empty list signals a dead end, which Create2DPolygons treats as the
                        // end of that strip.
                        return new List<PointData>();
                    }

                    // The nearest cut point in height along the cut edge is taken, for example
                    // from Y 2.0 with candidates 2.5 and 3.1 it steps to 2.5.
                    double minYCoordDifference = allValidPoints.Min(pointData => Math.Abs(pointData.Point.Y - currentPoint.Point.Y));
                    currentPoint = allValidPoints.FirstOrDefault(pointData => IsmMath.DoubleEquals(Math.Abs(pointData.Point.Y - currentPoint.Point.Y),
                                                                                        minYCoordDifference, 0, s_absoluteTolerance));

                    polygonPoints.Add(currentPoint);
                }

                return polygonPoints;
            }

            /// <summary>
            /// Determines whether the boundary is clockwise or not
            /// </summary>
            /// <param name="boundary">The boundary</param>
            /// <returns>True if boundary is clockwise, false otherwise</returns>
            private bool IsBoundaryClockwise(List<IsmPoint3D> boundary)
            {
                // Find the highest point
                double maxZ = boundary.Max(point => point.Z);
                // The first point within a very tight tolerance (LengthTolerance squared) of the
                // top height is used.
                var matchingPoint = boundary.FirstOrDefault(point => IsmMath.DoubleEquals(point.Z, maxZ, 0, IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance));
                int matchingPointIndex = boundary.IndexOf(matchingPoint);

                // Calculate the previous and next point for this point
                var currentPoint = matchingPoint.ToDPoint3d();
                // Orientation is judged from how the angle around the axis changes at the highest
                // point. Clockwise here means the angle decreases along the walk there.
                double pointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref currentPoint)).Radians;

                int previousPointIndex = matchingPointIndex - 1 < 0 ? boundary.Count - 1 : matchingPointIndex - 1;
                var previousPoint = boundary[previousPointIndex].ToDPoint3d();
                double previousPointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref previousPoint)).Radians;

                // Calculate the angle difference
                double difference;
                bool isMatchingPointAngleBigger;
                // Equal angles mean the edge before the top point runs straight along the axis, so
                // the following edge is used instead, with the comparison reversed.
                if (IsmMath.DoubleEquals(pointAngle, previousPointAngle, 0, IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance))
                {
                    int nextPointIndex = (matchingPointIndex + 1) % boundary.Count;
                    var nextPoint = boundary[nextPointIndex].ToDPoint3d();
                    var nextPointAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref nextPoint)).Radians;
                    difference = Math.Abs(pointAngle - nextPointAngle);
                    isMatchingPointAngleBigger = pointAngle > nextPointAngle;
                }
                else
                {
                    // Coming from the previous point, the walk counts as clockwise when the top
                    // point's angle is lower. For example, previous 1.0 and top 0.8 gives true.
                    difference = Math.Abs(pointAngle - previousPointAngle);
                    isMatchingPointAngleBigger = pointAngle < previousPointAngle;
                }

                // A difference under π is an ordinary step and keeps the result.
                if (difference < Math.PI)
                {
                    return isMatchingPointAngleBigger;
                }

                // A larger difference means the step crossed the angle wrap, so the sense is
                // flipped. For example, previous 0.1 and top 6.2 gives true.
                return !isMatchingPointAngleBigger;
            }

            /// <summary>
            /// Get angle between 2 IsmPoint3D
            /// </summary>
            private static double GetAngle(Bentley.Geometry.DPoint3d startPoint, Bentley.Geometry.DPoint3d endPoint)
            {
                // Both points are taken as vectors from the local origin, so the signed XY angle
                // between them is their angular separation around the axis.
                Bentley.Geometry.DVector3d v1 = new Bentley.Geometry.DVector3d(ref startPoint);
                Bentley.Geometry.DVector3d v2 = new Bentley.Geometry.DVector3d(ref endPoint);

                return v1.AngleToXY(ref v2).Radians;
            }

            /// <summary>
            /// Project the points of the boundary to 2D space
            /// </summary>
            /// <param name="controlPoints">Collection of points from the boundary</param>
            /// <returns>Collection of IsmPoint2D - where X coordinate is angle and Y coordinate is a dimension equal to the Z coordinate of the point</returns>
            private List<IsmPoint2D> ProjectsPointsTo2DSpace(IList<IsmPoint3D> controlPoints, IList<IsmPoint2D> projectedBoundary = null)
            {
                // Without an outer loop the limits are infinite, so no wrapping happens for the
                // outer loop itself.
                double maxAngle = double.MaxValue, minAngle = double.MinValue;
                if (projectedBoundary != null)
                {
                    // Calculate max and min X values - needed to calculate intersections
                    maxAngle = projectedBoundary.Max(point => point.X);
                    minAngle = projectedBoundary.Min(point => point.X);
                }

                // The shared minimum height can only fall here, and every projected Y is measured
                // from it.
                m_minZCoordinateValue = Math.Min(m_minZCoordinateValue, controlPoints.Min(point => point.Z));
                var controlPointsCount = controlPoints.Count;

                List<IsmPoint2D> projectedPoints = new List<IsmPoint2D>();

                // Start by creating the first point
                var referencePoint = m_startPoint ?? controlPoints[0];
                // Angles are measured from the start point when it exists, otherwise from the
                // first control point, which then gets angle 0.
                var currentAngle = referencePoint == null ? 0 : GetAngle(referencePoint.ToDPoint3d(), controlPoints[0].ToDPoint3d());
                var point2D = new IsmPoint2D(currentAngle, controlPoints[0].Z - m_minZCoordinateValue);
                // For an opening whose first point gets PointInPoly result 3 against the projected
                // outer loop, the angle is normalized and the point rebuilt.
                if (projectedBoundary != null && (int)IsmMath2D.PointInPoly(projectedBoundary.Count, projectedBoundary.Select(p => p.X).ToArray(), projectedBoundary.Select(p => p.Y).ToArray(), point2D.X, point2D.Y) == 3)
                {
                    currentAngle = IsmMath.NormalizeAngle(currentAngle);
                    point2D = new IsmPoint2D(currentAngle, controlPoints[0].Z - m_minZCoordinateValue);
                }
                projectedPoints.Add(point2D);

                // The last control point is not projected, since the loop treats it as the closing
                // repeat of the first.
                for (int index = 1; index < controlPointsCount - 1; index++)
                {
                    var point = controlPoints[index];

                    var angle = GetAngle(referencePoint.ToDPoint3d(), point.ToDPoint3d());
                    // Unwraps the angle so it stays continuous. A jump over 2π, or crossing from
                    // above 350° to just above 0, adds a full turn with the sign of the current
                    // angle; for example, current 6.2 and new 0.1 give 2π + 0.1 ≈ 6.38.
                    if (Math.Abs(currentAngle - angle) > 2 * Math.PI || (currentAngle > new Bentley.Geometry.Angle { Degrees = 350 }.Radians && angle < new Bentley.Geometry.Angle { Degrees = 20 }.Radians && angle > 0))
                    {
                        angle = Math.Sign(currentAngle) * 2 * Math.PI + angle;
                    }
                    else if (Math.Abs(currentAngle - angle) > Math.PI)
                    {
                        angle = Math.Sign(currentAngle) * (2 * Math.PI - Math.Abs(angle));
                    }

                    // For openings this may wrap the angle back inside the outer range and insert
                    // two seam points before this one.
                    angle = HandleSpecialOpeningSegmentProjecting(point, angle, maxAngle, minAngle, -m_minZCoordinateValue, ref projectedPoints);

                    // Y is the height above the shared minimum, so every projected loop starts at
                    // or above 0.
                    projectedPoints.Add(new IsmPoint2D(angle, point.Z - m_minZCoordinateValue));
                    currentAngle = angle;
                }

                return projectedPoints;
            }

            private double HandleSpecialOpeningSegmentProjecting(IsmPoint3D boundaryPoint, double currentAngle, double maxAngle, double minAngle, double zCoordinateOffset, ref List<IsmPoint2D> projectedPoints)
            {
                // The tolerance keeps angles that only just touch an edge from being wrapped.
                var isOutsideOfBoundaries = currentAngle > maxAngle && !IsmMath.DoubleEquals(currentAngle, maxAngle, 0, IsmTolerances.LengthTolerance);
                var isBelowMinBoundaries = currentAngle < minAngle && !IsmMath.DoubleEquals(currentAngle, minAngle, 0, IsmTolerances.LengthTolerance);

                if (!isOutsideOfBoundaries && !isBelowMinBoundaries)
                {
                    return currentAngle;
                }

                // Wraps the overshoot to the other side. For example, range 0 to 4 and angle 4.3
                // gives 0.3, while angle -0.2 gives 3.8.
                currentAngle = isOutsideOfBoundaries ? minAngle + Math.Abs(currentAngle - maxAngle) : maxAngle - Math.Abs(currentAngle - minAngle);

                IsmPoint2D point1 = new IsmPoint2D(currentAngle, boundaryPoint.Z + zCoordinateOffset);
                // A vertical ray on the edge that was crossed; only its X matters for the
                // intersection.
                var pointSegment1 = new Bentley.Geometry.DPoint3d(isOutsideOfBoundaries ? maxAngle : minAngle, m_minZCoordinateValue, 0);
                var segment1 = new Bentley.Geometry.DRay3d(ref pointSegment1, ref Bentley.Geometry.DVector3d.UnitY);

                // The ray from the last projected point through the wrapped point gives the height
                // where the outline is taken to meet the crossed edge.
                var p1 = projectedPoints.Last().ToDPoint3d();
                var p2 = point1.ToDPoint3d();
                var segment2 = new Bentley.Geometry.DRay3d(ref p1, ref p2);

                double a;
                Bentley.Geometry.DPoint3d outputPoint;
                // Fractions are discarded, and one variable receives both reported points.
                Bentley.Geometry.DRay3d.IntersectXY(ref segment1, ref segment2, out a, out outputPoint, out a, out outputPoint);

                // A point on the crossed edge closes the part before the seam.
                projectedPoints.Add(new IsmPoint2D(outputPoint));
                // A point at the same height on the opposite edge starts the part after it; these
                // two points form the full-width seam segment that HandleSpecialOpeningCrossing
                // recognises.
                projectedPoints.Add(new IsmPoint2D(isOutsideOfBoundaries ? minAngle : maxAngle, outputPoint.Y));
                return currentAngle;
            }
            #endregion

            /// <summary>
            /// Helper class representing calculated point data for opening definition
            /// </summary>
            private class PointData
            {
                /// <summary>
                /// The point location
                /// </summary>
                public IsmPoint2D Point { get; private set; }

                /// <summary>
                /// Collection index of the boundary with the point on it
                /// </summary>
                public int BoundaryIndex { get; private set; }

                /// <summary>
                /// Collection index of the next point after this one on the boundary
                /// </summary>
                public int NextPointIndex { get; private set; }

                /// <summary>
                /// Segment index on which the point resides
                /// </summary>
                public int BoundarySegmentIndex { get; private set; }

                /// <summary>
                /// Used for computed cut points whose segment and next index are already known.
                /// </summary>
                public PointData(IsmPoint2D point, int boundaryIndex, int nextPointIndex, int boundarySegmentIndex)
                {
                    Point = point;
                    BoundaryIndex = boundaryIndex;
                    NextPointIndex = nextPointIndex;
                    BoundarySegmentIndex = boundarySegmentIndex;
                }

                /// <summary>
                /// Used for loop vertices: the indices are found from the point's position in the
                /// loop list.
                /// </summary>
                public PointData(IsmPoint2D point, IList<IsmPoint2D> boundary, int boundaryIndex)
                {
                    Point = point;
                    BoundaryIndex = boundaryIndex;

                    // Found by point equality; if the point is absent, the index is -1, which
                    // gives NextPointIndex 0 and segment Count-1.
                    var index = boundary.IndexOf(point);
                    // With 5 points and index 4, the next index wraps to 0 and the segment index
                    // is 4, the segment starting at this point.
                    NextPointIndex = (index + 1) % boundary.Count;
                    BoundarySegmentIndex = NextPointIndex == 0 ? boundary.Count - 1 : NextPointIndex - 1;
                }

                /// <summary>
                /// A null other point never matches, which is what makes the first pass of the
                /// tracing loop run.
                /// </summary>
                public bool IsLocationEqual(PointData otherData, double absoluteTolerance)
                {
                    if (otherData == null)
                        return false;
                    return IsLocationEqual(otherData.Point, absoluteTolerance);
                }

                public bool IsLocationEqual(IsmPoint2D otherPoint, double absoluteTolerance)
                {
                    if (otherPoint == null)
                        return false;
                    return IsmMath.DoubleEquals(Point.X, otherPoint.X, 0, absoluteTolerance) && IsmMath.DoubleEquals(Point.Y, otherPoint.Y, 0, absoluteTolerance);
                }

                /// <summary>
                /// Treats the range as unordered and inclusive within tolerance. For example, start
                /// 2, end 1 and point 1.000001 lies in range.
                /// </summary>
                public static bool IsPointLocationInRange(IsmPoint2D point, double starXValue, double endXValue, double absoluteTolerance)
                {
                    //Flip start and end points if start point is actually beyond point
                    if (starXValue > endXValue)
                    {
                        var temp = starXValue;
                        starXValue = endXValue;
                        endXValue = temp;
                    }

                    // Endpoints are checked with tolerance first, and the strict interior test
                    // covers the rest.
                    return IsmMath.DoubleEquals(point.X, starXValue, 0, absoluteTolerance) ||
                            IsmMath.DoubleEquals(point.X, endXValue, 0, absoluteTolerance) ||
                            (starXValue < point.X && point.X < endXValue);
                }
            }
        }
    }
}
