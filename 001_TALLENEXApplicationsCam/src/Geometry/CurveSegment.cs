using System;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    public class CurveSegment
    {
        public CurveSegment()
        {
            Edge1 = null;
            Edge2 = null;
            Centre = null;
        }

        #region PROPERTIES

        public Edge2D Edge1 { get; set; }
        public Edge2D Edge2 { get; set; }		
		public Vector2? Centre { get; set; }

        /// <summary>
        /// The angle between the two line edges.
        /// </summary>
        public double Angle
        {
            get
            {
                double angle = 0.0;

                if (Edge1 != null && Edge2 != null)
                {
                    // We can only calculate angle for curves.
                    if (Centre != null)
                    {
                        // Both are chord directions; the angle between them is the turn at the
                        // shared vertex, in degrees.
                        Vector2 v0 = Edge2.StartVertex.Position - Edge1.StartVertex.Position;
                        Vector2 v1 = Edge2.EndVertex.Position - Edge2.StartVertex.Position;
                        v0.Normalize();
                        v1.Normalize();
                        // Acos gives NaN if the dot product drifts past ±1 or a chord has zero
                        // length; NaN then fails the < 25 test in DoSegmentsFormCurve.
                        angle = Math.Acos(v0 % v1) * 180.0 / Math.PI;
                    }
                }

                return angle;
            }
        }


        /// <summary>
        /// Radius of arc.  Straights have no radius.
        /// </summary>
        public double Radius
        {
            get
            {
                double radius = 0.0;

                if (Edge1 != null)
                {
                    if (Centre != null)
                    {
                        // Taken from Edge1's start, one of the three points the circle was fitted
                        // through.
                        radius = (Edge1.StartVertex.Position - Centre.Value).Length;
                    }
                }

                return radius;
            }
        }

		
		public double Length1
		{
			get
			{
				return (Edge1.StartVertex.Position - Edge1.EndVertex.Position).Length;
			}
		}

		public double Length2
		{
			get
			{
				return (Edge2.StartVertex.Position - Edge2.EndVertex.Position).Length;
			}
		}

        #endregion

        #region METHODS

		/// <summary>
		/// These two segments that join the ends of each line
		/// form a curve if the two lines make up a curve.
		/// 
		/// The problem here is that this mechanism treats a corner as a curve
		/// because it just depends on the centres of the circles being nearby.
		/// We need it to detect a corner as at least 25 degrees turn.
		/// </summary>
		public static bool DoSegmentsFormCurve(
			CurveSegment seg1,
			CurveSegment seg2)
		{
			// Note, to join edges into arcs we need 
			// a consistent curve.
			if (seg1.Centre != null)
			{
				// Both turns must be under 25 degrees and each chord no more than twice the other,
				// so corners and uneven steps are not joined into an arc.
				if (seg2.Centre != null &&
					seg1.Angle < 25.0 && seg2.Angle < 25.0 &&
					seg1.Length1 < 2.0 * seg1.Length2 &&
					seg1.Length2 < 2.0 * seg1.Length1 &&
					seg2.Length1 < 2.0 * seg2.Length2 &&
					seg2.Length2 < 2.0 * seg2.Length1
					)
				{
					// The fitted centres must lie less than 1 unit apart; the squared distance
					// avoids a square root.
					if ((seg1.Centre.Value - seg2.Centre.Value).LengthSquared() < 1.0)
					{
						return true;
					}
				}
			}
			return false;
		}
		
        #endregion
    }
}
