using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    /// <summary>
    /// A point of a profile loop. Edges hold their vertices by reference, so moving a shared
    /// vertex moves both edges that meet at it.
    /// </summary>
    public class Vertex2D
    {
        public Vertex2D(Vector2 position)
        {
            Position = position;
        }

        public Vector2 Position { get; set; }

        public Vertex2D Clone()
        {
            return new Vertex2D(Position);
        }
    }

    /// <summary>
    /// A weld preparation along an edge: the angle (degrees) the cut surface leans from square, and
    /// its depth, measured from the far surface of the plate. An edge's first bevel (BevelA) is on
    /// the near side: it runs from the surface the profile is seen from down to a profile depth of
    /// thickness minus Depth; its second (BevelB) runs from there to the far surface. A zero angle
    /// or depth is no bevel. Bevels made by internal plate intersections are marked so they can be
    /// reset without touching the user's own.
    /// </summary>
    [Serializable]
    public class Bevel2D
    {
        public Bevel2D()
        {
        }

        public Bevel2D(double angleDegrees, double depth, bool isGeneratedByInternalPlateIntersection)
        {
            AngleDegrees = angleDegrees;
            Depth = depth;
            IsGeneratedByInternalPlateIntersection = isGeneratedByInternalPlateIntersection;
        }

        public double AngleDegrees { get; set; }

        public double Depth { get; set; }

        public bool IsGeneratedByInternalPlateIntersection { get; set; }

        public bool IsValid
        {
            get { return AngleDegrees != 0.0 && Depth > 0.0; }
        }

        /// <summary>
        /// The same bevel seen from the other surface of a plate of the given thickness: the lean
        /// turns the other way and the depth is measured from the other surface.
        /// </summary>
        public void FlipSides(double plateThickness)
        {
            if (!IsValid)
            {
                return;
            }

            AngleDegrees = -AngleDegrees;
            Depth = plateThickness - Depth;
        }

        public Bevel2D Clone()
        {
            return new Bevel2D(AngleDegrees, Depth, IsGeneratedByInternalPlateIntersection);
        }

        public bool Matches(Bevel2D other, double tolerance)
        {
            if (!IsValid || !other.IsValid)
            {
                return IsValid == other.IsValid;
            }

            return Math.Abs(AngleDegrees - other.AngleDegrees) <= tolerance && Math.Abs(Depth - other.Depth) <= tolerance;
        }
    }

    /// <summary>
    /// A straight edge of a profile loop from its start vertex to its end vertex, with a bevel at
    /// each side of the plate (BevelA first, BevelB second).
    /// </summary>
    public class Edge2D
    {
        /// <summary>
        /// How far the edge has moved in at a profile depth because of its bevels; the profile
        /// stacks compare it to tell which edge moved in further.
        /// </summary>
        public double mStackedProfileBevelDistance;

        public Edge2D(Vertex2D startVertex, Vertex2D endVertex, Bevel2D bevelA, Bevel2D bevelB)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
            BevelA = bevelA ?? new Bevel2D();
            BevelB = bevelB ?? new Bevel2D();
        }

        public Vertex2D StartVertex { get; set; }

        public Vertex2D EndVertex { get; set; }

        public Bevel2D BevelA { get; set; }

        public Bevel2D BevelB { get; set; }

        /// <summary>End minus start.</summary>
        public Vector2 DirectionVector
        {
            get { return EndVertex.Position - StartVertex.Position; }
        }

        /// <summary>The length along the edge.</summary>
        public virtual double EdgeLength
        {
            get { return DirectionVector.Length; }
        }

        public virtual Edge2D Clone()
        {
            return new Edge2D(StartVertex.Clone(), EndVertex.Clone(), BevelA.Clone(), BevelB.Clone()) { mStackedProfileBevelDistance = mStackedProfileBevelDistance };
        }

        /// <summary>Runs the edge the other way.</summary>
        public void Reverse()
        {
            FlipDirection();
        }

        /// <summary>Runs the edge the other way.</summary>
        public virtual void FlipDirection()
        {
            Vertex2D start = StartVertex;
            StartVertex = EndVertex;
            EndVertex = start;
        }

        /// <summary>Sees the bevels from the other surface of the plate.</summary>
        public void FlipBevels(double plateThickness)
        {
            BevelA.FlipSides(plateThickness);
            BevelB.FlipSides(plateThickness);
        }

        /// <summary>
        /// Mirrors the edge about the middle of a profile of the given height (y becomes height - y)
        /// and runs it the other way, so the mirror of a symmetric profile's edge lies on its
        /// partner edge start to start.
        /// </summary>
        public virtual void FlipInProfileY(double profileHeight)
        {
            Vector2 start = StartVertex.Position;
            Vector2 end = EndVertex.Position;
            StartVertex.Position = new Vector2(end.X, profileHeight - end.Y);
            EndVertex.Position = new Vector2(start.X, profileHeight - start.Y);
        }

        /// <summary>The first bevel, or no bevel when it is not valid.</summary>
        public Bevel2D NearsideBevel()
        {
            return BevelA.IsValid ? BevelA : new Bevel2D();
        }

        /// <summary>The second bevel, or no bevel when it is not valid.</summary>
        public Bevel2D FarsideBevel()
        {
            return BevelB.IsValid ? BevelB : new Bevel2D();
        }

        public bool HasNearsideBevel()
        {
            return NearsideBevel().IsValid;
        }

        public bool HasFarsideBevel()
        {
            return FarsideBevel().IsValid;
        }

        /// <summary>
        /// How far the nearside bevel cuts in at the surface: its height (thickness - Depth) times
        /// the tangent of its angle; negative when reversed.
        /// </summary>
        public double GetNearsideBevelCutInDistance(double plateThickness, bool reversed)
        {
            Bevel2D bevel = NearsideBevel();
            double distance = bevel.IsValid ? (plateThickness - bevel.Depth) * Math.Tan(bevel.AngleDegrees * Math.PI / 180.0) : 0.0;
            return reversed ? -distance : distance;
        }

        /// <summary>
        /// How far the farside bevel cuts in at the far surface: its Depth times the tangent of its
        /// angle; negative when reversed.
        /// </summary>
        public double GetFarsideBevelCutInDistance(double plateThickness, bool reversed)
        {
            Bevel2D bevel = FarsideBevel();
            double distance = bevel.IsValid ? bevel.Depth * Math.Tan(bevel.AngleDegrees * Math.PI / 180.0) : 0.0;
            return reversed ? -distance : distance;
        }

        /// <summary>The edge's ends moved in by the nearside bevel's cut-in at the surface.</summary>
        public void GetNearsideBevelInnerContourStartEnd(double plateThickness, bool reversed, out Vector2 start, out Vector2 end)
        {
            OffsetEnds(GetNearsideBevelCutInDistance(plateThickness, reversed), out start, out end);
        }

        /// <summary>The edge's ends moved in by the farside bevel's cut-in at the far surface.</summary>
        public void GetFarsideBevelInnerContourStartEnd(double plateThickness, bool reversed, out Vector2 start, out Vector2 end)
        {
            OffsetEnds(GetFarsideBevelCutInDistance(plateThickness, reversed), out start, out end);
        }

        /// <summary>
        /// The ends moved sideways by the distance; a positive distance moves a line to its left
        /// (anticlockwise from its direction) and an arc towards its centre.
        /// </summary>
        protected virtual void OffsetEnds(double distance, out Vector2 start, out Vector2 end)
        {
            Vector2 direction = DirectionVector;
            direction.Normalize();
            Vector2 left = new Vector2(-direction.Y, direction.X);
            start = StartVertex.Position + left * distance;
            end = EndVertex.Position + left * distance;
        }

        /// <summary>The point the distance along the edge from its start.</summary>
        public virtual Vector2 GetPositionAlongEdge(double distance)
        {
            double length = EdgeLength;
            return length == 0 ? StartVertex.Position : StartVertex.Position + DirectionVector * (distance / length);
        }

        /// <summary>Lengthens the edge by the amount at each end.</summary>
        public virtual void GrowBy(double amount)
        {
            Vector2 direction = DirectionVector;
            direction.Normalize();
            StartVertex.Position -= direction * amount;
            EndVertex.Position += direction * amount;
        }

        /// <summary>The lower-left and upper-right corners of the edge's bounds.</summary>
        public virtual Vector2[] GetBounds()
        {
            Vector2 s = StartVertex.Position;
            Vector2 e = EndVertex.Position;
            return new[] { new Vector2(Math.Min(s.X, e.X), Math.Min(s.Y, e.Y)), new Vector2(Math.Max(s.X, e.X), Math.Max(s.Y, e.Y)) };
        }

        /// <summary>True when the point lies within the tolerance of the edge, between its ends.</summary>
        public virtual bool PointOnEdgeAndWithinExtents(Vector2 point, double tolerance = 0.001)
        {
            double fraction = 0;
            return Functions.PointLineIntersection2D(point, StartVertex.Position, EndVertex.Position, ref fraction, tolerance);
        }

        /// <summary>
        /// Where this edge meets the other, within the tolerance of both; arcs are met on their
        /// circles and kept only within their sweep.
        /// </summary>
        public bool IntersectsWith(Edge2D other, out Vector2[] points, double tolerance)
        {
            List<Vector2> candidates = new List<Vector2>();
            ArcEdge2D thisArc = this as ArcEdge2D;
            ArcEdge2D otherArc = other as ArcEdge2D;
            Vector2 p0, p1;
            if (thisArc == null && otherArc == null)
            {
                double f0, f1;
                if (Functions.LineLineIntersectionFractions2D(StartVertex.Position, EndVertex.Position, other.StartVertex.Position, other.EndVertex.Position, out f0, out f1, 0))
                {
                    candidates.Add(StartVertex.Position + DirectionVector * f0);
                }
                else
                {
                    foreach (Vector2 end in new[] { StartVertex.Position, EndVertex.Position, other.StartVertex.Position, other.EndVertex.Position })
                    {
                        candidates.Add(end);
                    }
                }
            }
            else if (thisArc != null && otherArc != null)
            {
                if (Functions.CircleIntersectsWithCircle(thisArc.Centre, thisArc.Radius, otherArc.Centre, otherArc.Radius, out p0, out p1))
                {
                    candidates.Add(p0);
                    candidates.Add(p1);
                }
            }
            else
            {
                ArcEdge2D arc = thisArc ?? otherArc;
                Edge2D line = thisArc == null ? this : other;
                if (Functions.LineIntersectsWithCircle(line.StartVertex.Position, line.DirectionVector, arc.Centre, arc.Radius, out p0, out p1))
                {
                    candidates.Add(p0);
                    candidates.Add(p1);
                }
            }

            List<Vector2> hits = new List<Vector2>();
            foreach (Vector2 candidate in candidates)
            {
                if (PointOnEdgeAndWithinExtents(candidate, Math.Max(tolerance, 1e-9)) && other.PointOnEdgeAndWithinExtents(candidate, Math.Max(tolerance, 1e-9)) && !hits.Exists(h => (h - candidate).Length <= 1e-9))
                {
                    hits.Add(candidate);
                }
            }

            points = hits.ToArray();
            return points.Length > 0;
        }

        /// <summary>
        /// True when the other edge is the same kind of edge with the same ends (either way round)
        /// within the tolerance; arcs also need the same centre.
        /// </summary>
        public virtual bool Matches(Edge2D other, double tolerance)
        {
            if ((this is ArcEdge2D) != (other is ArcEdge2D))
            {
                return false;
            }

            Vector2 s = StartVertex.Position;
            Vector2 e = EndVertex.Position;
            Vector2 os = other.StartVertex.Position;
            Vector2 oe = other.EndVertex.Position;
            bool sameWay = (s - os).Length <= tolerance && (e - oe).Length <= tolerance;
            bool otherWay = (s - oe).Length <= tolerance && (e - os).Length <= tolerance;
            return sameWay || otherWay;
        }

        public override string ToString()
        {
            return StartVertex.Position + " -> " + EndVertex.Position;
        }
    }

    /// <summary>
    /// An arc edge of a profile loop about its centre, running from start to end in its direction
    /// (AntiClockwise is the direction of increasing angle).
    /// </summary>
    public class ArcEdge2D : Edge2D
    {
        public ArcEdge2D(Vertex2D startVertex, Vertex2D endVertex, Vector2 centre, CurveDirection direction, Bevel2D bevelA, Bevel2D bevelB)
            : base(startVertex, endVertex, bevelA, bevelB)
        {
            Centre = centre;
            Direction = direction;
        }

        public Vector2 Centre { get; set; }

        public CurveDirection Direction { get; set; }

        public double Radius
        {
            get { return (StartVertex.Position - Centre).Length; }
        }

        /// <summary>The angle of the start point about the centre, 0 to 360 degrees.</summary>
        public double StartAngleDegrees
        {
            get { return AngleOf(StartVertex.Position); }
        }

        public double EndAngleDegrees
        {
            get { return AngleOf(EndVertex.Position); }
        }

        /// <summary>The sweep of the arc, 0 to 360 degrees (a closed arc sweeps 0).</summary>
        public double AngleDegrees
        {
            get
            {
                double sweep = Direction == CurveDirection.AntiClockwise ? EndAngleDegrees - StartAngleDegrees : StartAngleDegrees - EndAngleDegrees;
                return sweep < 0 ? sweep + 360.0 : sweep;
            }
        }

        /// <summary>The sweep, positive when anticlockwise (increasing angle) and negative when clockwise.</summary>
        public double SignedAngleDegrees
        {
            get { return Direction == CurveDirection.AntiClockwise ? AngleDegrees : -AngleDegrees; }
        }

        public override double EdgeLength
        {
            get { return Radius * AngleDegrees * Math.PI / 180.0; }
        }

        public override Edge2D Clone()
        {
            return new ArcEdge2D(StartVertex.Clone(), EndVertex.Clone(), Centre, Direction, BevelA.Clone(), BevelB.Clone()) { mStackedProfileBevelDistance = mStackedProfileBevelDistance };
        }

        public override void FlipDirection()
        {
            base.FlipDirection();
            Direction = Direction == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
        }

        /// <summary>
        /// Mirrors about the middle of the profile and runs the arc the other way; the two changes
        /// together keep its direction.
        /// </summary>
        public override void FlipInProfileY(double profileHeight)
        {
            base.FlipInProfileY(profileHeight);
            Centre = new Vector2(Centre.X, profileHeight - Centre.Y);
        }

        /// <summary>A positive distance moves the arc's ends towards its centre.</summary>
        protected override void OffsetEnds(double distance, out Vector2 start, out Vector2 end)
        {
            double radius = Radius;
            double factor = radius == 0 ? 1 : (radius - distance) / radius;
            start = Centre + (StartVertex.Position - Centre) * factor;
            end = Centre + (EndVertex.Position - Centre) * factor;
        }

        public override Vector2 GetPositionAlongEdge(double distance)
        {
            double radius = Radius;
            if (radius == 0)
            {
                return StartVertex.Position;
            }

            double angle = (StartAngleDegrees + Math.Sign(SignedAngleDegrees) * distance / radius * 180.0 / Math.PI) * Math.PI / 180.0;
            return Centre + new Vector2(Math.Cos(angle), Math.Sin(angle)) * radius;
        }

        /// <summary>Changes the sweep by the amount (a length along the arc) at each end.</summary>
        public override void GrowBy(double amount)
        {
            double radius = Radius;
            if (radius == 0)
            {
                return;
            }

            double sign = Math.Sign(SignedAngleDegrees);
            double delta = amount / radius;
            double start = StartAngleDegrees * Math.PI / 180.0 - sign * delta;
            double end = EndAngleDegrees * Math.PI / 180.0 + sign * delta;
            StartVertex.Position = Centre + new Vector2(Math.Cos(start), Math.Sin(start)) * radius;
            EndVertex.Position = Centre + new Vector2(Math.Cos(end), Math.Sin(end)) * radius;
        }

        /// <summary>Points along the arc, one per 5 degrees at most, ends included.</summary>
        public List<Vector2> GetTessellatedPositions()
        {
            int segments = Math.Max(1, (int)Math.Ceiling(AngleDegrees / 5.0));
            List<Vector2> points = new List<Vector2>();
            double length = EdgeLength;
            for (int i = 0; i <= segments; i++)
            {
                points.Add(i == segments ? EndVertex.Position : GetPositionAlongEdge(length * i / segments));
            }

            return points;
        }

        /// <summary>The corners of the bounds of the swept arc, taking in the extreme points it passes.</summary>
        public override Vector2[] GetBounds()
        {
            double minX = Math.Min(StartVertex.Position.X, EndVertex.Position.X);
            double maxX = Math.Max(StartVertex.Position.X, EndVertex.Position.X);
            double minY = Math.Min(StartVertex.Position.Y, EndVertex.Position.Y);
            double maxY = Math.Max(StartVertex.Position.Y, EndVertex.Position.Y);
            double radius = Radius;
            for (int quadrant = 0; quadrant < 4; quadrant++)
            {
                if (SweepContainsAngle(quadrant * 90.0))
                {
                    Vector2 p = Centre + new Vector2(Math.Cos(quadrant * Math.PI / 2), Math.Sin(quadrant * Math.PI / 2)) * radius;
                    minX = Math.Min(minX, p.X);
                    maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y);
                    maxY = Math.Max(maxY, p.Y);
                }
            }

            return new[] { new Vector2(minX, minY), new Vector2(maxX, maxY) };
        }

        /// <summary>True when the point is within the tolerance of the arc's circle (it may lie outside the sweep).</summary>
        public bool PointOnEdge(Vector2 point, double tolerance)
        {
            return Math.Abs((point - Centre).Length - Radius) <= tolerance;
        }

        /// <summary>True when the point is within the tolerance of the circle and inside the sweep.</summary>
        public override bool PointOnEdgeAndWithinExtents(Vector2 point, double tolerance = 0.001)
        {
            if (!PointOnEdge(point, tolerance))
            {
                return false;
            }

            if ((point - StartVertex.Position).Length <= tolerance || (point - EndVertex.Position).Length <= tolerance)
            {
                return true;
            }

            return SweepContainsAngle(AngleOf(point));
        }

        public override bool Matches(Edge2D other, double tolerance)
        {
            return base.Matches(other, tolerance) && (((ArcEdge2D)other).Centre - Centre).Length <= tolerance;
        }

        private bool SweepContainsAngle(double angleDegrees)
        {
            double fromStart = Direction == CurveDirection.AntiClockwise ? angleDegrees - StartAngleDegrees : StartAngleDegrees - angleDegrees;
            if (fromStart < 0)
            {
                fromStart += 360.0;
            }

            return fromStart <= AngleDegrees;
        }

        private double AngleOf(Vector2 point)
        {
            double angle = Math.Atan2(point.Y - Centre.Y, point.X - Centre.X) * 180.0 / Math.PI;
            return angle < 0 ? angle + 360.0 : angle;
        }
    }
}
