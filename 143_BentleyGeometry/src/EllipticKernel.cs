using System;

namespace Bentley.Geometry
  {
  //!! Carlson's kernel functions for incomplete elliptic integrals.
  /*
  NOTES:  These validate the input as being potentially valid arguments to the Carlson functions.
  */
  internal struct EllipticKernel
  {
  /// <summary>
  /// Arguments whose pairwise sums fall below this bound are rejected, since the iteration divides
  /// by their mean and would underflow.
  /// </summary>
  public static double Rf_TINY = 1.5e-38;
  /// <summary>
  /// Upper bound on each argument, chosen so the sums and products inside the loop stay finite.
  /// </summary>
  public static double Rf_BIG = 3e37;
  public static double Rf_div3 = 1.0 / 3.0;
  public static double Rf_div24 = 1.0 / 24.0;
  public static double Rf_div10 = 1.0 / 10.0;
  public static double Rf_3div44 = 0.068181818181818181818;
  public static double Rf_div14 = 1.0 / 14.0;
  /// <summary>
  /// Loop stops once every relative deviation from the mean is within this bound; the fifth-order
  /// series after the loop then finishes the value.
  /// </summary>
  public static double Rf_ERRTOL = 0.0005;

  /// <summary>
  /// Return codes; on BadInput the result has already been set to 0.0.
  /// </summary>
  public static int BadInput = -2;
  public static int Success = 0;

  /// <summary>
  /// Holds the number of reduction passes made by the most recent call; shared by all callers.
  /// </summary>
  public static int Rf_count = 0;
  public static unsafe int Rf(
      // inputs
      double   x,
      double   y,
      double   z,
      // outputs
      double   *result
      )
      {
      double       alamb, ave, recip, delx, dely, delz, e2, e3, sqrtx, sqrty, sqrtz, xt, yt, zt;
      *result = 0.0;

      // Negative arguments are rejected, so every square root below is real.
      if (x < 0 || y < 0 || z < 0)
          return BadInput;

      // At most one argument may be zero; two zeros make the mean tend to zero and the reciprocal
      // blow up.
      if (x + y < Rf_TINY || 
        x + z < Rf_TINY || 
        y + z < Rf_TINY)
          return BadInput;

      if (x > Rf_BIG || y > Rf_BIG || z > Rf_BIG)
          return BadInput;

      xt = x;
      yt = y;        zt = z;

      Rf_count = 0;
      while (true)
          {
          Rf_count++;
          sqrtx = Math.Sqrt(xt);
          sqrty = Math.Sqrt(yt);
          sqrtz = Math.Sqrt(zt);
          // Each pass replaces every argument by (arg + lambda) / 4, which leaves the integral
          // unchanged and pulls the three values together.
          alamb = sqrtx * (sqrty + sqrtz) + sqrty * sqrtz;
          xt = (alamb + xt) * 0.25;
          yt = (alamb + yt) * 0.25;
          zt = (alamb + zt) * 0.25;
          ave = Rf_div3 * (zt + yt + xt);
          recip = 1.0 / ave;
          delx = (ave - xt) * recip;
          dely = (ave - yt) * recip;
          delz = (ave - zt) * recip;
          if (Math.Abs(delx) <= Rf_ERRTOL && Math.Abs(dely) <= Rf_ERRTOL && Math.Abs(delz) <= Rf_ERRTOL)
              break;
          }

      // Elementary symmetric terms of the deviations; the deviations sum to zero, so only e2 and
      // e3 are needed.
      e2 = dely * delx - delz*delz;
      e3 = delz * dely*delx;
      // note: C# throws away intermediate precision differently from C; the expression
      // *result = (1.0 + a5 + e3 / 14) / Math.Sqrt(ave); can result in a value of rf slightly greater than 1 because 1+e3/14 gets rounded up.
      // therefore we write the calculation in steps and force use of the precise value of e3/14 in the last factor. 
      double x0, x1, x2;
      x2 = Rf_div24 * e2;
      x1 = x2 - Rf_div10;
      x0 = (x1 - Rf_3div44 * e3) * e2;
      *result = (Rf_div14 * e3 + x0+ 1.0) / Math.Sqrt(ave);

      return Success;
      }

  public static double Rd_TINY = 1e-25;
  public static double Rd_BIG = 4.5e21;
  public static double Rd_3div14 = 3.0 / 14.0;
  public static double Rd_div6 = 1.0 / 6.0;
  public static double Rd_9div22 = 9.0 / 22.0;
  public static double Rd_3div26 = 3.0 / 26.0;
  public static double Rd_9div88 = 9.0 / 88.0;
  public static double Rd_9div52 = 9.0 / 52.0;
  public static double Rd_ERRTOL = 1e-3;

  public static int Rd_count = 0;
  public static unsafe int Rd(
      // inputs
      double   x,
      double   y,
      double   z,
      // outputs
      double   *result
      )
      {
      double        alamb, ave, recip, delx, dely, delz, ea, eb, ec, ed, ef, sqrtx, sqrty, sqrtz, sum, fac, xt, yt, zt;
      double       a,b,g,h,i,v,x0;
      *result = 0.0;
      if (x < 0.0 || y < 0.0 || z < 0.0 )
          return BadInput;

      // These range checks reuse the Rf bounds rather than the Rd ones.
      if (x + y < Rf_TINY || 
        x + z < Rf_TINY || 
        y + z < Rf_TINY)
          return BadInput;

      if (x > Rf_BIG || y > Rf_BIG || z > Rf_BIG)
          return BadInput;

      xt = x;
      yt = y;        zt = z;
      sum = ave = 0.0;
      fac = 1.0;

      Rd_count = 0;
      while (true)
          {
          Rd_count++;

	      sqrtx = Math.Sqrt(xt);
	      sqrty = Math.Sqrt(yt);
	      sqrtz = Math.Sqrt(zt);
	      alamb = sqrtx * (sqrty + sqrtz) + sqrty * sqrtz;
	      // The z term of each pass goes into sum, weighted by fac, which is quartered every pass.
	      ave = alamb + zt;
	      sum = fac / (ave * sqrtz) + sum;
	      fac *= 0.25;
	      xt = (alamb + xt) * 0.25;
	      yt = (alamb + yt) * 0.25;
	      zt = ave * 0.25;

	      // The mean gives z a weight of 3 out of 5, because z plays a distinct role in Rd.
	      ave = (zt * 3.0 + yt + xt) * 0.2;
	      recip = 1.0 / ave;
	      delx = (ave - xt) * recip;
	      dely = (ave - yt) * recip;
	      delz = (ave - zt) * recip;
	      if (Math.Abs(delx) <= Rd_ERRTOL && Math.Abs(dely) <= Rd_ERRTOL && Math.Abs(delz) <= Rd_ERRTOL)
	          break;
          }

      ea = delx * dely;
      eb = delz * delz;
      ec = ea - eb;
      ef = ea - eb * 6.0;

      ed = ec * 2.0 + ef;
      // The following steps avoid certain rounding behaviors of C# that lead to incorrect magnitude relationships in the end. 
      a = Rd_9div88 * ef;
      b = a - Rd_3div14;
      v = (b - Rd_9div52 * ed * delz) * ef;
      g = Rd_3div26 * ea * delz;
      h = (g - Rd_9div22 * ec) * delz;
      i = (Rd_div6 * ed + h) * delz;
      x0 = (i + v + 1.0) * fac / (Math.Sqrt(ave) * ave);
      *result = x0 + 3.0 * sum;
      return Success;
      }

  }
}
