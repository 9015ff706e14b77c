/*
 * Supplies plate scribe limits and axis direction, using the DSTV header held since construction.
 * Direction is positive for every face. The bottom scribe limit is the edge limit as passed. The
 * top limit is zero for every face except Bottom, where it is the profile height minus the edge
 * limit.
 */
using AC.DSTV;
using TALLENEX.StruCam;
using ObteVel.Enums;
using ObteVel.Interfaces;



namespace ObteVel.CoordinateSystem
{
    class PlateCoordinateSystem: CoordinateSystemBase, IFeniceCoordinateSystem
    {
 
        /// <summary>
        /// Only ScribeTopLimit reads this header, and only for its profile height.
        /// </summary>
        readonly DstvHeader header;

        public PlateCoordinateSystem( DstvHeader header)
        {
            this.header = header;
        }

        public AxisDirection Direction(TALLENEX.StruCam.Face face)
        {
            AxisDirection direction = AxisDirection.PositiveDirection;
            return direction;
        }
        public double ScribeBottomLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit)
        {
            return edgeLimit;
        }
        public double ScribeTopLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit)
        {
            if (face != TALLENEX.StruCam.Face.Bottom)
            {
                return 0.0;
            }
            else
            {
                double profileHeight = header.ProfileHeight;
                // Example: a profile height of 200 and an edge limit of 10 give 190.
                double edgeTolerance = profileHeight - edgeLimit;
                return edgeTolerance;
            }   
        }
    }
}
