using System;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// One end of the range an edge pattern accepts. Edge angles and arc angles are in degrees in
    /// face coordinates, where Y runs down the face.
    /// </summary>
    public abstract class EdgeLimit
    {
        internal static double Normalise(double degrees)
        {
            double angle = degrees % 360.0;
            return angle < 0 ? angle + 360.0 : angle;
        }

        internal static double AngleBetween(double a, double b)
        {
            double difference = Math.Abs(Normalise(a) - Normalise(b));
            return Math.Min(difference, 360.0 - difference);
        }
    }

    /// <summary>
    /// The direction of a straight edge, as the angle from straight down the face (+Y) towards +X:
    /// 0 runs down, 90 right, -90 left and 180 up.
    /// </summary>
    public class LineEdgeLimit : EdgeLimit
    {
        public LineEdgeLimit(double angleDegrees)
        {
            Angle = angleDegrees;
        }

        public double Angle { get; }
    }

    /// <summary>An arc from its start angle to its end angle (about its centre) in its direction.</summary>
    public class ArcEdgeLimit : EdgeLimit
    {
        public ArcEdgeLimit(double startAngle, double endAngle, CurveDirection direction)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
            Direction = direction;
        }

        public double StartAngle { get; }

        public double EndAngle { get; }

        public CurveDirection Direction { get; }

        /// <summary>
        /// The limit mirrored in Y (Y up to Y down): each angle is negated and the direction
        /// reversed, so a quadrant drawn clockwise on screen keeps its place.
        /// </summary>
        public ArcEdgeLimit CloneAndMirrorY()
        {
            return new ArcEdgeLimit(Normalise(-StartAngle), Normalise(-EndAngle), Direction == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise);
        }
    }

    /// <summary>
    /// The kind of edge a cope pattern expects at one place of a face's profile: a straight edge
    /// whose direction lies between two line limits, or an arc running from the start limit's
    /// start angle to the end limit's end angle. Patterns are written for the left end of a
    /// piece; edges of the other sides are mirrored before they are tested.
    /// </summary>
    public class EdgePattern
    {
        public EdgePattern(EdgeLimit rangeStart, EdgeLimit rangeEnd, double tolerance)
        {
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
            Tolerance = tolerance;
        }

        public EdgeLimit RangeStart { get; }

        public EdgeLimit RangeEnd { get; }

        public double Tolerance { get; }

        /// <summary>An optional edge may be missing from a profile; the pattern then supplies a zero-sized one.</summary>
        public bool Optional { get; private set; }

        /// <summary>The edge class the pattern matches: ArcEdge2D or Edge2D.</summary>
        public Type EdgeType
        {
            get { return RangeStart is ArcEdgeLimit ? typeof(ArcEdge2D) : typeof(Edge2D); }
        }

        public EdgePattern CloneAndSetOptional()
        {
            return new EdgePattern(RangeStart, RangeEnd, Tolerance) { Optional = true };
        }

        /// <summary>
        /// The parameters of the edge when it fits the pattern, or null. The edge is tested as
        /// seen from the left end (right-side edges mirrored in X, top-side edges in Y); the
        /// parameters keep the edge as it is.
        /// </summary>
        public EdgeParameters Match(ProfileSide profileSide, Edge2D edge)
        {
            bool mirrorX = profileSide == ProfileSide.Right;
            bool mirrorY = profileSide == ProfileSide.Top;
            ArcEdge2D arc = edge as ArcEdge2D;
            EdgeParameters parameters = null;

            if (RangeStart is LineEdgeLimit && arc == null)
            {
                Vector2 direction = edge.DirectionVector;
                if (direction.LengthSquared() == 0)
                {
                    return null;
                }

                double x = mirrorX ? -direction.X : direction.X;
                double y = mirrorY ? -direction.Y : direction.Y;
                double angle = Math.Atan2(x, y) * 180.0 / Math.PI;
                double min = ((LineEdgeLimit)RangeStart).Angle;
                double max = ((LineEdgeLimit)RangeEnd).Angle;
                if (angle < min - Tolerance && angle + 360.0 <= max + Tolerance)
                {
                    angle += 360.0;
                }

                if (angle >= min - Tolerance && angle <= max + Tolerance)
                {
                    parameters = new LineEdgeParameters(this, direction);
                }
            }
            else if (RangeStart is ArcEdgeLimit && arc != null && RangeEnd is ArcEdgeLimit)
            {
                double start = arc.StartAngleDegrees;
                double end = arc.EndAngleDegrees;
                CurveDirection direction = arc.Direction;
                if (mirrorX)
                {
                    start = 180.0 - start;
                    end = 180.0 - end;
                    direction = Reverse(direction);
                }

                if (mirrorY)
                {
                    start = -start;
                    end = -end;
                    direction = Reverse(direction);
                }

                ArcEdgeLimit first = (ArcEdgeLimit)RangeStart;
                ArcEdgeLimit last = (ArcEdgeLimit)RangeEnd;
                if (direction == first.Direction && EdgeLimit.AngleBetween(start, first.StartAngle) <= Tolerance && EdgeLimit.AngleBetween(end, last.EndAngle) <= Tolerance)
                {
                    parameters = new ArcEdgeParameters(this, arc.Direction, arc.StartAngleDegrees, arc.EndAngleDegrees, arc.Radius);
                }
            }

            if (parameters != null)
            {
                parameters.FirstBevel = edge.BevelA.Clone();
                parameters.SecondBevel = edge.BevelB.Clone();
            }

            return parameters;
        }

        internal static CurveDirection Reverse(CurveDirection direction)
        {
            return direction == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
        }
    }

    /// <summary>
    /// The parameters of one edge of a cope profile, from which the edge is generated at its start
    /// point. Each edge carries a bevel for each side of the plate.
    /// </summary>
    public abstract class EdgeParameters
    {
        /// <summary>How far outside the face a generated edge may end before it is refused.</summary>
        protected const double FaceTolerance = 0.001;

        protected EdgeParameters(EdgePattern pattern)
        {
            Pattern = pattern;
        }

        public EdgePattern Pattern { get; }

        public Bevel2D FirstBevel { get; set; } = new Bevel2D();

        public Bevel2D SecondBevel { get; set; } = new Bevel2D();

        /// <summary>
        /// The edge starting at the location. Unless the check is disabled, an edge that ends
        /// outside the face (0..faceSize) is refused with null.
        /// </summary>
        public abstract Edge2D GenerateEdge(Vector2 location, Vector2 faceSize, bool disablePieceBoundsCheck = false);

        public abstract EdgeParameters Clone();

        /// <summary>The parameters of the edge mirrored in X, as on the other end of the piece.</summary>
        public abstract EdgeParameters GenerateXFlippedCopy();

        /// <summary>
        /// The parameters of the matching edge on the face that shares the plate (web front and
        /// rear, or the flange's two sides), which sees the profile mirrored in Y. Left and right
        /// cope edges are also run the other way, as that face lists them in reverse. A shared
        /// face sees the bevels from the other surface of the plate of the given thickness.
        /// </summary>
        public abstract EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide editedCopeSide, bool isSharedFace, double plateThickness);

        /// <summary>End minus start of the generated edge.</summary>
        public Vector2 GetStartToEndDelta()
        {
            Edge2D edge = GenerateEdge(Vector2.Zero, Vector2.Zero, true);
            return edge.EndVertex.Position - edge.StartVertex.Position;
        }

        /// <summary>The corners of the bounds of the edge generated from the origin.</summary>
        public void GetBounds(out Vector2[] bounds)
        {
            bounds = GenerateEdge(Vector2.Zero, Vector2.Zero, true).GetBounds();
        }

        public bool AreBevelsSame(EdgeParameters other)
        {
            return FirstBevel.Matches(other.FirstBevel, 1e-6) && SecondBevel.Matches(other.SecondBevel, 1e-6);
        }

        public abstract bool AreVectorsSame(EdgeParameters other);

        protected void CopyBevelsTo(EdgeParameters copy, bool flipSides, double plateThickness)
        {
            copy.FirstBevel = FirstBevel.Clone();
            copy.SecondBevel = SecondBevel.Clone();
            if (flipSides)
            {
                copy.FirstBevel.FlipSides(plateThickness);
                copy.SecondBevel.FlipSides(plateThickness);
            }
        }

        protected static bool InsideFace(Vector2 point, Vector2 faceSize)
        {
            return point.X >= -FaceTolerance && point.Y >= -FaceTolerance && point.X <= faceSize.X + FaceTolerance && point.Y <= faceSize.Y + FaceTolerance;
        }
    }

    /// <summary>A straight cope edge: the vector from its start to its end.</summary>
    public class LineEdgeParameters : EdgeParameters
    {
        public LineEdgeParameters(EdgePattern pattern, Vector2 vector)
            : base(pattern)
        {
            Vector = vector;
        }

        public Vector2 Vector { get; set; }

        public double VectorX
        {
            get { return Vector.X; }
            set { Vector = new Vector2(value, Vector.Y); }
        }

        public double VectorY
        {
            get { return Vector.Y; }
            set { Vector = new Vector2(Vector.X, value); }
        }

        /// <summary>The angle of the edge from straight down the face (+Y) towards +X, in degrees.</summary>
        public double AngleDegrees
        {
            get { return Math.Atan2(Vector.X, Vector.Y) * 180.0 / Math.PI; }
        }

        public override Edge2D GenerateEdge(Vector2 location, Vector2 faceSize, bool disablePieceBoundsCheck = false)
        {
            Vector2 end = location + Vector;
            if (!disablePieceBoundsCheck && !InsideFace(end, faceSize))
            {
                return null;
            }

            return new Edge2D(new Vertex2D(location), new Vertex2D(end), FirstBevel.Clone(), SecondBevel.Clone());
        }

        public override EdgeParameters Clone()
        {
            LineEdgeParameters copy = new LineEdgeParameters(Pattern, Vector);
            CopyBevelsTo(copy, false, 0);
            return copy;
        }

        public override EdgeParameters GenerateXFlippedCopy()
        {
            LineEdgeParameters copy = new LineEdgeParameters(Pattern, new Vector2(-Vector.X, Vector.Y));
            CopyBevelsTo(copy, false, 0);
            return copy;
        }

        public override EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide editedCopeSide, bool isSharedFace, double plateThickness)
        {
            Vector2 mirrored = Cope.LeftRightSides.Contains(editedCopeSide) ? new Vector2(-Vector.X, Vector.Y) : new Vector2(Vector.X, -Vector.Y);
            LineEdgeParameters copy = new LineEdgeParameters(Pattern, mirrored);
            CopyBevelsTo(copy, isSharedFace, plateThickness);
            return copy;
        }

        public override bool AreVectorsSame(EdgeParameters other)
        {
            LineEdgeParameters line = other as LineEdgeParameters;
            return line != null && (line.Vector - Vector).Length <= 1e-6;
        }
    }

    /// <summary>
    /// An arc cope edge: its start and end angles about its centre (degrees), its direction and
    /// its radius. Generated at a start point, the centre lies one radius back along the start
    /// angle.
    /// </summary>
    public class ArcEdgeParameters : EdgeParameters
    {
        public ArcEdgeParameters(EdgePattern pattern, CurveDirection direction, double startAngle, double endAngle, double radius)
            : base(pattern)
        {
            Direction = direction;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Radius = radius;
        }

        public CurveDirection Direction { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        public double Radius { get; set; }

        public override Edge2D GenerateEdge(Vector2 location, Vector2 faceSize, bool disablePieceBoundsCheck = false)
        {
            double start = StartAngle * Math.PI / 180.0;
            double end = EndAngle * Math.PI / 180.0;
            Vector2 centre = location - new Vector2(Math.Cos(start), Math.Sin(start)) * Radius;
            Vector2 endPoint = centre + new Vector2(Math.Cos(end), Math.Sin(end)) * Radius;
            if (!disablePieceBoundsCheck && !InsideFace(endPoint, faceSize))
            {
                return null;
            }

            return new ArcEdge2D(new Vertex2D(location), new Vertex2D(endPoint), centre, Direction, FirstBevel.Clone(), SecondBevel.Clone());
        }

        public override EdgeParameters Clone()
        {
            ArcEdgeParameters copy = new ArcEdgeParameters(Pattern, Direction, StartAngle, EndAngle, Radius);
            CopyBevelsTo(copy, false, 0);
            return copy;
        }

        public override EdgeParameters GenerateXFlippedCopy()
        {
            ArcEdgeParameters copy = new ArcEdgeParameters(Pattern, EdgePattern.Reverse(Direction), EdgeLimit.Normalise(180.0 - StartAngle), EdgeLimit.Normalise(180.0 - EndAngle), Radius);
            CopyBevelsTo(copy, false, 0);
            return copy;
        }

        public override EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide editedCopeSide, bool isSharedFace, double plateThickness)
        {
            ArcEdgeParameters copy = Cope.LeftRightSides.Contains(editedCopeSide)
                ? new ArcEdgeParameters(Pattern, Direction, EdgeLimit.Normalise(-EndAngle), EdgeLimit.Normalise(-StartAngle), Radius)
                : new ArcEdgeParameters(Pattern, EdgePattern.Reverse(Direction), EdgeLimit.Normalise(-StartAngle), EdgeLimit.Normalise(-EndAngle), Radius);
            CopyBevelsTo(copy, isSharedFace, plateThickness);
            return copy;
        }

        public override bool AreVectorsSame(EdgeParameters other)
        {
            ArcEdgeParameters arc = other as ArcEdgeParameters;
            return arc != null && arc.Direction == Direction && Math.Abs(arc.Radius - Radius) <= 1e-6 && EdgeLimit.AngleBetween(arc.StartAngle, StartAngle) <= 1e-6 && EdgeLimit.AngleBetween(arc.EndAngle, EndAngle) <= 1e-6;
        }
    }
}
