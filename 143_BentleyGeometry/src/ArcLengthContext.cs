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

  }
  }
