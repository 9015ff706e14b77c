/*
 * Holds a drawing context as public fields: x and z axis vectors, an origin, a delta point, a
 * distance, an angle and an integer bit set of flags.
 */
using Bentley.GeometryNET;

namespace Bentley.ModelingFramework.MicrostationTools
{
    public class AccudrawContext
    {
        /// <summary>
        /// Copies each field from another context; a null context throws NullReferenceException on
        /// the first field read.
        /// </summary>
        public AccudrawContext(AccudrawContext context)
        {
            this.m_xVect = context.m_xVect;
            this.m_zVect = context.m_zVect;
            this.m_origin = context.m_origin;
            this.m_flags = context.m_flags;
            this.m_delta = context.m_delta;
            this.m_distance = context.m_distance;
            this.m_angle = context.m_angle;
        }

        /// <summary>
        /// Starts with the world X and Z unit axes, and origin and delta stay at their default
        /// values.
        /// </summary>
        public AccudrawContext()
        {
            this.m_xVect = Bentley.GeometryNET.DVector3d.FromXYZ(1, 0, 0);
            this.m_zVect = Bentley.GeometryNET.DVector3d.FromXYZ(0, 0, 1);
            this.m_flags = 0;
            this.m_distance = 0;
            this.m_angle = 0;
        }
        /// <summary>
        /// Sets bits with OR, so adding the same flag twice changes nothing; for example, adding 1
        /// and then 4 gives 5.
        /// </summary>
        public void AddFlag(int flag)
        {
            m_flags |= flag;
        }
        public DVector3d m_xVect;
        public DVector3d m_zVect;
        public DPoint3d m_origin;
        public int m_flags;
        public DPoint3d m_delta;
        public double m_distance;
        public double m_angle;
    }

}
