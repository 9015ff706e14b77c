using System;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A straight edge of a contour from Start to End, in face coordinates. ContourArcEdge
    /// overrides the geometry for arcs.
    /// </summary>
    [Serializable]
    public partial class ContourEdge
    {
        protected Vector2 mStart;
        protected Vector2 mEnd;

        public ContourEdge(Vector2 start, Vector2 end)
        {
            this.mStart = start;
            this.mEnd = end;
        }

        public Vector2 Start { get { return this.mStart; } set { this.mStart = value; } }
        public Vector2 End { get { return this.mEnd; } set { this.mEnd = value; } }

        public virtual bool IsArc
        {
            get { return false; }
        }

        public virtual ContourEdge Clone()
        {
            return new ContourEdge(this.mStart, this.mEnd);
        }

        /// <summary>
        /// Swaps the ends, so the edge runs the other way.
        /// </summary>
        public virtual void FlipDirection()
        {
            Vector2 start = this.mStart;
            this.mStart = this.mEnd;
            this.mEnd = start;
        }

        /// <summary>
        /// Mirrors both ends across the face height: Y becomes faceHeight - Y.
        /// </summary>
        public virtual void FlipInFaceYAxis(double faceHeight)
        {
            this.mStart = new Vector2(this.mStart.X, faceHeight - this.mStart.Y);
            this.mEnd = new Vector2(this.mEnd.X, faceHeight - this.mEnd.Y);
        }

        /// <summary>
        /// Mirrors both ends across the face width: X becomes faceWidth - X.
        /// </summary>
        public virtual void FlipInFaceXAxis(double faceWidth)
        {
            this.mStart = new Vector2(faceWidth - this.mStart.X, this.mStart.Y);
            this.mEnd = new Vector2(faceWidth - this.mEnd.X, this.mEnd.Y);
        }

        /// <summary>
        /// Fraction 0 gives the start and 1 the end.
        /// </summary>
        public virtual Vector2 GetPositionAlongEdge(double fraction)
        {
            return this.mStart + (this.mEnd - this.mStart) * fraction;
        }

        /// <summary>
        /// Foot of the perpendicular from p on the line through the edge; a zero-length edge gives
        /// its start.
        /// </summary>
        public virtual Vector2 NearestPointOnInfiniteEdge(Vector2 p)
        {
            return GetPositionAlongEdge(ProjectionFraction(p));
        }

        /// <summary>
        /// As NearestPointOnInfiniteEdge, but held between the two ends.
        /// </summary>
        public virtual Vector2 NearestPointOnFiniteEdge(Vector2 p)
        {
            return GetPositionAlongEdge(Math.Max(0.0, Math.Min(1.0, ProjectionFraction(p))));
        }

        /// <summary>
        /// Axis-aligned box of the edge: index 0 holds the minimum and index 1 the maximum.
        /// </summary>
        public virtual Vector2[] GetBounds()
        {
            return new Vector2[]
            {
                new Vector2(Math.Min(this.mStart.X, this.mEnd.X), Math.Min(this.mStart.Y, this.mEnd.Y)),
                new Vector2(Math.Max(this.mStart.X, this.mEnd.X), Math.Max(this.mStart.Y, this.mEnd.Y))
            };
        }

        private double ProjectionFraction(Vector2 p)
        {
            Vector2 edge = this.mEnd - this.mStart;
            double lengthSquared = edge.X * edge.X + edge.Y * edge.Y;
            if (lengthSquared <= 0)
            {
                return 0.0;
            }

            Vector2 toPoint = p - this.mStart;
            return (toPoint.X * edge.X + toPoint.Y * edge.Y) / lengthSquared;
        }
    }
}
