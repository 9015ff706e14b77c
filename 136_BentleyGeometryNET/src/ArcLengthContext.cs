using System;
using System.Runtime.InteropServices;
namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Holds ellipse radii and angular range normalized by Setup so the longer radius is always in
    /// a and the sweep is non-negative.
    /// </summary>
    public struct ArcLengthContext
        {
        private double a, b, mu, k;
        double alpha0, alpha1;
        double piOver2;
        /// <summary>
        /// Constructor sets pi over 2
        /// </summary>
        public ArcLengthContext (int unused)
            {
            // Atan(1) is pi/4, so doubling gives pi/2 without a literal constant.
            piOver2 = Math.Atan (1.0) * 2.0;
            }
        /// <summary>
        /// Set up arguments for arc length computations.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]public bool Setup (double bb, double aa, double startRadians, double sweepRadians)
            {
            if (aa == 0.0 && bb == 0.0)  // degenerate ellipse.
                return false;
            aa = Math.Abs (aa);
            bb = Math.Abs (bb);
            // A negative sweep is mirrored by negating both start and sweep, so alpha1 is never
            // below alpha0.
            if (sweepRadians < 0.0)
                {
                startRadians = -startRadians;
                sweepRadians = -sweepRadians;

                }

            // Rearrange terms according to longest radius (a) and shortest (b).
            if (aa >= bb)
                {
                a = aa;
                b = bb;
                mu = bb / aa;
                alpha0 = startRadians;
                }
            else
                {
                a = bb;
                b = aa;
                mu = aa / bb;
                // Swapping the axes rotates the parameterization by a quarter turn, so the start
                // angle is shifted by pi/2 to keep the same point on the curve.
                alpha0 = startRadians - piOver2;
                }

            alpha1 = alpha0 + sweepRadians;

            double mCube = mu;
            // Because mu is b/a and lies in 0..1, k also lies in 0..1; for example radii 5 and 3
            // give mu 0.6 and k 0.8.
            k = Math.Sqrt(1.0 - mCube * mCube);
            return true;
            }

        /// <summary>
        /// Arc length of the set up section: a * (E(alpha1,k) - E(alpha0,k)), with E the incomplete
        /// elliptic integral of the second kind.
        /// </summary>
        public double go ()
            {
            return a * (SecondKind (alpha1) - SecondKind (alpha0));
            }

        /// <summary>
        /// E(phi,k) by Carlson's forms, after reducing phi to [-pi/2,pi/2] with E(phi + n pi) = E(phi) + 2n E(pi/2).
        /// </summary>
        unsafe double SecondKind (double phi)
            {
            double n = Math.Round (phi / (2.0 * piOver2));
            double s = Math.Sin (phi - n * 2.0 * piOver2);
            // A flat ellipse (mu 0) runs a line back and forth: E(phi,1) = sin phi, E(pi/2,1) = 1.
            if (mu == 0.0)
                return s + 2.0 * n;
            double kk = k * k, rf, rd, rf0, rd0;
            double cc = 1.0 - s * s;
            EllipticKernel.Rf (cc, 1.0 - kk * s * s, 1.0, &rf);
            EllipticKernel.Rd (cc, 1.0 - kk * s * s, 1.0, &rd);
            EllipticKernel.Rf (0.0, 1.0 - kk, 1.0, &rf0);
            EllipticKernel.Rd (0.0, 1.0 - kk, 1.0, &rd0);
            return s * rf - kk * s * s * s * rd / 3.0 + 2.0 * n * (rf0 - kk * rd0 / 3.0);
            }
        }
    }
