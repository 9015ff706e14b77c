using System.Collections.Generic;
using TALLENEX.StruCam;

namespace AC.DSTV
{
    /// <summary>
    /// An AK (outer) or IK (inner) contour: its face and corner points.
    /// </summary>
    public class DstvContour
    {
        public enum ContourType
        {
            External,
            Hole
        }

        public DstvContour()
        {
            ContourPoints = new List<DstvContourPoint>();
        }

        public Face Face { get; set; }
        public ContourType TypeOfContour { get; set; }
        public List<DstvContourPoint> ContourPoints { get; private set; }
    }

    /// <summary>
    /// A contour corner: position, the radius of the arc to the next corner, notch, and the weld
    /// preparations (angle and height) of the edge that starts here.
    /// </summary>
    public class DstvContourPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
        public DimensionReference DimensionReference { get; set; }
        public DstvUtility.NotchType Notch { get; set; }
        public double WeldPrepAngle1 { get; set; }
        public double WeldPrepHeight1 { get; set; }
        public double WeldPrepAngle2 { get; set; }
        public double WeldPrepHeight2 { get; set; }
    }
}
