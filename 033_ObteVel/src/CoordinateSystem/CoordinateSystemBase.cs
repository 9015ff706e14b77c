using TALLENEX.StruCam;

namespace ObteVel.CoordinateSystem
{
    internal class CoordinateSystemBase
    {
        /// <summary>
        /// Get the Maximum left limit coordinate for the input face.
        /// </summary>
        public double ScribeLeftLimit(Face face, double toolDiameter, double edgeTolerance)
        {
            // The left X limit is the edge tolerance alone; face and tool diameter are not used
            // here.
            return edgeTolerance;
        }

        /// <summary>
        /// Get the maximum right limit coordinate for the input face.
        /// </summary>
        public double ScribeRightLimit(Face face, double length, double toolDiameter, double edgeTolerance)
        {
            // The right X limit sits edgeTolerance back from the piece length, e.g. length 6000
            // with tolerance 10 gives 5990.
            return length - edgeTolerance;
        }
    }
}
