/*
 * Supplies the integrand for Bezier arc length. Each Eval call gets the curve's first derivative
 * at parameter f through Bezier.TryEvaluate and returns its magnitude, either in full xyz or in xy
 * only. Integrating this speed over the parameter range gives the curve length.
 */
using System.Runtime.InteropServices;
namespace Bentley.GeometryNET
{
    internal class BezierLengthIntegrand : IScalarFunction
        {
        DPoint4d[] mBezierPoints;
        int mOrder;
        DPoint4d[] mEvalPoints;
        bool mXYOnly;
        public BezierLengthIntegrand(DPoint4d[] points, int order, [MarshalAs(UnmanagedType.U1)] bool xyOnly)
            {
            mBezierPoints = points;
            mOrder = order;
            mEvalPoints = new DPoint4d[order];
            mXYOnly = xyOnly;
            }

        public virtual double
        Eval (double f)
            {
            DVector3d dPt_df;
            DVector3d ddPt_ddf;
            DPoint3d cartesianPoint;
            Bezier.TryEvaluate(mBezierPoints, mOrder, f, out cartesianPoint, out dPt_df, out ddPt_ddf);
            double dValueDdDf;
            if (mXYOnly)
                dValueDdDf = dPt_df.MagnitudeXY;
            else
                dValueDdDf = dPt_df.Magnitude;
            return dValueDdDf;
            }
        }
}
