using System;
using System.Linq;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Yaw, pitch and roll angles.
    /// </summary>
    public struct YPRAngles
        {
        private Angle m_yaw;
        private Angle m_pitch;
        private Angle m_roll;

        /// <summary>
        /// Construct from yaw, pitch and roll angles.
        /// </summary>
        public YPRAngles (Angle yaw, Angle pitch, Angle roll)
            {
            m_yaw = yaw;
            m_pitch = pitch;
            m_roll = roll;
            }

        /// <summary>Yaw angle.</summary>
        public Angle Yaw
            {
            get { return m_yaw; }
            set { m_yaw = value; }
            }

        /// <summary>Pitch angle.</summary>
        public Angle Pitch
            {
            get { return m_pitch; }
            set { m_pitch = value; }
            }

        /// <summary>Roll angle.</summary>
        public Angle Roll
            {
            get { return m_roll; }
            set { m_roll = value; }
            }

        /// <summary>
        /// Construct from angles in degrees.
        /// </summary>
        public static YPRAngles FromDegrees (double yaw, double pitch, double roll)
            {
            return new YPRAngles (Angle.FromDegrees (yaw), Angle.FromDegrees (pitch), Angle.FromDegrees (roll));
            }

        /// <summary>
        /// Construct from angles in radians.
        /// </summary>
        public static YPRAngles FromRadians (double yaw, double pitch, double roll)
            {
            return new YPRAngles (Angle.FromRadians (yaw), Angle.FromRadians (pitch), Angle.FromRadians (roll));
            }

        /// <summary>
        /// Largest absolute value of the three angles, in radians.
        /// </summary>
        public double MaxAbsRadians ()
            {
            return Math.Max (Math.Abs (m_yaw.Radians), Math.Max (Math.Abs (m_pitch.Radians), Math.Abs (m_roll.Radians)));
            }

        /// <summary>
        /// Compute the angles of a normalized rotation matrix.
        /// Of the two possible solutions, the one with the smaller largest angle is returned.
        /// </summary>
        public static YPRAngles FromNormalizedMatrix (DMatrix3d matrix)
            {
            // The pitch is read from the z row: its x entry gives the sine and the length of the
            // other two entries gives the magnitude of the cosine.
            double zx = matrix.coffzx;
            double zyzzMagnitude = Math.Sqrt (matrix.coffzy * matrix.coffzy + matrix.coffzz * matrix.coffzz);
            Angle pitchA = Angle.Atan2 (zx, zyzzMagnitude);
            // Second solution uses a negative cosine, giving pitch pi minus pitchA.
            Angle pitchB = Angle.Atan2 (zx, -zyzzMagnitude);
            // Near gimbal lock yaw and roll cannot be separated, so roll is fixed at zero and all
            // rotation goes into yaw.
            if (zyzzMagnitude < Geometry.SmallAngle)
                return new YPRAngles (Angle.Atan2 (-matrix.coffxy, matrix.coffyy), pitchA, Angle.Zero);

            Angle yawA = Angle.Atan2 (matrix.coffyx, matrix.coffxx);
            Angle rollA = Angle.Atan2 (matrix.coffzy, matrix.coffzz);
            Angle yawB = Angle.Atan2 (-matrix.coffyx, -matrix.coffxx);
            Angle rollB = Angle.Atan2 (-matrix.coffzy, -matrix.coffzz);
            YPRAngles anglesA = new YPRAngles (yawA, pitchA, rollA);
            YPRAngles anglesB = new YPRAngles (yawB, pitchB, rollB);
            // On a tie the B solution is returned.
            if (anglesA.MaxAbsRadians () < anglesB.MaxAbsRadians ())
                return anglesA;
            return anglesB;
            }
        }
    }
