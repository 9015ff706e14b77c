using System;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// <em>BentleyMetadata usage=internal</em>
    /// </summary>
    internal struct EllipticKernel
    {
        // Execution status codes.
        public static int Success = 0;         // normal completion.
        public static int BadInput = -2;        // input not valid.

        // Floating point values used in computations.
        static public double Rf_TINY = 1.5e-38;
        static public double Rf_BIG = 3.0e37;
        static public double Rf_div3 = 1.0 / 3.0;
        static public double Rf_div24 = 1.0 / 24.0;
        static public double Rf_div10 = 1.0 / 10.0;
        static public double Rf_3div44 = 3.0 / 44.0;
        static public double Rf_div14 = 1.0 / 14.0;
        /// <summary>
        /// Stopping tolerance on the relative spread; the fifth-order series then leaves an error
        /// on the order of float precision.
        /// </summary>
        static public double Rf_ERRTOL = 0.0005;    // good for 'float'

        static public double Rd_TINY = 1.0e-25;
        static public double Rd_BIG = 4.5e21;
        static public double Rd_3div14 = 3.0 / 14.0;
        static public double Rd_div6 = 1.0 / 6.0;
        static public double Rd_9div22 = 9.0 / 22.0;
        static public double Rd_3div26 = 3.0 / 26.0;
        static public double Rd_9div88 = 9.0 / 88.0;
        static public double Rd_9div52 = 9.0 / 52.0;
        static public double Rd_ERRTOL = 0.001;    // good for 'float'

        /// <summary>
        /// Computes Carlson's elliptic integral of the first kind, RF(x,y,z).
        /// </summary>
        /// <param name="x">First argument of symmetric function RF.</param>
        /// <param name="y">Second argument of symmetric function RF.</param>
        /// <param name="z">Third argument of symmetric function RF.</param>
        /// <param name="result">Result of the operation.</param>
        /// <returns>-2 if the input values are invalid.</returns>

        unsafe public static int Rf(double x, double y, double z, double * result)
        {
            double A, X, Y, Z, E2, E3, sqx, sqy, sqz, XYZ;
            double lamb, delx, dely, delz, delm;
            double E23, E232, E23_E2;

            *result = 0;
            if (x < 0.0 || y < 0.0 || z < 0.0)
                return BadInput;

            // At most one argument may be zero; two zeros make the integral diverge.
            if (x + y < Rf_TINY || x + z < Rf_TINY || y + z < Rf_TINY)
                return BadInput;

            // Upper bound keeps the products in lamb from overflowing.
            if (x > Rf_BIG || y > Rf_BIG || z > Rf_BIG)
                return BadInput;

            X = x;
            Y = y;
            Z = z;

            // Rf_count and Rd_count are shared statics, so concurrent callers overwrite each
            // other's counts.
            Rf_count = 0;            // count number of iterations
            do
            {
                Rf_count++;
                sqx = Math.Sqrt(X);
                sqy = Math.Sqrt(Y);
                sqz = Math.Sqrt(Z);
                lamb = sqx * (sqy + sqz) + sqy * sqz;
                // Duplication step: each argument becomes (arg+lamb)/4, which preserves RF and
                // pulls X, Y and Z toward a common value, so the loop always terminates for valid
                // inputs.
                X = (lamb + X) * 0.25;
                Y = (lamb + Y) * 0.25;
                Z = (lamb + Z) * 0.25;
                A = Rf_div3 * (X + Y + Z);
                XYZ = 1.0 / A;
                // Relative deviations from the mean; the loop stops once all three are within
                // ERRTOL. Example: X=1, Y=1, Z=4 gives A=2, so delx=dely=0.5 and delz=-1.
                delx = (A - X) * XYZ;
                dely = (A - Y) * XYZ;
                delz = (A - Z) * XYZ;
            }
            while (Math.Abs(delx) > Rf_ERRTOL || Math.Abs(dely) > Rf_ERRTOL || Math.Abs(delz) > Rf_ERRTOL);

            // Uses delx+dely+delz=0, so E2 = delx*dely - delz^2 and E3 = delx*dely*delz are the
            // symmetric terms of the series 1 - E2/10 + E2^2/24 - 3*E2*E3/44 + E3/14.
            delm = dely * delx;
            E2 = delm - delz * delz;
            E3 = delm * delz;
            E23 = Rf_div24 * E2;
            E232 = E23 - Rf_div10;
            E23_E2 = E232 - Rf_3div44 * E3;
            delm = E23_E2 * E2 + 1.0;
            *result = (Rf_div14 * E3 + delm) / Math.Sqrt(A);

            return Success;

        }

        static public int Rf_count = 0;
        static public int Rd_count = 0;
        // Computes incomplete elliptic integral of the first kind,
        //   RF (x,y,z) = (1/2)integral from 0 to infinity:
        //                               -1/2     -1/2     -1/2
        //                     (1/2)(t+x)    (t+y)    (t+z)    dt.
        /// <summary>
        /// Computes incomplete elliptic integral of the first kind.
        /// Error code is -2 if one of the input pairs is (0,0).
        /// All variables must be  >= 0.
        /// Results are good to at least 'float' precision.
        /// </summary>
        /// <param name="x">First parameter.</param>
        /// <param name="y">Second parameter.</param>
        /// <param name="z">Third parameter.</param>
        /// <param name="result">Result of computation.</param>
        /// <returns>-2 if parameters are invalid otherwise 0.</returns>
        unsafe public static int Rf(double x, double y, double z, float * result)
        {
            double d;
            int status;

            // The double result is narrowed to float; the status passes through unchanged.
            status = Rf (x, y, z, &d);
            *result = (float)d;
            return status;
        }

        /// <summary>
        /// Computes Carlson's degenerate form of the elliptic integral of the second kind, RD(x,y,z).
        /// </summary>
        /// <param name="x">First argument of symmetric function RD.</param>
        /// <param name="y">Second argument of symmetric function RD.</param>
        /// <param name="z">Third argument of symmetric function RD.</param>
        /// <param name="result">Result of the operation.</param>
        /// <returns>-2 if the input values are invalid.</returns>
        unsafe public static int Rd(double x, double y, double z, double * result)
        {
            double lamb, delx, dely, delz, A, X, Y, Z, sqx, sqy, sqz, XYZ,
            E2, E3, E4, E5, XY_Z, XY, sqs, sum, fac, pwr4;

            *result = 0;
            if (x < 0.0 || y < 0.0 || z < 0.0)
                return BadInput;

            // Rd reuses the Rf limits instead of its own Rd_TINY and Rd_BIG.
            if (x + y < Rf_TINY || x + z < Rf_TINY || y + z < Rf_TINY)
                return BadInput;

            if (x > Rf_BIG || y > Rf_BIG || z > Rf_BIG)
                return BadInput;

            X = x;
            Y = y;
            Z = z;
            fac = 1.0;
            sum = 0.0;

            Rd_count = 0;     // Count number of iterations
            do
            {
                Rd_count++;
                sqx = Math.Sqrt(X);
                sqy = Math.Sqrt(Y);
                sqz = Math.Sqrt(Z);
                lamb = sqx * (sqy + sqz) + sqy * sqz;
                sqs = Z + lamb;
                // Each pass adds the z-singular part 1/(sqrt(Z)(Z+lamb)) weighted by 4^-k; Z must
                // be read before it is replaced by sqs/4.
                sum = fac / (sqs * sqz) + sum;
                fac = fac * 0.25;
                X = (lamb + X) * 0.25;
                Y = (lamb + Y) * 0.25;
                Z = sqs * 0.25;
                // RD weights Z three times, so its mean is (X+Y+3Z)/5, not the plain average used
                // by Rf.
                A = (Y + X + 3.0 * Z) * 0.2;
                XYZ = 1.0 / A;
                delx = (A - X) * XYZ;
                dely = (A - Y) * XYZ;
                delz = (A - Z) * XYZ;
            }
            while (Math.Abs(delx) > Rd_ERRTOL ||
                Math.Abs(dely) > Rd_ERRTOL || Math.Abs(delz) > Rd_ERRTOL);

            XY = dely * delx;
            pwr4 = delz * delz;
            E2 = XY - pwr4;
            XY_Z = XY - 6.0 * pwr4;
            E3 = XY_Z + E2 + E2;
            E4 = ((Rd_9div88 * XY_Z - Rd_3div14) - Rd_9div52 * delz * E3) * XY_Z;
            E5 = (Rd_div6 * E3 + (Rd_3div26 * delz * XY - Rd_9div22 * E2) * delz) * delz;
            *result = (E4 + 1.0 + E5) * fac / (Math.Sqrt(A) * A) + sum * 3.0;

            return Success;
        }

    }
}
