/*
 * Holds one outline point with the radius that AlsavanShapeData writes alongside it.
 */
namespace ObteVel.EntityClasses
{
    public class AlsavanShapePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
    }
}
