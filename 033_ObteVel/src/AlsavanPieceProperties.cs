using System;
using ObteVel.Helper;

namespace ObteVel
{
    internal static class AlsavanPieceProperties
    {
        /// <summary>
        /// Calculate the origin offset. This is used by the finance to offset the component of drill steps that are at the origin.
        /// </summary>
        internal static double CalculateOriginOffset(double profileHeight, Mitres alsavanWebMitres)
        {
            // Width web Mitres start angle... this is the angle relating to the web start
            return CalculateFrontCut(profileHeight, alsavanWebMitres.Start);
        }

        /// <summary>
        /// Usable length is the full length less the overhang of a positive start mitre and a
        /// negative end mitre, e.g. 1000 long, 100 wide, start 45 degrees, end -45 degrees gives
        /// 1000 - 100 - 100 = 800.
        /// </summary>
        internal static double CalculateLengthOfPieceAgainstStationaryVice(double lengthOfPiece, double widthOfPiece, Mitres webbMitres)
        {
            double retVal = lengthOfPiece;
            double frontCut = CalculateFrontCut(widthOfPiece, webbMitres.Start);
            retVal -= frontCut;
            double backCut = CalculateBackCut(widthOfPiece, webbMitres.End);
            retVal -= backCut;
            return retVal;
        }

        /// <summary>
        /// Calculate from the start value.
        /// When the start value is a positive value we need to add the corresponding value
        /// to the finance. ie. Front Cut
        /// </summary>
        /// <param name="mitreAngle">The start mitre angle.</param>
        private static double CalculateFrontCut(double widthOfPiece, double mitreAngle)
        {
            // Zero or negative start angles add no front cut.
            double retVal = 0;

            if (mitreAngle > 0)
            {
                // The overhang is width times tan(angle), e.g. 200 wide at 30 degrees gives about
                // 115.5.
                retVal = widthOfPiece * Math.Tan(mitreAngle.ToRadians());
            }
            return retVal;
        }

        /// <summary>
        /// When the end value is a negative value we need to add the corresponding value
        /// to the finance. ie. Back Cut
        /// </summary>
        /// <param name="mitreAngle">The end mitre angle.</param>
        private static double CalculateBackCut(double widthOfPiece, double mitreAngle)
        {
            double retVal = 0;

            // Only negative end angles count, and Abs turns the negative tangent into a positive
            // length.
            if (mitreAngle < 0)
            {
                retVal = Math.Abs(widthOfPiece * Math.Tan(mitreAngle.ToRadians()));
            }
            return retVal;
        }
    }
}
