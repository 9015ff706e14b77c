/*
 * Stores an integer box as per-axis minimum and maximum plus an arc-centre flag, and prints only
 * the two corner triples.
 */
namespace welvaLix.PC.Shape.Graphics
{
    public struct Bounds
    {
        public int minX;
        public int maxX;
        public int minY;
        public int maxY;
        public int minZ;
        public int maxZ;
        public bool excludeArcCenter;

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2}) - ({3}, {4}, {5})", minX, minY, minZ, maxX, maxY, maxZ);
        }
    }
}
