namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// An unbounded straight line. The direction is kept with length 1, so the parameter is the
    /// distance from Origin.
    /// </summary>
    public class Line : Curve
    {
        public Line(Vector3 origin, Vector3 direction)
        {
            Origin = origin;
            Direction = direction.GetNormalizedCopy();
        }

        public Vector3 Origin { get; private set; }

        public Vector3 Direction { get; private set; }

        public override Vector3 EvaluatePosition(double parameter)
        {
            return Origin + Direction * parameter;
        }

        public override double NearParameter(Vector3 point)
        {
            return (point - Origin) % Direction;
        }
    }
}
