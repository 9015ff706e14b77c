/*
 * A mutable 3D position whose X, Y and Z can be set; the parameterless constructor leaves all
 * three at zero.
 */
using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A 3D position.
    /// </summary>
    [Serializable]
    public class Triple
    {
        public Triple()
        {
        }

        public Triple(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
