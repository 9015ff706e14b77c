using System;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {

    public struct EllipticIntegrals
        {

        /// <summary>
        /// Return the arc length of an ellipse section.
        /// </summary>
        public static double ArcLength (double a, double b, double startRadians, double sweepRadians)
            {
            // The struct is built with a dummy argument only so the constructor sets piOver2;
            // Setup then mutates the local copy.
            ArcLengthContext T = new ArcLengthContext (0);
            var myContext = T;  // Do we really have to use the second instance to get get a non-readonly copy of the struct?
            // Setup receives (a, b) in the order of its (bb, aa) parameters; it returns false only
            // when both radii are zero, and that case yields length 0.
            if (myContext.Setup (a, b, startRadians, sweepRadians))
                return myContext.go ();
            else
                return 0.0;
            }
        /// <summary>
        /// Return the angular position from start to achieve given ellipse arc length.
        /// </summary>
        public static double InverseArcLength (double a, double b, double startRadians, double distance)
            {
            double pi = Math.Atan (1.0) * 4.0;

            // Zero distance returns 0 immediately; a negative distance is solved as the mirrored
            // positive problem and the result is negated.
            if (distance == 0.0)
                return 0.0;
            else if (distance < 0.0)
                return -InverseArcLength (a, b, -startRadians, -distance);
            ArcLengthContext T = new ArcLengthContext (0);
            var myContext0 = T;  // Do we really have to use the second instance to get get a non-readonly copy of the struct?
            double totalLength;
            // Measures the length of a half turn (sweep pi), which sets how many whole half turns
            // fit in the distance.
            if (myContext0.Setup (a, b, 0.0, pi))
            totalLength = myContext0.go ();
            else
            totalLength = 0.0;

            double numOfLength;

            // A zero half-turn length makes the division fail, and the method returns 0.
            if( !Geometry.SafeDivide (out numOfLength, distance, totalLength, 0.0))
                return 0.0;

            double numOfLengthFloor = Math.Floor (numOfLength);
            // For example, a distance of 2.5 half-turn lengths gives a floor of 2, so 2 half turns
            // (angle 2*pi) are skipped and only 0.5 of a half turn remains to solve iteratively.
            double arcPosition = numOfLengthFloor * totalLength;
            double remainingLength = distance - arcPosition;
            double quadTheta = numOfLengthFloor * pi;
            double currentTheta = quadTheta + startRadians;
            // The initial guess assumes length grows linearly with angle within the half turn.
            double currentPos = remainingLength * pi / totalLength;
            int count = 0;
            double diffSq = a * a, invdiffSq = b * b;

            int NR_stopCounter = 0;		// No relation to count!!!
            for (int i = 0; i < Module1.allowedEditAngleIter; i++)
            {
                count++;
                ArcLengthContext T1 = new ArcLengthContext (0);
                var myContext = T1;  // Do we really have to use the second instance to get get a non-readonly copy of the struct?
                double curLength;
                if (myContext.Setup (a, b, currentTheta, currentPos))
                curLength = myContext.go ();
                else
                    curLength = 0.0;
                // The Newton step divides the length error by the speed sqrt(a^2 sin^2 + b^2
                // cos^2) evaluated at the current end angle.
                double atf = currentPos + currentTheta;
                double cosValue = Math.Cos (atf), sinValue = Math.Sin (atf);
                double pos;
                if (!Geometry.SafeDivide (out pos, curLength - remainingLength,
                                    Math.Sqrt (sinValue * sinValue * diffSq + cosValue * cosValue * invdiffSq),
                                    0.0))
                    return 0.0;

                currentPos = currentPos - pos;
                // Convergence requires two consecutive steps smaller than 1e-12; any larger step
                // resets the counter.
                if (Math.Abs (pos) < 1.0e-12)
                    {
                    NR_stopCounter++;
                    if (NR_stopCounter >= 2)
                        return quadTheta + currentPos;
                    }
                else
                    NR_stopCounter = 0;
                }

            return currentPos + arcPosition;
            }

        /// <summary>
        /// return the radius of curvature at given angle
        /// </summary>
        public static double RadiusOfCurvature (double a, double b, double radians)
            {
            // Evaluates the tangent components for the parameterization (a cos t, b sin t); the
            // cube of the speed divided by a*b gives the radius of curvature.
            double dydx = -(Math.Sin (radians) * a);
            double d2ydx2 = Math.Cos (radians) * b;
            double d2sds = Math.Sqrt (d2ydx2 * d2ydx2 + dydx * dydx);
            return (d2sds * d2sds * d2sds) / (a * b);
            }
        /// <summary>
        /// Return the ellipse angles at which a specified radius of curvature is achieved.
        /// (Only one of the angles per quadrant is returned, and is always in the first quadrant)
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryInverseRadiusOfCurvature (out double returnRadians, double a, double b, double rho)
            {
            a = Math.Abs (a);
            b = Math.Abs (b);
            double ss;
            double returnStatus;
            // When a is less than b, the axes are swapped and the resulting angle is reflected
            // about pi/2.
            if (a < b)
                {
                double cTheta;
                bool bTheta;
                bTheta = TryInverseRadiusOfCurvature (out cTheta, b, a, rho);
                returnRadians = Math.Atan (1.0) * 2.0 - cTheta;
                return bTheta;
                }
            else
                {
                // Inverts rho = s^3/(a b), so s^2 = (|rho| a b)^(2/3); the angle then follows from
                // the distances of s^2 to b^2 and to a^2.
                ss = Math.Pow (Math.Abs (rho) * a * b, 1.0 / 3.0);
                double cc = ss * ss;
                double cd = a * a;
                double ce = cc - cd;
                double cf = b * b;
                double cg = cc - cf;
                double ch = cf - cd;
                double abschcd = Math.Abs (ch);
                double abscg = Math.Abs (cg);
                double absce = Math.Abs (ce);
                returnRadians = Math.Atan2 (Math.Sqrt (abscg), Math.Sqrt (absce));
                // Succeeds only when s^2 lies between b^2 and a^2, that is, when rho lies within
                // the range of radii this ellipse attains.
                bool stat = ch * ce >= 0.0 && ch * cg <= 0.0 && absce <= abschcd && abscg <= abschcd;
                if (stat)
                    returnStatus = 1;
                else
                    returnStatus = 0;
                }

            return returnStatus > 0;
            }

        }
    }
