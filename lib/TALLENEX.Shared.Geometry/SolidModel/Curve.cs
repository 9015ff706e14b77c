namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// The unbounded curve an edge lies on; the edge's vertices trim it.
    /// </summary>
    public abstract class Curve
    {
        public abstract Vector3 EvaluatePosition(double parameter);

        /// <summary>
        /// Parameter of the curve point nearest to the given point.
        /// </summary>
        public abstract double NearParameter(Vector3 point);
    }
}
