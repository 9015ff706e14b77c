namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// The plane of points p with Normal % p + Distance = 0. The normal is stored with length 1,
    /// so Normal % p + Distance is the signed distance of p from the plane.
    /// </summary>
    public partial class Plane : Surface
    {
        public Plane(Vector3 normal, double distance)
        {
            double length = normal.Length;
            Normal = normal / length;
            Distance = distance / length;
        }

        public Vector3 Normal { get; private set; }

        public double Distance { get; private set; }
    }
}
