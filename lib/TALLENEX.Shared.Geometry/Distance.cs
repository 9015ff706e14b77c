using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Shared.Geometry
{
    public static class Distance
    {
        /// <summary>
        /// Shortest distance between two unbounded lines; parallel lines give their spacing.
        /// </summary>
        public static double LineToLine(Line lineA, Line lineB)
        {
            Vector3 offset = lineB.Origin - lineA.Origin;
            Vector3 normal = Vector3.Cross(lineA.Direction, lineB.Direction);
            if (normal.Length < 1e-12)
                return Vector3.Cross(offset, lineA.Direction).Length;
            return System.Math.Abs(offset % normal) / normal.Length;
        }
    }
}
