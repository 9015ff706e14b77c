namespace Bentley.GeometryNET
    {
    /// <summary>
    /// A DClothoid2d is a planar Clothoid (also sometimes called Euler-type) curve. The curvature of this spiral 
    /// is a linear function of the arc length of the curve.
    /// </summary>
    public class DClothoid2d : DSpiral2d
        {

        public DClothoid2d ()
            {

            }
        /// <summary>
        /// Evaluate the local angle function.
        /// </summary>
        /// <param name="u">Fractional distance along transition from 0 to 1.</param>
        /// <returns> 0 at u = 0, 1/8 at u = 1/2, 1/2 at u = 1 </returns>
        public override double FractionToLocalAngleFunction (double u)
            {
            // Integral of the linear curvature shape, so the angle grows quadratically in
            // fraction.
            return u * u * 0.5;
            }

        public override double FractionToCurvatureFunction (double u)
            {
            return u;
            }

        public override double FractionToCurvatureFunctionDerivative (double u)
            {
            return 1.0;
            }


        }

    }
