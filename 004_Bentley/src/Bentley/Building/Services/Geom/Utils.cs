namespace Bentley.Building.Services.Geom
{
    public class Utils
    {
        /// <summary>
        /// Absolute coordinate tolerance: points nearer than this are one point, and a vertex nearer
        /// than this to a plane lies on it.
        /// </summary>
        public const double AbsTol = 1.0e-6;
    }
}
