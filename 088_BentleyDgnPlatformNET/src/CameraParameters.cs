/*
 * Mutable holder for a camera's position, focal length and limit; the constructor stores the three
 * values as given, and each property reads or writes its field directly.
 */
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Holds camera parameters
    /// </summary>
    public class CameraParameters
        {
        DPoint3d m_position;
        double m_focalLength;
        double m_limit;

        /// <summary> Constructor.</summary>
        public CameraParameters (DPoint3d position, double focalLength, double limit)
            {
            // Nothing is range-checked, so a zero or negative focal length or limit is kept as
            // passed.
            m_position = position;
            m_focalLength = focalLength;
            m_limit = limit;
            }

        /// <summary> Display Position</summary>
        public DPoint3d Position { get { return m_position; } set { m_position = value; } }
        /// <summary> Display FocalLength</summary>
        public double FocalLength { get { return m_focalLength; } set { m_focalLength = value; } }
        /// <summary> Display Limit</summary>
        public double Limit { get { return m_limit; } set { m_limit = value; } }

        }
    }
