/*
 * Turns an imported IFC wall whose body is a swept solid into structural surface members.
 * CreateObjects first reads a single axis curve. It then derives a flattened footprint and a
 * height vector from the solid and stores them, with the solid, in fields that the wall builders
 * read later, so CreateWall must only run after those fields are set. A vertical extrusion whose
 * profile passes the rectangle or arc-band test goes to CreateWall, which dispatches on the axis
 * type and splits polylines and chains into pieces that each yield one surface member. A sloped
 * extrusion is routed by a setting to solid import, to curve-member import, or to nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
    {
    class ImpAsWall : ImpAsSurfaceMember
        {
        /// <summary>
        /// Set in CreateObjects before any wall is built; it supplies the precision for footprint
        /// intersection and is passed to every surface member created.
        /// </summary>
        ImpRepresentationItem.ISweptSolidModel BodySolid;
        /// <summary>
        /// Base profile of the solid flattened to XY: a single perimeter surface when the base has
        /// one boundary, otherwise a multi-surface with one perimeter per boundary; the wall
        /// builders cut it with lines to find where the wall really sits.
        /// </summary>
        IsmShape2D Footprint;
        /// <summary>
        /// Vector from the start to the end of the sweep path; the builders only use it after its X
        /// and Y parts have been found to sum below the precision, so there it lifts the base edge
        /// to the top edge.
        /// </summary>
        IsmPoint3D Height;
        public ImpAsWall(ImportSession session, IECInstance ifcEntity, int use)
        : base(session, ifcEntity, use)
            {
            }

        /// <summary>
        /// Builds walls only for a straight extrusion with an axis. Sloped or twisted extrusions go
        /// to ImportCustomWall only.
        /// </summary>
        protected override void CreateObjects (ImpRepresentationItem.ISweptSolidModel solid)
            {
            // An axis is required even for sloped walls; without one the element is logged and
            // nothing is created, not even through the custom-wall fallback.
            IsmCurve3D axis = GetAxis();
            if (null == axis)
                {
                Session.AddLogMessage(IfcEntity, Resources.Log_WallNoAxis);
                return;
                }
            BodySolid = solid;
            IsmCurve3D trajectory;
            IsmPlacementSurface surface;
            // Only the trajectory is used afterwards; the placement surface output is not read in
            // this method.
            solid.CreateSweptPath(null, out trajectory, out surface);
            // A curved sweep path ends the import here with a log entry, before Footprint and
            // Height are assigned.
            if (!(trajectory is IsmLineSegment3D))
                {
                Session.AddLogMessage(IfcEntity, Resources.Log_WallCurveExtr);
                return;
                }
            IsmCurve2D perim = null;
            var baseSurface = solid.CreateBaseSurface();
            IsmCurve3D[] boundaries = baseSurface.Boundaries;
            int count = boundaries.Length;
            // With one boundary perim is that boundary; in the loop below perim ends up holding
            // the last boundary, and that last one is the only profile later passed to
            // IsAllowedProfile.
            if (1 == count)
                {
                perim = boundaries[0].FlattenedToXYPlane();
                Footprint = new IsmPerimeterSurface2D(perim);
                }
            else
                {
                IsmPerimeterSurface2D[] surfaces = new IsmPerimeterSurface2D[count];
                for (int idx = 0; idx < count; idx++)
                    {
                    perim = boundaries[idx].FlattenedToXYPlane();
                    IsmPerimeterSurface2D surface2D = new IsmPerimeterSurface2D(perim);
                    surfaces[idx] = surface2D;
                    }
                Footprint = new IsmMultiSurface2D(surfaces);
                }
            bool reshape = false;
            Height = trajectory.EndPoint.Minus(trajectory.StartPoint);
            // The sum of the horizontal components decides vertical versus sloped: a path from
            // (0,0,0) to (0,0,3) gives 0 and continues as a wall, while (0.5,0,3) with precision
            // 0.001 gives 0.5 and takes the custom-wall route.
            if (Math.Abs(Height.X) + Math.Abs(Height.Y) < solid.GetPrecision())
                {
                // Wall is base on square or circular arc.
                if (!IsAllowedProfile(perim, solid.GetPrecision()))
                    {
                    Session.AddLogMessage(IfcEntity, Resources.Log_WallTopProfileNotSupported);
                    return;
                    }
                }
            else
                { // Different top and bottom.
                // Sloped extrusion; depending on the setting this may add solid or curve-member
                // objects, and no wall surfaces are created.
                ImportCustomWall(solid);
                return;
                }
            CreateWall(axis, reshape);
            }

        /// <summary>
        /// Determines whether profile rectangle or based on arc.
        /// </summary>
        /// <param name="perim"></param>
        /// <param name="precission"></param>
        /// <returns></returns>
        private bool IsAllowedProfile(IsmCurve2D perim, double precission)
            {
            // The rectangle test runs first; the arc-band test runs only when it fails.
            return (IsSquare(perim, precission) || IsShapeRepresentedByArc(perim, precission));
            }

        /// <summary>
        /// Accepts a curved wall profile: a chain of exactly four pieces, two arcs of one kind
        /// sharing a center plus two other pieces, where the first arc ends at the angle where the
        /// second starts and each other piece spans the radial gap between the arcs.
        /// </summary>
        private bool IsShapeRepresentedByArc(IsmCurve2D perim, double precission)
            {
            var chain = perim.ToPrimitiveChain();
            if (4 != chain.CurveCount)
                return false;

            var circles = new List<IsmCircularArc2D>();
            var ellipses= new List<IsmEllipticalArc2D>();
            var lines = new List<IsmCurve2D>();
            for (int i = 0; i < chain.CurveCount; i++)
                {
                var c = chain.Curve(i);
                if (c is IsmCircularArc2D)
                    circles.Add(c as IsmCircularArc2D);
                else if (c is IsmEllipticalArc2D)
                    ellipses.Add(c as IsmEllipticalArc2D);
                else
                    lines.Add(chain.Curve(i));
                }

            // Both arcs must be of one kind; one circular plus one elliptical arc fails here
            // because neither list reaches two entries.
            if (2 != circles.Count && 2 != ellipses.Count)
                return false;
            if (2 != lines.Count)
                return false;

            bool isCircular = circles.Count == 2;

            // Circular - all in the same center; 
            // Elliptical - calculate half distance between foci:
            if (isCircular && !circles[0].Center.Equals(circles[1].Center))
                return false;
            if (!isCircular && !ellipses[0].Center.Equals(ellipses[1].Center))
                return false;

            // Move arcs to general dirrection:
            if (isCircular && circles[0].StartAngle == circles[1].StartAngle)
                circles[1] = circles[1].Reversed();
            if (!isCircular && ellipses[0].StartAngle == ellipses[1].StartAngle)
                ellipses[1] = ellipses[1].Reversed();

            // Calculate distance:
            double lineDist;
            if (isCircular)
                lineDist = Math.Abs(circles[0].Radius - circles[1].Radius);
            else
                {
                // The gap is taken as the first ellipse's X radius minus the second's X radius,
                // and the line-length checks below compare against this value.
                lineDist = Math.Abs(ellipses[0].XAxisRadius - ellipses[1].XAxisRadius);

                // Check ellipse foci height is the same for both ellipses:
                if (Math.Abs(lineDist - ellipses[0].YAxisRadius - ellipses[1].YAxisRadius) > precission)
                    return false;

                // Check twisting of ellipses:
                bool equalRadiusTopBottom1 = Math.Abs(ellipses[0].StartPoint.Distance(ellipses[1].EndPoint) - lineDist) < precission;
                bool equalRadiusTopBottom2 = Math.Abs(ellipses[1].StartPoint.Distance(ellipses[0].EndPoint) - lineDist) < precission;
                if (!equalRadiusTopBottom1 || !equalRadiusTopBottom2)
                    return false;
                }

            // Calculate arc angles:
            double angleStart;
            double angleSweep;
            double angleStart2;
            if (isCircular)
            {
                angleStart = MakePositiveAngle(circles[0].StartAngle);
                angleSweep = circles[0].SweepAngle;
                angleStart2 = MakePositiveAngle(circles[1].StartAngle);
            }
            else
            {
                angleStart = MakePositiveAngle(ellipses[0].StartAngle);
                angleSweep = ellipses[0].SweepAngle;
                angleStart2 = MakePositiveAngle(ellipses[1].StartAngle);
            }
            // Both angles are normalized so that a full turn reads as 0: a first arc starting at π
            // with sweep π ends at 2π, which becomes 0 and matches a second arc starting at 0.
            double end = TryConvertToZero(angleStart + angleSweep, precission);
            double start = TryConvertToZero(angleStart2, precission);
            if (Math.Abs(end - start) > precission)
                return false;

            // Check linear seqments length:
            if (Math.Abs(lines[0].Length - lineDist) > precission ||
                Math.Abs(lines[1].Length - lineDist) > precission)
                return false;

            return true;
            }

        /// <summary>
        /// Adds a single turn only: −π/2 becomes 3π/2, while any angle below −2π stays negative.
        /// </summary>
        private double MakePositiveAngle(double angle)
            {
            if (angle < 0)
                return (angle + 2 * Math.PI);

            return angle;
            }

        /// <summary>
        /// Only 2π and −2π, within precision, map to 0; other values, 4π included, pass through
        /// unchanged.
        /// </summary>
        private double TryConvertToZero(double angle, double precission)
            {
            if (Math.Abs(Math.Abs(angle) - 2 * Math.PI) < precission)
                return 0;

            return angle;
            }

        private bool IsSquare(IsmCurve2D perim, double precission)
            {
            // The profile must have exactly 5 control points to pass; other counts are rejected
            // before any corner is tested.
            if (perim.MappedToXYPlane().ControlPoints().Count != 5)
            return false;

            List<IsmPoint3D> cps = perim.MappedToXYPlane().ControlPoints();
            IsmBoundingBox2D range = perim.BoundingBox;
            // The edge vectors between consecutive control points must be perpendicular at the
            // three corners cps[1] to cps[3]; edges (4,0) then (0,2) give a dot product of 0 and
            // pass. The tolerance applies to the raw dot product, so it scales with the edge
            // lengths.
            for (int i = 0; i < 3; i++)
                {
                IsmPoint3D d1 = cps[i + 1].Minus(cps[i]);
                IsmPoint3D d2 = cps[i + 2].Minus(cps[i + 1]);
                double test = Math.Abs (d1.DotProduct(d2)) - precission;
                if (test > 0)
                    return false;
                }
            return true;
            }

        private void ImportCustomWall(ImpRepresentationItem.ISweptSolidModel solid)
            {
            // Values other than 1 and 2 fall to the skip branch, and nothing is logged for a
            // skipped wall.
            switch (Settings.Default.CustomWallsHandling)
                {
                case 1: // Import as solids:
                    base.CreateObjects(solid);
                    return;
                case 2: // Import as curve member
                    ImportAsCurveMember(solid);
                    return;
                case 0: // Skip this member.
                default:
                    return;
                }
            }

        private void ImportAsCurveMember(ImpRepresentationItem.ISweptSolidModel solid)
            {
            // The curve member takes this element's ID and is recorded in CreatedObjects.
            string id = GetID();
            IsmObject member = ImpAsCurveMember.CreateMember(Session, solid, id,
                        IsmCurveMemberUse.Structural);
            CreatedObjects.Add(member);
            }

        /// <summary>
        /// Takes the first curve that an axis representation item yields; later curve items are
        /// logged as extra axes and ignored, and items without a curve model are logged as not
        /// implemented.
        /// </summary>
        private IsmCurve3D GetAxis()
            {
            IsmCurve3D ret = null;
            List<ImpRepresentation> reps = ProdRepr.GetAxis();
            foreach (ImpRepresentation r in reps)
                {
                foreach (ImpRepresentationItem item in r.GetItems())
                    {
                    ImpRepresentationItem.ICurveModel solid = item.GetCurveModel();
                    if (null == solid)
                        {
                        Session.AddLogMessage(item.ReprItem, Resources.Log_NotImpl, item.ReprItem.ClassDefinition.Name);
                        continue;
                        }
                    if (null != ret)
                        {
                        Session.AddLogMessage(null, Resources.Log_ManyAxis);
                        continue;
                        }
                    ret = solid.CreateCurve(false);
                    // A failed curve leaves ret null, so a later item can still supply the axis.
                    if (null == ret)
                        {
                        Session.AddLogMessage(item.ReprItem, Resources.Log_FailAxis);
                        }
                    }
                }
            return ret;
            }

        /// <summary>
        /// Unsupported axis types are logged with their type name and produce no member; reshape is
        /// not passed on to arc walls.
        /// </summary>
        void CreateWall(IsmCurve3D axis, bool reshape)
            {
            if ((axis as IsmLineSegment3D) != null)
                {
                CreateLineWall((IsmLineSegment3D)axis, reshape);
                return;
                }
            if ((axis as IsmCircularArc3D) != null)
                {
                CreateArcWall((IsmCircularArc3D)axis);
                return;
                }
            IsmPolyline3D pl = axis as IsmPolyline3D;
            if (null != pl)
                {
                CreatePolyWall(pl, reshape);
                return;
                }
            IsmCurveChain3D chain = axis as IsmCurveChain3D;
            if (null != chain)
                {
                CreateChainWall(chain, reshape);
                return;
                }
            Session.AddLogMessage(null, Resources.Log_NotImpl, axis.GetType().Name);
            }

        /// <summary>
        /// The cutting line is given by its start point and a second point one direction vector
        /// away; callers treat a null segment as no crossing and create nothing for that piece.
        /// </summary>
        IsmLineSegment2D GetFootprintLineIntersection(
            IsmPoint2D lineStart, IsmPoint2D vDirection)
            {
            IsmPoint2D lineEnd = lineStart.Plus(vDirection);
            IsmLineSegment2D seg = Footprint.LineIntersectionSegment(
                                        lineStart, lineEnd,
                                        BodySolid.GetPrecision(), true);
            return seg;
            }

        void CreateLineWall(IsmLineSegment3D axis, bool reshape)
            {
            IsmPoint3D dir = axis.StartDirection;
            // Rotates the axis direction by −90° in plan to get a line across the wall: direction
            // (1,0,0) gives (0,−1).
            IsmPoint2D line = new IsmPoint2D(dir.Y, -dir.X);
            IsmPoint2D center = axis.MidPoint().FlattenedToXYPlane();
            IsmLineSegment2D seg = GetFootprintLineIntersection(
                                            center, line);
            if (null == seg)
                return;

            // Example: an axis midpoint of (5,0) and a footprint spanning y −0.1 to 0.3 give a
            // crossing midpoint of (5,0.1), so the whole axis shifts by (0,0.1,0) onto the
            // footprint's middle.
            IsmPoint2D orig = seg.MidPoint();
            IsmPoint2D offsetOff = orig.Minus(center);
            IsmPoint3D offset = new IsmPoint3D(offsetOff.X, offsetOff.Y, 0);
            IsmPoint3D[] points = new IsmPoint3D[4];
            points[0] = axis.StartPoint.Offset(offset);
            points[1] = axis.EndPoint.Offset(offset);
            // The points run base start, base end, top end, top start, giving a closed
            // quadrilateral in the wall's vertical plane.
            points[2] = points[1].Offset(Height);
            points[3] = points[0].Offset(Height);
            IsmPolygon3D polygon = new IsmPolygon3D(points);
            IsmTrimmedSurface3D surfBase = new IsmTrimmedSurface3D(polygon.Perimeter);
            IsmPlacementSurface placement = IsmPlacementSurface.Right;
            IsmPoint3D dirX = dir;
            // The crossing segment, mapped back to 3D, is passed as the Y direction curve and
            // spans the footprint across the wall.
            IsmCurve3D dirY = seg.MappedToXYPlane();
            CreateSurfaceMember(surfBase, placement, dirX, dirY, BodySolid);
            }

        void CreateArcWall(IsmCircularArc3D axis)
            {
            // Cuts the footprint along the radius through the arc's midpoint; line keeps the axis
            // radius as its length, which dirX below divides out.
            IsmPoint2D mid = axis.PointAlongRatio(0.5).FlattenedToXYPlane();
            IsmPoint2D center = axis.Center.FlattenedToXYPlane();
            IsmPoint2D line = mid.Minus(center);
            IsmLineSegment2D seg = GetFootprintLineIntersection(
                                            mid, line);
            if (null == seg)
                return;

            IsmPoint2D orig = seg.MidPoint();
            // The new radius reaches the middle of the crossing, so the surface follows the
            // footprint's midline rather than the given axis.
            double radius = center.Minus(orig).Magnitude();
            double dirSwitch = 0.0;
            IsmPoint2D arcStartToCenter = center.Minus(mid);
            IsmPoint2D arcOrignToCenter = center.Minus(orig);
            double dotProd = arcStartToCenter.DotProduct(arcOrignToCenter);
            // A negative dot product means the footprint middle lies on the far side of the center
            // from the arc midpoint; when the setting is on, the arc is turned by half a turn to
            // pass through that side.
            if (dotProd < 0.0)
                {
                Session.AddLogMessage(null, Resources.Log_ArcWallFootVsAxis);
                if (Settings.Default.ArcWallFootVsAxisPrecedence)
                    dirSwitch = Bentley.Geometry.Angle.PI.Radians;
                }

            IsmCircularArc3D newAxis = new IsmCircularArc3D(axis.Center, radius, axis.RAxis,
                                axis.TAxis, axis.StartAngle + dirSwitch, axis.SweepAngle);
            IsmCircularArc3D newTop = newAxis.Offset(Height);
            // Reversing the top arc makes the perimeter one loop: the axis, a rise at its end, the
            // top back to above its start, and a drop to the start.
            newTop = newTop.Reversed();
            IsmLineSegment3D bridge1 = new IsmLineSegment3D(
                newAxis.EndPoint, newTop.StartPoint);
            IsmLineSegment3D bridge2 = new IsmLineSegment3D(
                newTop.EndPoint, newAxis.StartPoint);
            IsmCurveChain3D newPerim = new IsmCurveChain3D(
                new IsmCurve3D[] { newAxis, bridge1, newTop, bridge2 });
            IsmCoordinateSystem3D cys = new IsmCoordinateSystem3D(newAxis.Center,
                    new IsmAxesOrientation3D(newAxis.RAxis, newAxis.SAxis));
            IsmCylinder3D cylinder = new IsmCylinder3D(cys, newAxis.Radius);
            IsmTrimmedSurface3D surfBase = new IsmTrimmedSurface3D(cylinder, (IsmCurve3D)newPerim);
            IsmPlacementSurface placement = IsmPlacementSurface.Right;
            // Dividing the radial vector by the axis radius gives a unit tangent: center (0,0) and
            // midpoint (5,0) with radius 5 give (0,−1,0).
            IsmPoint3D dirX = new IsmPoint3D(line.Y / axis.Radius, -line.X / axis.Radius, 0);
            IsmCurve3D dirY = seg.MappedToXYPlane();
            CreateSurfaceMember(surfBase, placement, dirX, dirY, BodySolid);
            }

        /// <summary>
        /// Each polyline segment becomes its own straight wall member, cut against the same
        /// footprint.
        /// </summary>
        void CreatePolyWall(IsmPolyline3D axis, bool reshape)
            {
            for (int idx = 0; idx < axis.SegmentCount; idx++)
                {
                IsmLineSegment3D segment = axis.Segment(idx);
                CreateLineWall(segment, reshape);
                }
            }

        /// <summary>
        /// Recurses through CreateWall, so arcs, polylines and nested chains inside the chain are
        /// each handled by their own builder.
        /// </summary>
        void CreateChainWall(IsmCurveChain3D axis, bool reshape)
            {
            for (int idx = 0; idx < axis.CurveCount; idx++)
                {
                IsmCurve3D curve = axis.Curve(idx);
                CreateWall(curve, reshape);
                }
            }
        }
    }
