using System;

namespace Bentley.Geometry
  {
  /// <summary>
  /// Context for evaluating distance functions of an elliptic arc.
  /// </summary>
  public struct ArcLengthContext
  {
  // caller supplied raw data . . 
  double a;
  double b;
  double mu;
  // primary functions of arc parameter
  double k;
  double alpha0;
  double alpha1;
  double piOver2;
  /// <summary>
  /// Constructor.
  /// </summary>
  public ArcLengthContext (int dummy) : this ()
      {
      piOver2 = Math.Atan (1.0) * 2.0;
      }
  /// <summary>
  /// Setup arguments for length functions on an elliptic arc.
  /// </summary>
  /// <param name="bb">semi-axis in "y" direction</param>
  /// <param name="aa">semi-axis in "x" direction (i.e. primary semi-axis in xy plane)</param>
  /// <param name="startRadians">start angle, measured from continuation of primary semi-major axis in y direction.</param>
  /// <param name="sweepRadians">sweep angle.</param>
  public bool Setup (double bb, double aa, double startRadians, double sweepRadians)
      {
      // A degenerate ellipse with both semi-axes zero is rejected; a single zero axis is still
      // accepted.
      if (aa == 0.0 && bb == 0.0)
          return false;
      aa = Math.Abs (aa);
      bb = Math.Abs (bb);
      // A negative sweep is mirrored, so that alpha1 is never less than alpha0.
      if (sweepRadians < 0.0)
          {
          startRadians = - startRadians;
          sweepRadians = - sweepRadians;
          }

      // normalize to make the major axis the a axis.
      if (aa >= bb)
          {
          a = aa;
          b = bb;
          // mu is the minor-to-major ratio, always in [0, 1], so k below is real. Example: axes 3
          // and 5 give mu 0.6 and k 0.8.
          mu = bb / aa;
          alpha0 = startRadians;
          }
      else
          {
          a = bb;
          b = aa;
          mu = aa / bb;
          // rotate into the new coordinate system ..
          alpha0 = startRadians - piOver2;
          }
      alpha1 = alpha0 + sweepRadians;
      double q = mu;
      k = Math.Sqrt (1.0 - q * q);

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
      // A flat ellipse (mu 0) runs along a line and back: E(phi,1) = sin phi, E(pi/2,1) = 1.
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
