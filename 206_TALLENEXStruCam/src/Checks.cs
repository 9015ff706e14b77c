namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// Defines the <see cref="Checks" />.
    /// </summary>
    public static class Checks
    {
        #region Methods

        /// <summary>
        /// The TolEQ.
        /// </summary>
        /// <param name="value1">The value1<see cref="double"/>.</param>
        /// <param name="value2">The value2<see cref="double"/>.</param>
        /// <param name="tolerance">The tolerance<see cref="double"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TolEQ(double value1, double value2, double tolerance)
        {
            // Strict test: values exactly tolerance apart are not equal.
            if (Math.Abs(value1 - value2) < tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The TolGT.
        /// </summary>
        /// <param name="value">The value<see cref="double"/>.</param>
        /// <param name="maximumValue">The maximumValue<see cref="double"/>.</param>
        /// <param name="tolerance">The tolerance<see cref="double"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TolGT(double value, double maximumValue, double tolerance)
        {
            // True only when value exceeds maximumValue by more than tolerance, so TolGT(100.005,
            // 100, 0.01) is false.
            if (value > maximumValue + tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The TolLT.
        /// </summary>
        /// <param name="value">The value<see cref="double"/>.</param>
        /// <param name="maximumValue">The maximumValue<see cref="double"/>.</param>
        /// <param name="tolerance">The tolerance<see cref="double"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TolLT(double value, double maximumValue, double tolerance)
        {
            // True only when value is below maximumValue by more than tolerance.
            if (value < maximumValue - tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The TolLE.
        /// </summary>
        /// <param name="value">The value<see cref="double"/>.</param>
        /// <param name="maximumValue">The maximumValue<see cref="double"/>.</param>
        /// <param name="tolerance">The tolerance<see cref="double"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TolLE(double value, double maximumValue, double tolerance)
        {
            // True for anything below maximumValue plus tolerance, so TolLE(100.005, 100, 0.01) is
            // true. It is the opposite of TolGT except at exactly maximumValue + tolerance, where
            // both are false.
            if (value < maximumValue + tolerance)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
