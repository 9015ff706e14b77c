using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace Bentley.Geometry 
    {
public struct EllipticIntegrals
    {
/* ====================================================================+
|                                                                       |
|   Description:                                                        |
|           Evaluate arclength integrals for an ellipse, and use        |
|       it to evaluate the inverse mapping from arclength to            |
|       ellipse radian angle.                                           |
|                                                                       |
|       Solutions are evaluated numerically, to tolerance.              |
|                                                                       |
+==================================================================== */

      static public double ArcLength 
(
double                        a,            /* x axis sweep */
double                        b,            /* y axis sweep */
double                        startRadians, /* start angle */
double                        sweepRadians  /* sweep angle */
)
{
ArcLengthContext contextBuffer = new ArcLengthContext (0);
ArcLengthContext context = contextBuffer;
return    context.Setup(a,b,startRadians,sweepRadians) ? context.go () : 0.0;
}

/******************************************************************************
*
*  purpose: Given arc length and initial radians, find new radians.
*
******************************************************************************/
      static public double InverseArcLength
(
double   a,             /* x axis sweep */
double   b,             /* y axis sweep */
double   startRadians,  /* radians for start of arc  */
double   distance       /* length of arc*/
)
{
double    pi;
double    sweepRadians, newRadians, delta;
double    b2, a2;
double    localRadians;
double    cycle, baseLength, count, totalsweep;
double    globalRadians, cg, sg, ds;
int       search;
double    theta;
int       done;

/* avoid possible 0/0 condition */
if (distance == 0.0)
    return (0.0);

if (distance  <  0.0)
    {
    // A negative distance is solved as a positive one from the mirrored start angle, and the
    // resulting angle is negated back.
    return (-InverseArcLength (a, b, -startRadians, -distance));
    }

pi          = Math.Atan (1.0) * 4.0;

/* compute full cycle increments */
sweepRadians = 0.0;
// The length of a half turn starting at zero; half-turn spans of an ellipse all have the same
// length, so whole multiples of it can be skipped before the search.
cycle = ArcLength (a, b, sweepRadians, pi);
count = 0.0;

// A zero-length cycle, as when both axes are zero, ends the search and returns 0.
if (!Geometry.SafeDivide (out count, distance, cycle, 0.0))
    return 0.0;
// With a cycle of 10 and a distance of 25, count is 2, so delta is 5 and the search starts at 2*pi
// past the start angle.
count = (int) Math.Floor (count);

baseLength = count * cycle;
delta = distance - baseLength;
totalsweep = count * pi;
newRadians  = totalsweep + startRadians;

/* initial guess */
localRadians = delta / cycle * pi;

search = 0;

/* don't do a Newton Raphson subdivide - instead
    go straight to Newton's method */
a2 = a * a;
b2 = b * b;
    // The loop runs at most Module1.ak times.
    for (done = 0; search < Module1.ak;)
        {
        search = search + 1;
        theta    = ArcLength (a, b, newRadians, localRadians) - delta;
        globalRadians  = localRadians + newRadians;
        cg       = Math.Cos (globalRadians);
        sg       = Math.Sin (globalRadians);
        if (
            !Geometry.SafeDivide
                (
                out ds,
                theta,
                Math.Sqrt (cg * cg * b2 + sg * sg * a2),
                0.0
                )
            )
            {
            return 0.0;
            }
        localRadians  -= ds;
        if (Math.Abs (ds) < 1.0e-12)
            {
            done++;
            // Two small steps in a row are required before returning; any larger step resets the
            // count.
            if (done == 2)
                {
                return (newRadians + localRadians);
                }
            }
        else
            {
            done = 0;
            }
        }
/* didn't converge - return the last estimate */
    return ((localRadians + newRadians));
}

static public double RadiusOfCurvature 
(
double   a,             /* x axis sweep */
double   b,             /* y axis sweep */
double   radians        /* radians for start of arc  */
)
{
    double dx, dy, radius;
    dy = -Math.Sin (radians) * a;
    dx =  Math.Cos (radians) * b;

    radius = Math.Sqrt (dx * dx + dy * dy);
    // Zero a or b divides by zero here.
    return radius * radius * radius / (a * b);
}

[return: MarshalAs(UnmanagedType.U1)]
static public bool TryInverseRadiusOfCurvature
(
ref double returnRadians,
double a,
double b,
double rho
)
  {
  double k,delta;
  double t = 0.0;
  a = Math.Abs (a);
  b = Math.Abs (b);
  
  // With the axes swapped, the angle is measured from the other axis, so the result is pi/2 minus
  // the swapped answer.
  if (a < b)
    {
    bool stat =  TryInverseRadiusOfCurvature
        (
        ref t,
        b, a, rho
        );
    returnRadians = Math.Atan (1.0) * 2.0 - t;
    return    stat;
    }
    
  // The cube root of rho*a*b, so k*k lies between a*a and b*b when rho lies within the ellipse's
  // range of curvature radii.
  k = Math.Pow (Math.Abs (rho) * a * b, 1.0 / 3.0);
  double k2 = k*k;
  double a2 = a * a;
  double errorA = k2 - a2;

  double b2 = b * b;
  double errorB = k2 - b2;

  
  delta = b2 - a2;

  double deltaAbs = Math.Abs (delta);
  double errorAAbs = Math.Abs (errorA);
  double errorBAbs = Math.Abs (errorB);
  
  returnRadians = Math.Atan2 (Math.Sqrt (errorBAbs), Math.Sqrt (errorAAbs));
  
      
  // True only when k*k falls between a*a and b*b; the angle is still written when this is false.
  return      delta * errorA >= 0.0 
        &&    delta * errorB <= 0.0 
        &&    errorAAbs <= deltaAbs 
        &&    errorBAbs <= deltaAbs 
        ? true : false;
  }
    }
}
