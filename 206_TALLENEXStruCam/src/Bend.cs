/*
 * Serializable bend description: an axis from start to end vector, a bend angle, and an optional
 * radius.
 */
using System;
using TALLENEX.StruCam.Utility;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.StruCam
{
    [Serializable]
    public class Bend
    {
        public Bend()
        {
            this.BendAxisStart = this.BendAxisEnd = Vector2.Zero;
            this.BendAngle = 0;
            // A null radius means none was given, while the angle starts at zero.
            this.BendRadius = null;
        }

        public Vector2 BendAxisStart { get; set; }
        public Vector2 BendAxisEnd { get; set; }
        public double BendAngle { get; set; }
        public double? BendRadius { get; set; }

    }
}
