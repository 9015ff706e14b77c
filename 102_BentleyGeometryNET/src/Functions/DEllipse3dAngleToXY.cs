/*
 * Exposes the xy projection of a DEllipse3d as a function of one angle in radians, the form the
 * two-curve difference evaluator in the solvers pairs. EvaluateRToRRD returns the x and y of the
 * point and of its angle derivative. EvaluateRToRR returns only the point. z is ignored, and both
 * always return true.
 */
namespace Bentley.GeometryNET.Functions
    {
    /// <summary>
    /// Implementation of IRToRRD for the xy parts of an ellipse
    /// </summary>
    public class DEllipse3dAngleToXY : IRToRRD
        {
        private DEllipse3d mEllipse;

        public DEllipse3dAngleToXY(ref DEllipse3d ellipse)
            {
            mEllipse = ellipse;
            }
        public virtual bool EvaluateRToRRD (double u, out double f0, out double f1, out double dfdu, out double dfdv)
            {
            DVector3d df;
            DPoint3d f;

            Angle theta = Angle.FromRadians(u);
            f = mEllipse.PointAtAngle(theta, out df);
            f0 = f.x;
            f1 = f.y;
            dfdu = df.x;
            dfdv = df.y;
            return true;
            }

        public virtual bool EvaluateRToRR (double u, out double f0, out double f1)
            {
            DPoint3d f;
            Angle theta = Angle.FromRadians(u);
            f = mEllipse.PointAtAngle(theta);
            f0 = f.x;
            f1 = f.y;
            return true;
            }
        }
    }
