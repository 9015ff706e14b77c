using System.Collections.Generic;
using AC.DSTV;

namespace ObteVel.Scribing
{
    /// <summary>
    /// Cuts a scribe line at a limit along one axis, keeping the parts on one side of it.
    /// </summary>
    public static class TrimDstvScribeContour
    {
        public enum CoordinateAxis
        {
            XAxis,
            YAxis
        }

        /// <summary>
        /// The side kept: below the limit (LestThan) or above it (GreaterThan); points on the
        /// limit are kept.
        /// </summary>
        public enum Direction
        {
            LestThan,
            GreaterThan
        }

        public class TrimScribeParams
        {
            public TrimScribeParams(double limit, CoordinateAxis axis, Direction keep)
            {
                Limit = limit;
                Axis = axis;
                Keep = keep;
            }

            public double Limit { get; private set; }
            public CoordinateAxis Axis { get; private set; }
            public Direction Keep { get; private set; }
        }

        /// <summary>
        /// The parts of the line on the kept side, in order, each as a new contour on the same
        /// face: where the line crosses the limit a point is put on the limit, so a line that
        /// leaves and comes back gives two parts, and one wholly on the other side gives none.
        /// An arc that crosses the limit is cut as its chord. The input is not changed; the shape
        /// does not change the trimming.
        /// </summary>
        public static List<DstvScribeContour> TrimScribe(TrimScribeParams parameters, DstvScribeContour contour, DstvUtility.Shape shape)
        {
            var parts = new List<DstvScribeContour>();
            DstvScribeContour part = null;
            DstvScribePoint previous = null;

            foreach (DstvScribePoint point in contour.MarkPoint)
            {
                bool inside = IsKept(parameters, point);
                bool previousInside = previous != null && IsKept(parameters, previous);

                if (previous != null && inside != previousInside)
                {
                    DstvScribePoint crossing = Crossing(parameters, previous, point);
                    if (inside)
                    {
                        part = new DstvScribeContour { Face = contour.Face };
                        parts.Add(part);
                        part.MarkPoint.Add(crossing);
                    }
                    else
                    {
                        part.MarkPoint[part.MarkPoint.Count - 1].Radius = 0.0;
                        part.MarkPoint.Add(crossing);
                        part = null;
                    }
                }

                if (inside)
                {
                    if (part == null)
                    {
                        part = new DstvScribeContour { Face = contour.Face };
                        parts.Add(part);
                    }

                    part.MarkPoint.Add(new DstvScribePoint { X = point.X, Y = point.Y, Radius = point.Radius });
                }

                previous = point;
            }

            return parts;
        }

        private static double Value(TrimScribeParams parameters, DstvScribePoint point)
        {
            return parameters.Axis == CoordinateAxis.XAxis ? point.X : point.Y;
        }

        private static bool IsKept(TrimScribeParams parameters, DstvScribePoint point)
        {
            double value = Value(parameters, point);
            return parameters.Keep == Direction.GreaterThan ? value >= parameters.Limit : value <= parameters.Limit;
        }

        private static DstvScribePoint Crossing(TrimScribeParams parameters, DstvScribePoint from, DstvScribePoint to)
        {
            double t = (parameters.Limit - Value(parameters, from)) / (Value(parameters, to) - Value(parameters, from));
            return new DstvScribePoint { X = from.X + t * (to.X - from.X), Y = from.Y + t * (to.Y - from.Y) };
        }
    }
}
