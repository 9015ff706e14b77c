using System.Collections.Generic;
using TALLENEX.StruCam;

namespace AC.DSTV
{
    /// <summary>
    /// A KO block: a marking (scribe) line on a face.
    /// </summary>
    public class DstvScribeContour
    {
        public DstvScribeContour()
        {
            MarkPoint = new List<DstvScribePoint>();
        }

        public Face Face { get; set; }
        public List<DstvScribePoint> MarkPoint { get; private set; }
    }

    /// <summary>
    /// A point of a marking line; Radius is that of the arc to the next point.
    /// </summary>
    public class DstvScribePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
    }

    /// <summary>
    /// An SI line: a text signed on a face.
    /// </summary>
    public class DstvStamp
    {
        public Face Face { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public DimensionReference DimensionReference { get; set; }
        public double Angle { get; set; }
        public double Height { get; set; }
        public string Text { get; set; }
    }

    public static class ScribeContourExtensions
    {
        /// <summary>
        /// The points of a cam scribe contour as DSTV marking points: each edge's start, then the
        /// last edge's end; an arc edge gives its radius to its start point.
        /// </summary>
        public static List<DstvScribePoint> ToListOfDstvScribePoints(this ScribeContour contour)
        {
            var points = new List<DstvScribePoint>();
            foreach (ContourEdge edge in contour.Edges)
            {
                var arc = edge as ContourArcEdge;
                points.Add(new DstvScribePoint { X = edge.Start.X, Y = edge.Start.Y, Radius = arc != null ? arc.Radius : 0.0 });
            }

            if (contour.Edges.Count > 0)
            {
                ContourEdge last = contour.Edges[contour.Edges.Count - 1];
                points.Add(new DstvScribePoint { X = last.End.X, Y = last.End.Y });
            }

            return points;
        }
    }
}
