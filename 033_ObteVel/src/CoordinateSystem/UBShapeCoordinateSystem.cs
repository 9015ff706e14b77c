/*
 * Works out, for a UB section, the band across each face inside which scribing is allowed, using
 * dimensions from the DSTV header given at construction. On the top and bottom faces the band
 * keeps the tool centre clear of the flange thickness, the root radius and half the tool width. On
 * the left and right faces only the caller's edge limit is kept clear. Direction reports the
 * positive axis direction for every face.
 */
using AC.DSTV;
using TALLENEX.StruCam;
using ObteVel.Enums;
using ObteVel.Interfaces;




namespace ObteVel.CoordinateSystem
{
    class UBShapeCoordinateSystem: CoordinateSystemBase, IFeniceCoordinateSystem
    {
        /// <summary>
        /// Read by both limit methods for flange thickness, root radius, flange width and profile
        /// height.
        /// </summary>
        readonly DstvHeader header;
        public UBShapeCoordinateSystem(DstvHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// The face is not looked at, so every face gets PositiveDirection.
        /// </summary>
        public AxisDirection Direction(TALLENEX.StruCam.Face face)
        {
            var direction = AxisDirection.PositiveDirection;
            return direction;
        }

        /// <summary>
        /// Top and Bottom give the lower limit as flange thickness + root radius + half the tool
        /// diameter + edge limit. For example, 10 + 8 + 0.5 × 10 + 5 = 28. Left and Right give only
        /// the edge limit. Any other face throws ArgumentOutOfRangeException.
        /// </summary>
        public double ScribeBottomLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit)
        {
            double edgeTolerance = 0.0;

            switch (face)
            {
                case Face.Top:
                    edgeTolerance = header.FlangeThickness + header.RootRadius + 0.5 * toolDiameter + edgeLimit;
                    break;
                case Face.Bottom:
                    edgeTolerance = header.FlangeThickness + header.RootRadius + 0.5 * toolDiameter + edgeLimit;
                    break;
                case Face.Left:
                    edgeTolerance = edgeLimit;
                    break;
                case Face.Right:
                    edgeTolerance = edgeLimit;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("face", face, null);
            }

            return edgeTolerance;
        }

        /// <summary>
        /// This mirrors ScribeBottomLimit from the far edge. With the numbers above, Top or Bottom
        /// on a 300 profile height gives 300 − 28 = 272. Left or Right with a 150 flange width and
        /// an edge limit of 5 gives 145.
        /// </summary>
        public double ScribeTopLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit)
        {
            double edgeTolerance = 0.0;

            switch (face)
            {
                case Face.Left:
                    edgeTolerance = header.FlangeWidth - edgeLimit;
                    break;
                case Face.Right:
                    edgeTolerance = header.FlangeWidth - edgeLimit;
                    break;
                case Face.Top:
                    edgeTolerance = header.ProfileHeight - (header.FlangeThickness + header.RootRadius + 0.5 * toolDiameter + edgeLimit);
                    break;
                case Face.Bottom:
                    edgeTolerance = header.ProfileHeight - (header.FlangeThickness + header.RootRadius + 0.5 * toolDiameter + edgeLimit);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("face", face, null);
            }

            return edgeTolerance;
        }
    }
}
