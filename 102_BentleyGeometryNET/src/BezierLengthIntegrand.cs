/*
 * Supplies the speed of a Bezier curve at one parameter value, so that integrating Eval over a
 * parameter interval gives arc length. It works as an IScalarFunction that an integrator calls
 * repeatedly. The points, order and xy flag are fixed at construction.
 */
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Accumulator for integration of the length of a Bezier curve
    /// </summary>
    internal class BezierLengthIntegrand : IScalarFunction
        {
        private DPoint4d[] mBezierPoints;
        private int mOrder;
        private DPoint4d[] mEvalPoints;
        private bool mXYOnly;

        public BezierLengthIntegrand(DPoint4d[] points, int order, [MarshalAs (UnmanagedType.U1)]bool xyOnly)
            {
            mBezierPoints = points;
            mOrder = order;
            mEvalPoints = new DPoint4d [order];
            mXYOnly = xyOnly;
            }

        public virtual double Eval(double f)
            {
            double  a;
            DVector3d  df, ddf;
            DPoint3d  xyz;

            xyz = new DPoint3d ();
            df = new DVector3d ();
            ddf = new DVector3d();
            Bezier.TryEvaluate (mBezierPoints, mOrder, f, out xyz, out df, out ddf);
            // With the xy flag set, the z part of the first derivative is left out of the speed,
            // which measures length in the xy plane.
            if (mXYOnly)
                a = df.MagnitudeXY;
            else
                a = df.Magnitude;
            return a;
            }
        }
    }
