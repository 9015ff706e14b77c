using System;
using System.Linq;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Euler angles alpha, beta and gamma.
    /// </summary>
    public struct EulerAngles
        {
        private Angle m_alpha;
        private Angle m_beta;
        private Angle m_gamma;

        /// <summary>
        /// Construct from alpha, beta and gamma angles.
        /// </summary>
        public EulerAngles (Angle alpha, Angle beta, Angle gamma)
            {
            m_alpha = alpha;
            m_beta = beta;
            m_gamma = gamma;
            }

        /// <summary>
        /// Construct from angles in degrees.
        /// </summary>
        public static EulerAngles FromDegrees (double alpha, double beta, double gamma)
            {
            return new EulerAngles (Angle.FromDegrees (alpha), Angle.FromDegrees (beta), Angle.FromDegrees (gamma));
            }

        /// <summary>
        /// Construct from angles in radians.
        /// </summary>
        public static EulerAngles FromRadians (double alpha, double beta, double gamma)
            {
            return new EulerAngles (Angle.FromRadians (alpha), Angle.FromRadians (beta), Angle.FromRadians (gamma));
            }

        /// <summary>Alpha angle.</summary>
        public Angle Alpha
            {
            get { return m_alpha; }
            set { m_alpha = value; }
            }

        /// <summary>Beta angle.</summary>
        public Angle Beta
            {
            get { return m_beta; }
            set { m_beta = value; }
            }

        /// <summary>Gamma angle.</summary>
        public Angle Gamma
            {
            get { return m_gamma; }
            set { m_gamma = value; }
            }

        /// <summary>
        /// Largest absolute value of the three angles, in radians.
        /// </summary>
        public double MaxAbsRadians ()
            {
            return Math.Max (Math.Abs (m_alpha.Radians), Math.Max (Math.Abs (m_beta.Radians), Math.Abs (m_gamma.Radians)));
            }

        /// <summary>
        /// Compute the angles of a normalized rotation matrix.
        /// Of the two possible solutions, the one with the smaller largest angle is returned.
        /// </summary>
        public static EulerAngles FromNormalizedMatrix (DMatrix3d matrix)
            {
            // Sine magnitude of beta from the third column, so betaA lies in 0 to pi.
            double xzyzMagnitude = Math.Sqrt (matrix.coffxz * matrix.coffxz + matrix.coffyz * matrix.coffyz);
            Angle betaA = Angle.Atan2 (xzyzMagnitude, matrix.coffzz);
            Angle betaB = -betaA;
            // Beta near 0 or pi: alpha and gamma are coupled, so gamma is fixed at zero.
            if (Math.Abs (xzyzMagnitude) < Geometry.SmallAngle)
                return new EulerAngles (Angle.Atan2 (matrix.coffyx, matrix.coffxx), betaA, Angle.Zero);

            Angle alphaA = Angle.Atan2 (matrix.coffxz, -matrix.coffyz);
            Angle gammaA = Angle.Atan2 (matrix.coffzx, matrix.coffzy);
            Angle alphaB = Angle.Atan2 (-matrix.coffxz, matrix.coffyz);
            Angle gammaB = Angle.Atan2 (-matrix.coffzx, -matrix.coffzy);
            EulerAngles anglesA = new EulerAngles (alphaA, betaA, gammaA);
            EulerAngles anglesB = new EulerAngles (alphaB, betaB, gammaB);
            // On a tie the B solution is returned.
            if (anglesA.MaxAbsRadians () < anglesB.MaxAbsRadians ())
                return anglesA;
            return anglesB;
            }
        }
    }
