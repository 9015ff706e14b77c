using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A fitting marked on a piece: its mark, position, angle and face, with the scribe
    /// contours that outline it.
    /// </summary>
    [Serializable]
    public partial class Fitting
    {
        public Fitting()
        {
            Contours = new List<ScribeContour>();
        }

        public string MarkName { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Angle { get; set; }
        public Face Face { get; set; }
        public List<ScribeContour> Contours { get; private set; }
    }

    /// <summary>
    /// A group of fittings on a piece. The piece only keeps the list of groups.
    /// </summary>
    [Serializable]
    public partial class FittingGroup
    {
    }
}
