/*
 * Converts an IFC grid entity into one ISM grid object (radial, Cartesian or custom) and its grid
 * lines. CreateObjects fills the placement from the IFC product and hands it to GridAxes, which
 * decides the grid type and supplies the origin data, R and S axes, polylines and circular arcs.
 * The matching Create method sets the grid's origin and axes before adding any line, because every
 * line's coordinate, extent, angle or location is computed against them. Radial and circular lines
 * become radii and angles in degrees, Cartesian lines a coordinate plus extents, and custom lines
 * keep their geometry shifted by the origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
    {
    //----------------------------------------------------------------------------------------
    // @bsiclass                                                09/2020
    //----------------------------------------------------------------------------------------
    internal class ImpAsGrid : ImpAsIsmObject
        {
        /// <summary>
        /// Reference point used by GetSignedDistance to measure the length of a vector sum.
        /// </summary>
        IsmPoint3D m_zeroIsmPoint3D = new IsmPoint3D(0, 0, 0);

        /// <summary>
        /// Filled from the IFC product at the start of CreateObjects, before GridAxes reads it.
        /// </summary>
        ImpPlacement Placement;

        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public ImpAsGrid(ImportSession session, IECInstance ifcEntity, int use) : base(session, ifcEntity, use)
            {
            this.Placement = new ImpPlacement(this.Session);
            }

        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        protected override void CreateObjects()
            {
            string id = this.GetID();
            this.Placement.SetFromIfcProduct(this.IfcEntity);
            
            IsmGrid ismGrid = null;

            GridAxes gridAxes = new GridAxes(this.IfcEntity, this.Session, this.Placement);

            switch(gridAxes.GridType)
                {
                case GridAxes.GridTypes.Radial:
                    ismGrid = (IsmGrid)this.Session.IsmModel.AddObject(IsmObjectType.IsmRadialGrid, id);
                    this.CreatedObjects.Add(ismGrid);
                    CreateRadialGrid((IsmRadialGrid)ismGrid, gridAxes);
                    break;

                case GridAxes.GridTypes.Cartesian:
                    ismGrid = (IsmGrid)this.Session.IsmModel.AddObject(IsmObjectType.IsmCartesianGrid, id);
                    this.CreatedObjects.Add(ismGrid);
                    CreateCartesianGrid((IsmCartesianGrid)ismGrid, gridAxes);
                    break;

                case GridAxes.GridTypes.Custom:
                    ismGrid = (IsmGrid)this.Session.IsmModel.AddObject(IsmObjectType.IsmCustomGrid, id);
                    this.CreatedObjects.Add(ismGrid);
                    CreateCustomGrid((IsmCustomGrid)ismGrid, gridAxes);
                    break;

                // Any other grid type creates no ISM object and adds nothing to CreatedObjects.
                default:
                    return;
                }
            }
        /// <summary>
        /// The origin is the first polyline's start point, or the first arc's center when there are
        /// no polylines; with both lists empty, First throws InvalidOperationException.
        /// </summary>
        private void CreateCustomGrid(IsmCustomGrid ismCustomGrid, GridAxes gridAxes)
            {
            if (gridAxes.Polylines.Count > 0)
                ismCustomGrid.Origin = gridAxes.Polylines.First().IsmPolyline3D.StartPoint;
            else
                ismCustomGrid.Origin = gridAxes.CircularArcs.First().IsmCircularArc3D.Center;

            ismCustomGrid.SetRAxisSAxis(gridAxes.RAxis, gridAxes.SAxis);

            foreach (var polyline in gridAxes.Polylines)
                {
                CreateCustomGridLine(ismCustomGrid, polyline);
                }

            foreach (var circularArc in gridAxes.CircularArcs)
                {
                CreateCustomGridLine(ismCustomGrid, circularArc);
                }
            }
        /// <summary>
        /// The arc is re-expressed in the grid frame: its center is shifted by the grid origin, its
        /// plane axes become the grid's RAxis and TAxis, and both angle ends are rotated by the
        /// angle between the arc's own R axis and the grid's. The sweep passed on, end minus start,
        /// equals the original sweep.
        /// </summary>
        private void CreateCustomGridLine(IsmCustomGrid ismCustomGrid, CircularArc3DWithTagAndID circularArcs)
            {
            IsmCustomGridLine ismCustomGridLine = ismCustomGrid.AddCustomGridLine(circularArcs.ID);
            ismCustomGridLine.AxisGroup = circularArcs.AxisGroup;

            double systemStartAngle;
            double systemEndAngle;

            GetCircularGridLineAngles(circularArcs.IsmCircularArc3D.RAxis, circularArcs.IsmCircularArc3D.StartAngle, circularArcs.IsmCircularArc3D.SweepAngle, ismCustomGrid.RAxis, ismCustomGrid.SAxis, out systemStartAngle, out systemEndAngle);

            ismCustomGridLine.Location = new IsmCircularArc3D(circularArcs.IsmCircularArc3D.Center.Minus(ismCustomGrid.Origin), circularArcs.IsmCircularArc3D.Radius, ismCustomGrid.RAxis, ismCustomGrid.TAxis, systemStartAngle, systemEndAngle - systemStartAngle);

            if (circularArcs.Tag != null)
                ismCustomGridLine.Name = circularArcs.Tag;
            }
        /// <summary>
        /// Each control point is translated by the negative grid origin, not rotated into the grid
        /// axes; for example, origin (10,0,0) and point (12,3,0) give (2,3,0).
        /// </summary>
        private void CreateCustomGridLine(IsmCustomGrid ismCustomGrid, Polyline3DWithTagAndID polyline)
            {
            IsmCustomGridLine ismCustomGridLine = ismCustomGrid.AddCustomGridLine(polyline.ID);
            ismCustomGridLine.AxisGroup = polyline.AxisGroup;

            List<IsmPoint3D> polylineControlPoints = polyline.IsmPolyline3D.ControlPoints();
            IsmPoint3D[] substractOriginedPolylineControlPoints = new IsmPoint3D[polylineControlPoints.Count];

            for (int i = 0; i < polylineControlPoints.Count; i++)
                substractOriginedPolylineControlPoints[i] = polylineControlPoints[i].Minus(ismCustomGrid.Origin);

            ismCustomGridLine.Location = new IsmPolyline3D(substractOriginedPolylineControlPoints, IsmPolylineCreationFlags.None);

            if (polyline.Tag != null)
                ismCustomGridLine.Name = polyline.Tag;
            }

        /// <summary>
        /// Because the origin is the first polyline's start point, at least one polyline is
        /// required and that first line gets Coordinate 0.
        /// </summary>
        private void CreateCartesianGrid(IsmCartesianGrid ismCartesianGrid, GridAxes gridAxes)
            {
            ismCartesianGrid.Origin = gridAxes.Polylines.First().IsmPolyline3D.StartPoint;
            ismCartesianGrid.SetRAxisSAxis(gridAxes.RAxis, gridAxes.SAxis);

            CreateCartesianGridLines(ismCartesianGrid, gridAxes.Polylines);
            }

        /// <summary>
        /// Example with origin (0,0,0), R (1,0,0) and S (0,1,0), and a line from (0,5,0) to
        /// (10,5,0): its direction is perpendicular to S, so it becomes an S line with Coordinate
        /// 5; moving both ends back by (0,5,0) gives (0,0,0) and (10,0,0), so the extents are 0 and
        /// 10.
        /// </summary>
        private void CreateCartesianGridLines(IsmCartesianGrid ismCartesianGrid, List<Polyline3DWithTagAndID> polylines)
            {
            bool parallelToS;
            IsmCartesianGridLine ismCartesianGridLine;

            IsmPoint3D directionVector;
            IsmPoint3D basePointDirectionVector;
            IsmPoint3D newBasePoint;

            double minCoordinate;
            double maxCoordinate;

            foreach (Polyline3DWithTagAndID polyline in polylines)
                {
                // True when the start direction's dot product with S is within PlanarTolerance of
                // zero, so the line runs perpendicular to S; such lines are positioned along S and
                // added as S grid lines, all others as R grid lines.
                parallelToS = Math.Abs(ismCartesianGrid.SAxis.DotProduct(polyline.IsmPolyline3D.StartDirection)) - IsmTolerances.PlanarTolerance < 0;

                if (parallelToS)
                    {
                    directionVector = ismCartesianGrid.SAxis;
                    basePointDirectionVector = ismCartesianGrid.RAxis;

                    ismCartesianGridLine = ismCartesianGrid.AddSGridLine(polyline.ID);
                    }
                else
                    {
                    directionVector = ismCartesianGrid.RAxis;
                    basePointDirectionVector = ismCartesianGrid.SAxis;

                    ismCartesianGridLine = ismCartesianGrid.AddRGridLine(polyline.ID);
                    }

                ismCartesianGridLine.Coordinate = polyline.IsmPolyline3D.StartPoint.Minus(ismCartesianGrid.Origin).DotProduct(directionVector);

                // For a unit directionVector, subtracting it times Coordinate removes the line's
                // offset along that axis, leaving points on the line through the origin along the
                // other axis, so their distance from the origin gives the extent.
                newBasePoint = directionVector.Times((double)ismCartesianGridLine.Coordinate);

                minCoordinate = GetSignedDistance(polyline.IsmPolyline3D.StartPoint.Minus(newBasePoint), ismCartesianGrid.Origin, basePointDirectionVector);
                maxCoordinate = GetSignedDistance(polyline.IsmPolyline3D.EndPoint.Minus(newBasePoint), ismCartesianGrid.Origin, basePointDirectionVector);

                // Swapping keeps MinimumExtent no greater than MaximumExtent whichever end the
                // polyline starts from.
                if (minCoordinate < maxCoordinate)
                    {
                    ismCartesianGridLine.MinimumExtent = minCoordinate;
                    ismCartesianGridLine.MaximumExtent = maxCoordinate;
                    }
                else
                    {
                    ismCartesianGridLine.MinimumExtent = maxCoordinate;
                    ismCartesianGridLine.MaximumExtent = minCoordinate;
                    }

                if (polyline.Tag != null)
                    ismCartesianGridLine.Name = polyline.Tag;
                }
            }

        /// <summary>
        /// Returns the distance from origin to point, made negative when the unit vector towards
        /// the point opposes direction: with a unit direction their sum has length 2 on the same
        /// side and 0 on the opposite side, and drops below 1 once the angle exceeds 120 degrees. A
        /// point at the origin returns 0 before any unit vector is taken.
        /// </summary>
        private double GetSignedDistance(IsmPoint3D point, IsmPoint3D origin, IsmPoint3D direction)
            {
            double distance = point.Distance(origin);

            if (distance == 0)
                return distance;

            if (point.Minus(origin).UnitVector().Plus(direction).Distance(m_zeroIsmPoint3D) < 1)
                distance *= -1;

            return distance;
            }

        /// <summary>
        /// The origin is the intersection point supplied by GridAxes; circular lines are created
        /// before radial lines.
        /// </summary>
        private void CreateRadialGrid(IsmRadialGrid ismRadialGrid, GridAxes gridAxes)
            {
            ismRadialGrid.Origin = gridAxes.InterectionPoint;
            ismRadialGrid.SetRAxisSAxis(gridAxes.RAxis, gridAxes.SAxis);

            CreateCircularGridLines(ismRadialGrid, gridAxes.CircularArcs);
            CreateRadialGridLines(ismRadialGrid, gridAxes.Polylines);
            }

        private void CreateCircularGridLines(IsmRadialGrid ismRadialGrid, List<CircularArc3DWithTagAndID> circularGridLines)
            {
            if (circularGridLines.Count == 0)
                return;

            IsmCircularGridLine ismCircularGridLine;

            foreach (CircularArc3DWithTagAndID circularArc in circularGridLines)
                {
                ismCircularGridLine = ismRadialGrid.AddCircularGridLine(circularArc.ID);

                ismCircularGridLine.Radius = circularArc.IsmCircularArc3D.Radius;
                
                double systemStartAngle;
                double systemEndAngle;

                GetCircularGridLineAngles(circularArc.IsmCircularArc3D.RAxis, circularArc.IsmCircularArc3D.StartAngle, circularArc.IsmCircularArc3D.SweepAngle, ismRadialGrid.RAxis, ismRadialGrid.SAxis, out systemStartAngle, out systemEndAngle);

                // Angles are converted from radians to degrees. Example: an arc starting at 0 with
                // sweep π/2 whose own R axis equals the grid's S axis gets rotation π/2, so
                // MinimumAngle 90 and MaximumAngle 180.
                ismCircularGridLine.MinimumAngle = systemStartAngle * 180 / Math.PI;
                ismCircularGridLine.MaximumAngle = systemEndAngle * 180 / Math.PI;

                if (circularArc.Tag != null)
                    ismCircularGridLine.Name = circularArc.Tag;
                }
            }

        /// <summary>
        /// Adds the signed angle from the grid R axis to the line's R axis to both arc ends,
        /// returning them in radians. The dot product is clamped because rounding on unit vectors
        /// can push it just outside [-1, 1], where Math.Acos returns NaN. Acos only gives 0 to π,
        /// so the sign comes from the S component.
        /// </summary>
        private void GetCircularGridLineAngles(IsmPoint3D lineRAxis, double startAngle, double sweepAngle, IsmPoint3D gridRAxis, IsmPoint3D gridSAxis, out double newStartAngle, out double endAngle)
            {
            double clampedDot = lineRAxis.DotProduct(gridRAxis);

            if (clampedDot > 1)
                clampedDot = 1;
            else if (clampedDot < -1)
                clampedDot = -1;

            double rotation = Math.Acos(clampedDot);

            if (0 > lineRAxis.DotProduct(gridSAxis))
                rotation *= -1;

            newStartAngle = startAngle + rotation;
            endAngle = startAngle + sweepAngle + rotation;
            }

        /// <summary>
        /// If the directions from the origin to both ends match within tolerance, both ends lie on
        /// one ray and one line spans the nearer to the farther distance. Otherwise, as for a line
        /// through the origin, two lines run from radius 0 to each end, both with the polyline's ID
        /// and tag; for example, (-5,0,0) to (5,0,0) about the origin with R (1,0,0) gives two
        /// 0-to-5 lines at 180 and 0 degrees.
        /// </summary>
        private void CreateRadialGridLines(IsmRadialGrid ismRadialGrid, List<Polyline3DWithTagAndID> RadialGridLines)
            {
            if (RadialGridLines.Count == 0)
                return;

            IsmPoint3D vector1;
            IsmPoint3D vector2;

            double distance1;
            double distance2;

            foreach (Polyline3DWithTagAndID polyline in RadialGridLines)
                {
                vector1 = polyline.IsmPolyline3D.StartPoint.Minus(ismRadialGrid.Origin);
                vector2 = polyline.IsmPolyline3D.EndPoint.Minus(ismRadialGrid.Origin);

                distance1 = polyline.IsmPolyline3D.StartPoint.Distance(ismRadialGrid.Origin);
                distance2 = polyline.IsmPolyline3D.EndPoint.Distance(ismRadialGrid.Origin);

                if ((vector1.UnitVector().Equals(vector2.UnitVector(), IsmTolerances.ProportionalTolerance, IsmTolerances.PlanarTolerance)))
                    {
                    if (distance1 > distance2)
                        CreateRadialGridLine(distance2, distance1, polyline.ID, polyline.Tag, vector1.UnitVector(), ismRadialGrid);
                    else
                        CreateRadialGridLine(distance1, distance2, polyline.ID, polyline.Tag, vector1.UnitVector(), ismRadialGrid);
                    }
                else
                    {
                    CreateRadialGridLine(0, distance1, polyline.ID, polyline.Tag, vector1.UnitVector(), ismRadialGrid);
                    CreateRadialGridLine(0, distance2, polyline.ID, polyline.Tag, vector2.UnitVector(), ismRadialGrid);
                    }
                }
            }

        /// <summary>
        /// The angle is measured in degrees from the grid R axis, between -180 and 180, and is
        /// negative when the direction has a negative S component.
        /// </summary>
        private void CreateRadialGridLine(double minDistance, double maxDistance, string id, string tag, IsmPoint3D direction, IsmRadialGrid ismRadialGrid)
            {
            IsmRadialGridLine ismRadialGridLine = ismRadialGrid.AddRadialGridLine(id);

            ismRadialGridLine.MinimumRadius = minDistance;
            ismRadialGridLine.MaximumRadius = maxDistance;

            if (tag != null)
                ismRadialGridLine.Name = tag;

            double clampedDot = ismRadialGrid.RAxis.DotProduct(direction);

            if (clampedDot > 1)
                clampedDot = 1;
            else if (clampedDot < -1)
                clampedDot = -1;

            double rotation = Math.Acos(clampedDot);

            if (0 > ismRadialGrid.SAxis.DotProduct(direction))
                rotation *= -1;

            ismRadialGridLine.Angle = rotation * 180 / Math.PI;
            }
        }
    }
