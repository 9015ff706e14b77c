/*
 * Builds the analysis geometry of a straight or curved structural member or curve support: the
 * nominal curve is flattened into line segments, and each segment gets a centroid line, a member
 * line and a convex solid around it. The constructors run SetupGeometry, which fills the segment
 * lists, adds solids, records section dimensions and computes the bounding box from the solids;
 * SetAnalysisLocation then picks one list as the analysis segments and derives a single
 * start-to-end segment from it. Section-based setup computes per-segment centroid offsets and 2D
 * bounding boxes through overloads chosen by section type. A static helper repeats the
 * centroid-offset calculation for a single straight member without building an instance.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Analysis view of one curve member or curve support, whose segment lists are filled once at
    /// construction and only read afterwards through the properties.
    /// </summary>
    internal class IsmAnalysisCurveMember : IsmAnalysisMember
    {
        /// <summary>
        /// Curve taken from the member or support; stays null when that curve is null, because
        /// setup returns before assigning it.
        /// </summary>
        private IsmCurve3D m_nominalLocation;
        /// <summary>
        /// One segment per polyline segment, shifted from the member line by the section's centroid
        /// offset; in the location-only setup it holds the same segments as the member line list.
        /// </summary>
        private List<IsmLineSegment3D> m_centroidSegments;
        /// <summary>
        /// Polyline segments of the nominal curve exactly as flattened, before any centroid offset
        /// is applied.
        /// </summary>
        private List<IsmLineSegment3D> m_memberLineSegments;
        /// <summary>
        /// Refers to either the centroid list or the member line list, chosen in
        /// SetAnalysisLocation; null when setup returned early.
        /// </summary>
        private List<IsmLineSegment3D> m_analysisSegments;
        /// <summary>
        /// Read-only wrapper over the chosen analysis list, created once so every read of
        /// AnalysisSegments returns the same wrapper.
        /// </summary>
        private ReadOnlyCollection<IsmLineSegment3D> m_readOnlyAnalysisSegments;
        /// <summary>
        /// Straight segment from the first analysis segment's start point to the last one's end
        /// point; for a curved member this is the chord, not the path.
        /// </summary>
        private IsmLineSegment3D m_simplifiedAnalysisSegment;

        /// <summary>
        /// Null when no analysis segments were set up, so callers must check before enumerating.
        /// </summary>
        public ReadOnlyCollection<IsmLineSegment3D> AnalysisSegments
        {
            get
            {
                return m_readOnlyAnalysisSegments;
            }
        }
        /// <summary>
        /// Builds a new read-only wrapper on each call, unlike AnalysisSegments, and returns null
        /// when setup ended before creating the list.
        /// </summary>
        public ReadOnlyCollection<IsmLineSegment3D> CentroidSegments
        {
            get
            {
                if (m_centroidSegments == null)
                {
                    return null;
                }
                else
                {
                    return m_centroidSegments.AsReadOnly();
                }
            }
        }
        /// <summary>
        /// Null under the same conditions as AnalysisSegments, because both are assigned together.
        /// </summary>
        public IsmLineSegment3D SimplifiedAnalysisSegment
        {
            get
            {
                return m_simplifiedAnalysisSegment;
            }
        }
        public IsmCurve3D NominalLocation
        {
            get { return m_nominalLocation; }
        }

        /// <summary>
        /// Reports whether the analytical model can use this member, judging by whether the
        /// analysis list exists and whether the centroid list holds at least one segment.
        /// </summary>
        public override bool CanDoAnalyticalModelCalcs
        {
            get { return m_analysisSegments != null && m_centroidSegments.Count > 0; }
        }

        public override bool IsCurveMember
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Setup must come first: SetAnalysisLocation reads the segment lists that SetupGeometry
        /// fills. When useCurveMemberSections is false the member is modelled by its location and
        /// orientation alone, without its section.
        /// </summary>
        public IsmAnalysisCurveMember(IsmCurveMember curveMember, bool useCurveMemberSections, double expandSolidsBy) :
            base(curveMember)
        {
            SetupGeometry(curveMember,useCurveMemberSections,expandSolidsBy);
            SetAnalysisLocation(DetermineAnalysisLocation());
        }

        /// <summary>
        /// A support has no section, so its geometry always comes from its location and t-axis,
        /// with solids made from a swept circle.
        /// </summary>
        public IsmAnalysisCurveMember(IsmCurveSupport curveSupport, double expandSolidsBy) :
            base(curveSupport)
        {
            SetupGeometry(curveSupport, expandSolidsBy);
            SetAnalysisLocation(DetermineAnalysisLocation());
        }

        /// <summary>
        /// Distance to the nearest point on any analysis segment, which makes it depend on
        /// SetAnalysisLocation having produced a non-null list.
        /// </summary>
        public override double AnalyticalDistanceFromPoint(IsmPoint3D point)
        {
            IsmPoint3D closestPoint = IsmLineSegment3D.ClosestSegmentPoint(m_analysisSegments, point);
            return closestPoint.Distance(point);
        }

        /// <summary>
        /// Selects the analysis list and builds the simplified segment and read-only wrapper from
        /// it; when the selected list is null, neither is set and both properties stay null.
        /// </summary>
        private void SetAnalysisLocation(MemberLocation location)
        {
            switch (location)
            {
                // An unrecognised location falls through to the centroid case, so centroid is the
                // fallback.
                default:
                case MemberLocation.Centroid:
                    m_analysisSegments = m_centroidSegments;
                    break;
                case MemberLocation.MemberLine:
                    m_analysisSegments = m_memberLineSegments;
                    break;
            }
            if (m_analysisSegments != null)
            {
                // Indexes the first and last segments; for a single-segment polyline both refer to
                // the same segment, so the simplified segment runs from its start to its end.
                IsmLineSegment3D firstAnalysisSegment = m_analysisSegments[0];
                IsmLineSegment3D lastAnalysisSegment = m_analysisSegments[m_analysisSegments.Count - 1];
                IsmPoint3D startLoc = firstAnalysisSegment.StartPoint;
                IsmPoint3D endLoc = lastAnalysisSegment.EndPoint;
                m_simplifiedAnalysisSegment = new IsmLineSegment3D(startLoc, endLoc);
                m_readOnlyAnalysisSegments = m_analysisSegments.AsReadOnly();
            }
        }

        /// <summary>
        /// Order matters: the bounding box is generated from the solids that SetupCentroidAndSolids
        /// adds.
        /// </summary>
        private void SetupGeometry(IsmCurveSupport curveSupport, double expandBy)
        {
            SetupCentroidAndSolids(curveSupport, expandBy);
            GenerateBoundingBoxfromSolids();
        }
        private void SetupCentroidAndSolids(IsmCurveSupport curveSupport, double expandSolidsBy)
        {
            SetupCentroidAndSolidsByLocation(curveSupport.Location, curveSupport.TAxis, expandSolidsBy);
        }
        /// <summary>
        /// Builds geometry without a section: member-line and centroid lists hold the same polyline
        /// segments, and each segment gets a solid swept from a circle. Also used for curve members
        /// when sections are not wanted, with the member's orientation passed as the t-axis.
        /// </summary>
        private void SetupCentroidAndSolidsByLocation(IsmCurve3D location, IsmPoint3D tAxis, double expandSolidsBy)
        {
            // With no location nothing is set, so the segment lists stay null and no solids are
            // added.
            if (location == null)
            {
                return;
            }
            m_nominalLocation = location;
            // Curved locations are flattened into straight segments, and everything below runs per
            // segment of this polyline.
            IsmPolyline3D poly = location.ToDefaultPolyline();
            int segmentCount = poly.SegmentCount;

            m_centroidSegments = new List<IsmLineSegment3D>(segmentCount);
            m_memberLineSegments = new List<IsmLineSegment3D>(segmentCount);

            // The circle radius is at least one millimetre, so an expansion of zero or less still
            // gives solids with volume; for example an expansion of 0 gives a 1 mm radius, while 5
            // mm of expansion gives 5 mm.
            double radius = Math.Max(expandSolidsBy, IsmUnits.OneMmInApiUnits());

            // A full circle centred on the origin, turned into a polyline with 16 passed to
            // GeneratePolyline, which serves as the cross-section outline placed at both ends of
            // each segment.
            IsmCircularArc2D circle = new IsmCircularArc2D(0.0, 0.0, radius, 0.0, Math.PI * 2.0);
            IsmPolyline2D circlePoly = circle.GeneratePolyline(16);

            // The reference axis for the first segment is checked against the curve's starting
            // direction, because a cross product of parallel vectors has zero length and cannot
            // define a section plane.
            IsmPoint3D firstDir = poly.StartDirection;
            IsmPoint3D taxis = tAxis;
            bool needToCalculateTAxis = (taxis == null);
            // Only an exact zero magnitude counts as parallel; nearly parallel axes are kept as
            // given.
            bool tAxisDirIsDuplicateOfStartDir = (!needToCalculateTAxis) && (firstDir.CrossProduct(taxis).Magnitude() == 0.0);
            if (needToCalculateTAxis || tAxisDirIsDuplicateOfStartDir)
            {
                // A substitute vector made by permuting and negating the direction's components;
                // its cross product with the direction then becomes the t-axis. For a direction
                // (1,0,0) it is (0,1,0), and the cross product gives the t-axis (0,0,1).
                IsmPoint3D randomPerp = new IsmPoint3D(-firstDir.Z, firstDir.X, firstDir.Y);
                taxis = firstDir.CrossProduct(randomPerp).UnitVector();
            }

            IsmLineSegment3D previousSegment = null;
            IsmAxesOrientation3D previousAxes = null;
            // Each segment's axes are carried over from the previous segment, so the circle
            // outline turns with the curve instead of being rebuilt from the t-axis at each bend.
            for (int i = 0; i < segmentCount; i++)
            {
                IsmLineSegment3D nominalSegment = poly.Segment(i);
                m_memberLineSegments.Add(nominalSegment);
                m_centroidSegments.Add(nominalSegment);

                IsmAxesOrientation3D segmentAxes = null;
                // From the second segment on, the previous axes are moved from the previous
                // segment's direction to the current one.
                if (previousAxes != null)
                {
                    segmentAxes = previousAxes.ParallelAxesTransform(previousSegment.UnitVector(), nominalSegment.UnitVector());
                }
                else
                {
                    // The first segment's axes come from its own direction and the cross product
                    // of the t-axis with that direction.
                    IsmPoint3D taxisForSegment = nominalSegment.UnitVector();
                    IsmPoint3D saxisForSegment = taxis.CrossProduct(taxisForSegment);

                    segmentAxes = new IsmAxesOrientation3D(taxisForSegment, saxisForSegment);
                }

                IsmPoint3D saxis = segmentAxes.SAxis;
                IsmPoint3D taxisFinal = segmentAxes.TAxis;

                // The solid is lengthened by expandSolidsBy at both ends along the segment, so
                // neighbouring solids overlap at joints; a negative value would shorten it
                // instead.
                IsmPoint3D segmentExpandBy = nominalSegment.UnitVector().Times(expandSolidsBy);

                IsmLineSegment3D segmentForSolidGeom = new IsmLineSegment3D(nominalSegment.StartPoint.Minus(segmentExpandBy), nominalSegment.EndPoint.Plus(segmentExpandBy));

                IsmPoint3D[] startPoints = new IsmPoint3D[circlePoly.PointCount];
                IsmPoint3D[] endPoints = new IsmPoint3D[circlePoly.PointCount];
                for (int pointIdx = 0; pointIdx < circlePoly.PointCount; pointIdx++)
                {
                    IsmPoint2D circlePoint = circlePoly.Point(pointIdx);

                    // Maps each 2D circle point into the 3D plane spanned by the segment's SAxis
                    // and TAxis, giving an offset that is added to both ends of the lengthened
                    // segment.
                    IsmPoint3D transformedPoint = saxis.Times(circlePoint.X).Plus(taxisFinal.Times(circlePoint.Y));

                    startPoints[pointIdx] = segmentForSolidGeom.StartPoint.Plus(transformedPoint);
                    endPoints[pointIdx] = segmentForSolidGeom.EndPoint.Plus(transformedPoint);
                }
                IsmPolygon3D startPoly = new IsmPolygon3D(startPoints);
                IsmPolygon3D endPoly = new IsmPolygon3D(endPoints);
                // Start and end outlines have matching point order, which pairs their points when
                // the convex solid is built from the two polygons.
                IsmSolid generatedSolid = IsmSolid.NewConvexSolid(startPoly, endPoly);
                AddSolid(generatedSolid);

                previousSegment = nominalSegment;
                previousAxes = segmentAxes;

            }
            // The dimension statistics come from the circle, not from any section: the area is pi
            // times the radius squared, and twice the radius is passed as both the minimum and the
            // maximum section dimension.
            double radiusInApiUnits = 2.0 * radius;
            double areaInApiUnitsSquared = Math.PI * radius * radius;
            SetCharacteristicDimension(areaInApiUnitsSquared);
            SetMinMaxSectionDimensions(radiusInApiUnits, radiusInApiUnits);
        }
        private void SetupGeometry(IsmCurveMember curveMember, bool useCurveMemberSections, double expandBy)
        {
            // Without sections, the member's orientation takes the place of the support t-axis,
            // and the fallback for a missing or parallel axis applies as well.
            if (!useCurveMemberSections)
            {
                SetupCentroidAndSolidsByLocation(curveMember.Location, curveMember.Orientation, expandBy);
            }
            else
            {
                SetupCentroidAndSolids(curveMember, expandBy);
            }
            GenerateBoundingBoxfromSolids();
        }
        /// <summary>
        /// Builds geometry from the member's section: each member-line segment is offset to the
        /// section centroid, and a box-shaped solid is built from the section's 2D bounding boxes
        /// at the segment's start and end.
        /// </summary>
        private void SetupCentroidAndSolids(IsmCurveMember curveMember, double expandSolidsBy)
        {
            IsmCurve3D location = curveMember.Location;
            if (location == null)
            {
                return;
            }
            m_nominalLocation = location;
            IsmPolyline3D poly = location.ToDefaultPolyline();
            int segmentCount = poly.SegmentCount;

            // A missing placement point counts as centroid and a missing mirror flag counts as not
            // mirrored, matching the static helper below.
            IsmSectionPlacementPoint placementPoint = curveMember.PlacementPoint ?? IsmSectionPlacementPoint.Centroid;
            bool mirroredSection = curveMember.MirrorShapeAboutYAxis ?? false;

            // Unlike the location-only path there is no substitute axis: with no orientation the
            // method returns after setting the nominal location, leaving the lists null and adding
            // no solids.
            IsmPoint3D taxis = curveMember.Orientation;
            if (taxis == null)
            {
                return;
            }
            // Starting values for the running minimum and maximum; minDim keeps double.MaxValue
            // only if the loop never runs.
            double minDim = double.MaxValue;
            double maxDim = 0.0;
            double maxArea = 0.0;

            m_centroidSegments = new List<IsmLineSegment3D>(segmentCount);
            m_memberLineSegments = new List<IsmLineSegment3D>(segmentCount);
            // Four arrays, one entry per polyline segment, filled by the overload that matches the
            // section type before the loop reads them by index.
            IsmPoint2D[] centroidOffsets = new IsmPoint2D[segmentCount];
            IsmPoint2D[] endCentroidOffsets = new IsmPoint2D[segmentCount];
            IsmBoundingBox2D[] startBoxes = new IsmBoundingBox2D[segmentCount];
            IsmBoundingBox2D[] endBoxes = new IsmBoundingBox2D[segmentCount];

            // The section is matched to its type here, and a null or unknown section gives zero
            // offsets and empty boxes for every segment.
            GenerateOffsetsAndBoundingBoxes(curveMember.Section, segmentCount, ref centroidOffsets, ref endCentroidOffsets, ref startBoxes, ref endBoxes, placementPoint, mirroredSection);

            IsmLineSegment3D previousSegment = null;
            IsmAxesOrientation3D previousAxes = null;
            for (int i = 0; i < segmentCount; i++)
            {
                IsmLineSegment3D nominalSegment = poly.Segment(i);
                m_memberLineSegments.Add(nominalSegment);

                IsmAxesOrientation3D segmentAxes = null;
                // Later segments carry the axes from the previous segment, as in the location-only
                // setup, so a curved member keeps a consistent section orientation.
                if (previousAxes != null)
                {
                    segmentAxes = previousAxes.ParallelAxesTransform(previousSegment.UnitVector(), nominalSegment.UnitVector());
                }
                else
                {
                    // For the first segment the orientation is crossed with the segment direction,
                    // and the axes object is built from the segment direction and that product.
                    IsmPoint3D taxisForSegment = taxis;
                    IsmPoint3D saxisForSegment = nominalSegment.UnitVector();
                    IsmPoint3D daxisForSegment = taxisForSegment.CrossProduct(saxisForSegment);

                    segmentAxes = new IsmAxesOrientation3D(saxisForSegment, daxisForSegment);
                }

                IsmPoint3D daxis = segmentAxes.TAxis;
                IsmPoint2D startCentroidOffsetIn2D = centroidOffsets[i];
                IsmPoint2D endCentroidOffsetIn2D = endCentroidOffsets[i];

                // Section X maps to the cross product of the vertical axis with the segment
                // direction and section Y to the vertical axis itself; the centroid offsets and
                // box corners below use this same mapping.
                IsmPoint3D horizAxis = nominalSegment.UnitVector();
                IsmPoint3D vertAxis = daxis;
                IsmPoint3D horizAxisCrossVertAxis = vertAxis.CrossProduct(horizAxis);
                IsmPoint3D segmentAxisForSection1 = horizAxisCrossVertAxis;
                IsmPoint3D segmentAxisForSection2 = vertAxis;
                IsmPoint3D startCentroidOffsetIn3D = segmentAxisForSection1.Times(startCentroidOffsetIn2D.X).Plus(segmentAxisForSection2.Times(startCentroidOffsetIn2D.Y));
                IsmPoint3D endCentroidOffsetIn3D = segmentAxisForSection1.Times(endCentroidOffsetIn2D.X).Plus(segmentAxisForSection2.Times(endCentroidOffsetIn2D.Y));
                // The centroid segment can be slanted relative to the member line when start and
                // end offsets differ, as with a varying section.
                IsmLineSegment3D segmentForSolidGeom = new IsmLineSegment3D(nominalSegment.StartPoint.Plus(startCentroidOffsetIn3D), nominalSegment.EndPoint.Plus(endCentroidOffsetIn3D));
                m_centroidSegments.Add(segmentForSolidGeom);

                IsmBoundingBox2D boum1 = startBoxes[i];
                IsmBoundingBox2D boum2 = endBoxes[i];

                // Area and dimension statistics use the boxes before expansion and before the
                // one-millimetre minimum, so they reflect the section itself.
                double startArea = boum1.Area();
                double endArea = boum2.Area();
                maxArea = Math.Max(maxArea, Math.Max(startArea, endArea));

                double startMinDim = Math.Min(boum1.Width(), boum1.Height());
                double endMinDim = Math.Min(boum2.Width(), boum2.Height());
                minDim = Math.Min(minDim, Math.Min(startMinDim, endMinDim));

                // The largest diagonal gives the maximum dimension; for a 300 by 400 box it is
                // 500.
                double diag1 = boum1.DiagonalLength();
                double diag2 = boum2.DiagonalLength();
                maxDim = Math.Max(maxDim, Math.Max(diag1, diag2));

                // Both ends of the centroid segment are moved outward by expandSolidsBy along the
                // member direction, matching the lengthening in the location-only setup.
                IsmPoint3D segmentExpandBy = nominalSegment.UnitVector().Times(expandSolidsBy);

                IsmLineSegment3D segmentForSolidGeomExpanded = new IsmLineSegment3D(segmentForSolidGeom.StartPoint.Minus(segmentExpandBy), segmentForSolidGeom.EndPoint.Plus(segmentExpandBy));

                // Boxes grow by expandSolidsBy in both directions and are then held to at least
                // one millimetre, so an empty box from a missing section still yields a thin
                // solid.
                boum1 = boum1.ExpandedBox(expandSolidsBy, expandSolidsBy);
                boum2 = boum2.ExpandedBox(expandSolidsBy, expandSolidsBy);
                double minDimApiUnits = IsmUnits.OneMmInApiUnits();
                boum1 = boum1.WithMinimumDimensions(minDimApiUnits, minDimApiUnits);
                boum2 = boum2.WithMinimumDimensions(minDimApiUnits, minDimApiUnits);

                // One array serves both end faces, and the start-face polygon is built before the
                // array is overwritten with the end-face corners.
                IsmPoint3D[] points = new IsmPoint3D[4];
                IsmPoint3D startMaxXPoint, startMinXPoint, startMaxYPoint, startMinYPoint;
                startMaxXPoint = segmentAxisForSection1.Times(boum1.MaxPoint.X);
                startMinXPoint = segmentAxisForSection1.Times(boum1.MinPoint.X);
                startMaxYPoint = segmentAxisForSection2.Times(boum1.MaxPoint.Y);
                startMinYPoint = segmentAxisForSection2.Times(boum1.MinPoint.Y);
                IsmPoint3D segStartPoint = segmentForSolidGeomExpanded.StartPoint;
                // Corners go in the order maxX-minY, maxX-maxY, minX-maxY, minX-minY, and the end
                // face uses the same order so the two faces pair up corner by corner.
                points[0] = segStartPoint.Plus(startMaxXPoint).Plus(startMinYPoint);
                points[1] = segStartPoint.Plus(startMaxXPoint).Plus(startMaxYPoint);
                points[2] = segStartPoint.Plus(startMinXPoint).Plus(startMaxYPoint);
                points[3] = segStartPoint.Plus(startMinXPoint).Plus(startMinYPoint);
                IsmPolygon3D boundary1 = new IsmPolygon3D(points);

                IsmPoint3D endMaxXPoint, endMinXPoint, endMaxYPoint, endMinYPoint;
                endMaxXPoint = segmentAxisForSection1.Times(boum2.MaxPoint.X);
                endMinXPoint = segmentAxisForSection1.Times(boum2.MinPoint.X);
                endMaxYPoint = segmentAxisForSection2.Times(boum2.MaxPoint.Y);
                endMinYPoint = segmentAxisForSection2.Times(boum2.MinPoint.Y);
                IsmPoint3D segEndPoint = segmentForSolidGeomExpanded.EndPoint;
                points[0] = segEndPoint.Plus(endMaxXPoint).Plus(endMinYPoint);
                points[1] = segEndPoint.Plus(endMaxXPoint).Plus(endMaxYPoint);
                points[2] = segEndPoint.Plus(endMinXPoint).Plus(endMaxYPoint);
                points[3] = segEndPoint.Plus(endMinXPoint).Plus(endMinYPoint);
                IsmPolygon3D boundary2 = new IsmPolygon3D(points);
                IsmSolid generatedSolid = IsmSolid.NewConvexSolid(boundary1, boundary2);
                AddSolid(generatedSolid);

                previousSegment = nominalSegment;
                previousAxes = segmentAxes;
            }
            SetCharacteristicDimension(maxArea);
            // Only when there were no segments is minDim still at its starting value, and it is
            // reported as zero then.
            if (minDim == double.MaxValue)
            {
                minDim = 0.0;
            }
            SetMinMaxSectionDimensions(minDim, maxDim);
        }

        /// <summary>
        /// Static version of the centroid-line calculation for one member, used without building an
        /// instance; it handles only locations that are a single straight segment and returns null
        /// for curves or for no location.
        /// </summary>
        public static IsmLineSegment3D SimplifiedAnalysisLocation(IsmCurveMember member)
        {
            IsmCurve3D location = member.Location;
            if(location == null)
            {
                return null;
            }
            if (!(location is IsmLineSegment3D))
            {
                return null;
            }
            IsmLineSegment3D nominalSegment = (IsmLineSegment3D)location;
            // When the analysis location is the member line, no centroid offset is needed.
            if(DetermineAnalysisLocation(member) == IsmAnalysisMember.MemberLocation.MemberLine)
            {
                return nominalSegment;
            }
            IsmSectionPlacementPoint placementPoint = member.PlacementPoint ?? IsmSectionPlacementPoint.Centroid;
            if (placementPoint == IsmSectionPlacementPoint.Centroid)
            {
                // Placed at the centroid, so the member line is the centroid line
                return nominalSegment;
            }
            // With no orientation the offset direction is unknown, so the result is null rather
            // than the nominal segment.
            IsmPoint3D taxis = member.Orientation;
            if (taxis == null)
            {
                return null;
            }
            IsmSection section = member.Section;
            // Without a section there is no centroid to offset to, and the nominal segment is
            // used.
            if (section == null)
            {
                return nominalSegment;
            }
            bool mirroredSection = member.MirrorShapeAboutYAxis ?? false;

            IsmPoint2D startCentroidOffsetIn2D = null;
            IsmPoint2D endCentroidOffsetIn2D = null;
            // A constant section and a joist each have a single offset used at both ends.
            if (section is IsmConstantSection)
            {
                startCentroidOffsetIn2D = CalculateOffsetToCentroid((IsmConstantSection)section, placementPoint, mirroredSection);
                endCentroidOffsetIn2D = startCentroidOffsetIn2D;
            }
            else if(section is IsmSteelJoist)
            {
                startCentroidOffsetIn2D = CalculateOffsetToCentroid((IsmSteelJoist)section, placementPoint, mirroredSection);
                endCentroidOffsetIn2D = startCentroidOffsetIn2D;
            }
            else if (section is IsmVaryingSection)
            {
                IsmVaryingSection varyingSection = (IsmVaryingSection)section;
                // Only the first segment of a varying section is read, because this helper works
                // on one straight segment.
                List<IsmVaryingSectionSegment> varyingSectionSegments = varyingSection.SegmentsInOrder;
                if (varyingSectionSegments.Count < 1)
                {
                    return nominalSegment;
                }
                IsmVaryingSectionSegment curSegmentData = varyingSectionSegments[0];
                IsmConstantSection startSection = curSegmentData.StartSection;
                IsmConstantSection endSection = curSegmentData.EndSection;
                if (startSection == null && endSection == null)
                {
                    return nominalSegment;
                }
                else
                {
                    // When only one end section exists its offset is used at both ends; for
                    // example a start section with no end section gives equal start and end
                    // offsets.
                    startCentroidOffsetIn2D = CalculateOffsetToCentroid((startSection != null ? startSection : endSection), placementPoint, mirroredSection);
                    endCentroidOffsetIn2D = CalculateOffsetToCentroid((endSection != null ? endSection : startSection), placementPoint, mirroredSection);
                }
            }
            
            // Same axis mapping as the instance setup, except that the orientation is used
            // directly as the vertical axis since there is just one segment.
            IsmPoint3D horizAxis = nominalSegment.UnitVector();
            IsmPoint3D vertAxis = taxis;
            IsmPoint3D horizAxisCrossVertAxis = vertAxis.CrossProduct(horizAxis);
            IsmPoint3D segmentAxisForSection1 = horizAxisCrossVertAxis;
            IsmPoint3D segmentAxisForSection2 = vertAxis;
            IsmPoint3D startCentroidOffsetIn3D = segmentAxisForSection1.Times(startCentroidOffsetIn2D.X).Plus(segmentAxisForSection2.Times(startCentroidOffsetIn2D.Y));
            IsmPoint3D endCentroidOffsetIn3D = segmentAxisForSection1.Times(endCentroidOffsetIn2D.X).Plus(segmentAxisForSection2.Times(endCentroidOffsetIn2D.Y));
            IsmLineSegment3D ret = new IsmLineSegment3D(nominalSegment.StartPoint.Plus(startCentroidOffsetIn3D), nominalSegment.EndPoint.Plus(endCentroidOffsetIn3D));
            return ret;
        }

        /// <summary>
        /// Chooses the overload for the section's runtime type and fills all four arrays, one entry
        /// per polyline segment.
        /// </summary>
        private static void GenerateOffsetsAndBoundingBoxes(IsmSection section, int segmentCount,
            ref IsmPoint2D[] startOffset, ref IsmPoint2D[] endOffset, ref IsmBoundingBox2D[] startBoundingBox,
            ref IsmBoundingBox2D[] endBoundingBox, IsmSectionPlacementPoint placementPoint, bool mirroredSection)
        {
            // Null and unknown section types get zero offsets and zero-size boxes, which the
            // caller later widens to one millimetre.
            if (section == null)
            {
                IsmPoint2D zero = new IsmPoint2D(0.0, 0.0);
                IsmUtilities.SetAllArrayValues(startOffset, zero);
                IsmUtilities.SetAllArrayValues(endOffset, zero);
                IsmBoundingBox2D emptyBox = new IsmBoundingBox2D(0.0, 0.0, 0.0, 0.0);
                IsmUtilities.SetAllArrayValues(startBoundingBox, emptyBox);
                IsmUtilities.SetAllArrayValues(endBoundingBox, emptyBox);
            }
            else if(section is IsmConstantSection)
            {
                IsmConstantSection constSection = (IsmConstantSection)section;
                GenerateOffsetsAndBoundingBoxes(constSection, segmentCount, ref startOffset, ref endOffset, ref startBoundingBox, ref endBoundingBox, placementPoint, mirroredSection);
            }
            else if(section is IsmVaryingSection)
            {
                IsmVaryingSection varSection = (IsmVaryingSection)section;
                GenerateOffsetsAndBoundingBoxes(varSection, segmentCount, ref startOffset, ref endOffset, ref startBoundingBox, ref endBoundingBox, placementPoint, mirroredSection);
            }
            else if(section is IsmSteelJoist)
            {
                IsmSteelJoist steelJoist = (IsmSteelJoist)section;
                GenerateOffsetsAndBoundingBoxes(steelJoist, segmentCount, ref startOffset, ref endOffset, ref startBoundingBox, ref endBoundingBox, placementPoint, mirroredSection);
            }
            else
            {
                IsmPoint2D zero = new IsmPoint2D(0.0, 0.0);
                IsmUtilities.SetAllArrayValues(startOffset, zero);
                IsmUtilities.SetAllArrayValues(endOffset, zero);
                IsmBoundingBox2D emptyBox = new IsmBoundingBox2D(0.0, 0.0, 0.0, 0.0);
                IsmUtilities.SetAllArrayValues(startBoundingBox, emptyBox);
                IsmUtilities.SetAllArrayValues(endBoundingBox, emptyBox);
            }
        }
        /// <summary>
        /// A constant section gives the same offset and the same bounding box to every segment, at
        /// both ends.
        /// </summary>
        private static void GenerateOffsetsAndBoundingBoxes(IsmConstantSection section, int segmentCount, 
            ref IsmPoint2D[] startOffset, ref IsmPoint2D[] endOffset, ref IsmBoundingBox2D[] startBoundingBox,
            ref IsmBoundingBox2D[] endBoundingBox, IsmSectionPlacementPoint placementPoint, bool mirroredSection)
        {
            IsmPoint2D offsetToCentroid = CalculateOffsetToCentroid(section, placementPoint, mirroredSection);
            IsmUtilities.SetAllArrayValues(startOffset, offsetToCentroid);
            IsmUtilities.SetAllArrayValues(endOffset, offsetToCentroid);

            IsmBoundingBox2D boundingBox = section.BoundingBox;
            IsmUtilities.SetAllArrayValues(startBoundingBox, boundingBox);
            IsmUtilities.SetAllArrayValues(endBoundingBox, boundingBox);
        }
        /// <summary>
        /// A joist's box is built from a flange width and a depth, 150 mm each by default, centred
        /// on the origin; the offset comes from the joist overload of CalculateOffsetToCentroid.
        /// </summary>
        private static void GenerateOffsetsAndBoundingBoxes(IsmSteelJoist joist, int segmentCount,
            ref IsmPoint2D[] startOffset, ref IsmPoint2D[] endOffset, ref IsmBoundingBox2D[] startBoundingBox,
            ref IsmBoundingBox2D[] endBoundingBox, IsmSectionPlacementPoint placementPoint, bool mirroredSection)
        {
            IsmPoint2D offsetToCentroid = CalculateOffsetToCentroid(joist, placementPoint, mirroredSection);
            IsmUtilities.SetAllArrayValues(startOffset, offsetToCentroid);
            IsmUtilities.SetAllArrayValues(endOffset, offsetToCentroid);

            double depthInApiUnits = 150 * IsmUnits.OneMmInApiUnits(); 
            double flangeWidthInApiUnits = 150 * IsmUnits.OneMmInApiUnits();
            // Only depth is read from the joist's properties, so the width stays at the default;
            // the property value is cast straight to double.
            if (joist.DefinedProperties().Contains("Depth"))
            {
                depthInApiUnits = (double)joist.GetProperty("Depth");
            }

            // A box centred on the origin; with the default 150 mm depth it spans -75 mm to 75 mm
            // vertically.
            IsmBoundingBox2D boardingBox = new IsmBoundingBox2D(-flangeWidthInApiUnits / 2, -depthInApiUnits / 2, flangeWidthInApiUnits / 2, depthInApiUnits / 2);
            IsmUtilities.SetAllArrayValues(startBoundingBox, boardingBox);
            IsmUtilities.SetAllArrayValues(endBoundingBox, boardingBox);
        }
        /// <summary>
        /// Pairs the section's segments with the polyline's segments by index, after first making
        /// the section segment list as long as the polyline's segment count.
        /// </summary>
        private static void GenerateOffsetsAndBoundingBoxes(IsmVaryingSection section, int segmentCount,
            ref IsmPoint2D[] startOffset, ref IsmPoint2D[] endOffset, ref IsmBoundingBox2D[] startBoundingBox,
            ref IsmBoundingBox2D[] endBoundingBox, IsmSectionPlacementPoint placementPoint, bool mirroredSection)
        {
            List<IsmVaryingSectionSegment> varyingSectionSegments = section.SegmentsInOrder;
            // Too few section segments: the last one is repeated. With 2 section segments and 4
            // polyline segments, indices 2 and 3 reuse the second. With no section segments, null
            // is added and those entries become zero.
            if (varyingSectionSegments.Count < segmentCount)
            {
                IsmVaryingSectionSegment lastSegment = null;
                if(varyingSectionSegments.Count > 0)
                {
                    lastSegment = varyingSectionSegments[varyingSectionSegments.Count-1];
                }
                while (varyingSectionSegments.Count < segmentCount)
                {
                    varyingSectionSegments.Add(lastSegment);
                }
            }
            else if (varyingSectionSegments.Count > segmentCount)
            {
                // Too many: entries from index segmentCount on are removed, so with 5 section
                // segments and 3 polyline segments the removal at index 3 runs twice.
                while (varyingSectionSegments.Count > segmentCount)
                {
                    varyingSectionSegments.RemoveAt(segmentCount);
                }
            }
            IsmPoint2D zero = new IsmPoint2D(0.0, 0.0);
            IsmBoundingBox2D emptyBox = new IsmBoundingBox2D(0.0, 0.0, 0.0, 0.0);
            for (int i = 0; i < segmentCount; i++)
            {
                IsmVaryingSectionSegment curSegmentData = varyingSectionSegments[i];
                // A null entry, whether padding from an empty list or a null in the list itself,
                // gives zero offsets and empty boxes at both ends.
                if (curSegmentData == null)
                {
                    startOffset[i] = zero;
                    endOffset[i] = zero;
                    startBoundingBox[i] = emptyBox;
                    endBoundingBox[i] = emptyBox;
                }
                else
                {
                    // Start and end are handled separately, so a missing section at one end does
                    // not affect the other.
                    IsmConstantSection startSection = curSegmentData.StartSection;
                    if (startSection == null)
                    {
                        startOffset[i] = zero;
                        startBoundingBox[i] = emptyBox;
                    }
                    else
                    {
                        startOffset[i] = CalculateOffsetToCentroid(startSection, placementPoint, mirroredSection);
                        startBoundingBox[i] = startSection.BoundingBox;
                    }
                    IsmConstantSection endSection = curSegmentData.EndSection;
                    if (endSection == null)
                    {
                        endOffset[i] = zero;
                        endBoundingBox[i] = emptyBox;
                    }
                    else
                    {
                        endOffset[i] = CalculateOffsetToCentroid(endSection, placementPoint, mirroredSection);
                        endBoundingBox[i] = endSection.BoundingBox;
                    }
                }
            }
        }
        /// <summary>
        /// Offset that moves a point from the placement point to the centroid, worked out in
        /// section coordinates; mirroring switches both lookups to the mirrored locations.
        /// </summary>
        private static IsmPoint2D CalculateOffsetToCentroid(IsmConstantSection section, IsmSectionPlacementPoint placementPoint, bool sectionIsMirrored)
        {
            IsmPoint2D locatorPointOffset;
            IsmPoint2D centroidOffset;
            if (sectionIsMirrored)
            {
                locatorPointOffset = section.MirroredPlacementPointLocation(placementPoint);
                centroidOffset = section.MirroredPlacementPointLocation(IsmSectionPlacementPoint.Centroid);
            }
            else
            {
                locatorPointOffset = section.PlacementPointLocation(placementPoint);
                centroidOffset = section.PlacementPointLocation(IsmSectionPlacementPoint.Centroid);
            }
            // Centroid minus placement point: if the top-middle placement point is at (0,150) and
            // the centroid is at (0,0), the offset is (0,-150), which moves the line down to the
            // centroid.
            IsmPoint2D ret = centroidOffset.Minus(locatorPointOffset);
            return ret;            
        }

        /// <summary>
        /// A joist is treated as 25 mm deep and centred on its centroid; only top and bottom
        /// placement points move the offset, and the mirror flag is not used.
        /// </summary>
        private static IsmPoint2D CalculateOffsetToCentroid(IsmSteelJoist joist, IsmSectionPlacementPoint placementPoint, bool sectionIsMirrored)
        {
            double depthInApiUnits = 25 * IsmUnits.OneMmInApiUnits();
            IsmPoint2D locatorPointOffset;
            switch(placementPoint)
            {
                case IsmSectionPlacementPoint.TopLeft:
                case IsmSectionPlacementPoint.TopMiddle:
                case IsmSectionPlacementPoint.TopRight:
                    // A top placement point lies half the depth above the centroid, which makes
                    // the offset (0,-12.5 mm).
                    locatorPointOffset = new IsmPoint2D(0.0, depthInApiUnits/2.0);
                    break;
                case IsmSectionPlacementPoint.BottomLeft:
                case IsmSectionPlacementPoint.BottomMiddle:
                case IsmSectionPlacementPoint.BottomRight:
                    locatorPointOffset = new IsmPoint2D(0.0, -depthInApiUnits / 2.0);
                    break;
                case IsmSectionPlacementPoint.Centroid:
                case IsmSectionPlacementPoint.LeftMiddle:
                case IsmSectionPlacementPoint.LeftMiddleInside:
                    locatorPointOffset = new IsmPoint2D(0.0, 0.0);
                    break;
                case IsmSectionPlacementPoint.CenterLeft:
                case IsmSectionPlacementPoint.CenterMiddle:
                case IsmSectionPlacementPoint.CenterRight:
                    locatorPointOffset = new IsmPoint2D(0.0, 0.0);
                    break;
                case IsmSectionPlacementPoint.InsertionPoint:
                case IsmSectionPlacementPoint.RightMiddle:
                case IsmSectionPlacementPoint.RightMiddleInside:
                    locatorPointOffset = new IsmPoint2D(0.0, 0.0);
                    break;
                default:
                    locatorPointOffset = new IsmPoint2D(0.0, 0.0);
                    break;
            }
            // The joist centroid is taken as the origin, so the result is just the locator offset
            // negated.
            IsmPoint2D centroidOffset = new IsmPoint2D(0.0, 0.0);
            IsmPoint2D ret = centroidOffset.Minus(locatorPointOffset);
            return ret;   
        }
    }
}
