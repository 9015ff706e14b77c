/*
 * Supplies the integrand for Bezier arc length: at a parameter value it evaluates the curve's
 * first derivative from the stored control points and order, and returns that vector's length,
 * with or without z.
 */
using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.Geometry {
internal class BezierLengthIntegrand : IScalarFunction
    {
    DPoint4d[] mBezierPoints;
    int mOrder;
    DPoint4d[] mEvalPoints;
bool mXYOnly;
    public BezierLengthIntegrand (DPoint4d[] points,
            int order, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool xyOnly)
        {
        mBezierPoints = points;
        mOrder        = order;
        mEvalPoints   = new DPoint4d[order];
        mXYOnly       = xyOnly;
        }

    public virtual double Eval (double f)
            {
            double result;
            DVector3d    dX, ddX;
DPoint3d pt = new DPoint3d ();
            dX = new DVector3d ();
            ddX = new DVector3d ();
            Bezier.TryEvaluate (mBezierPoints, mOrder, f, out pt, out dX, out ddX);
            // In xy-only mode the z component is dropped, so integrating this speed gives the
            // length of the curve's projection onto the xy plane.
            if (mXYOnly)
                result = dX.MagnitudeXY;
            else
                result = dX.Magnitude;
            return result;
            }
}
}
