/*
 * Gives scribe limits for a rectangular hollow section from the DSTV header. The bottom limit is
 * the edge limit, and the top limit is the face's profile dimension less the edge limit. Together
 * with the inherited left and right limits, each side or top/bottom face gets a window inset by
 * the edge limit.
 */
using System;
using AC.DSTV;
using TALLENEX.StruCam;
using ObteVel.Enums;
using ObteVel.Interfaces;

namespace ObteVel.CoordinateSystem
{
    internal class RHSCoordinateSystem : CoordinateSystemBase, IAlsavanCoordinateSystem
    {
        private readonly DstvHeader header;

        public RHSCoordinateSystem(DstvHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// Positive for this implementation.
        /// </summary>
        public AxisDirection Direction(Face face)
        {
            return AxisDirection.PositiveDirection;
        }

        public double ScribeBottomLimit(Face face, double toolDiameter, double edgeLimit)
        {
            return edgeLimit;
        }

        public double ScribeTopLimit(Face face, double toolDiameter, double edgeLimit)
        {
            double retVal = 0;

            // Side faces span the profile width and the top and bottom faces span its height. For
            // ProfileHeight 100 and edgeLimit 5 the Top face limit is 95. Any other face value
            // throws.
            switch (face)
            {
                case Face.Left:
                case Face.Right:
                    retVal = header.ProfileWidth - edgeLimit;
                    break;
                case Face.Top:
                case Face.Bottom:
                    retVal = header.ProfileHeight - edgeLimit;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("face", face, null);
            }

            return retVal;
        }
    }
}
