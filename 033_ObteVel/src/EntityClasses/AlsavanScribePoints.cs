/*
 * Holds one X, Y point of a scribe path on a face.
 */
namespace ObteVel.EntityClasses
{
    public class AlsavanScribePoints
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
