namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Define common definitions/limitures for Interpolation curves.
    /// </summary>
    public sealed class CurveEndCondition
        {
        /// <summary>
        /// Default end condition.
        /// </summary>
        public const int Default = 0;
        /// <summary>
        /// End condition that is tangent at end knots.
        /// </summary>
        public const int Tangent = 1;
        /// <summary>
        /// End condition that uses position to define tangents.
        /// </summary>
        public const int SlopeFrom3Points = -1;
        /// <summary>
        /// Periodic end condition.
        /// </summary>
        public const int Periodic = -2;
        /// <summary>
        /// Open end condition that skips first interior knot as first knot.
        /// </summary>
        public const int SkipKnotAtFirstInteriorPoint = -3;

    }

    /// <summary>
    /// Define common definitions/limitures for knot length parameterization.
    /// </summary>
    public sealed class CurveKnotCondition
        {
        /// <summary>
        /// Default knot distribution.
        /// </summary>
        public const int Default = 0;

        /// <summary>
        /// Unform knot distribution.
        /// </summary>
        public const int Uniform = 1;

        /// <summary>
        /// Chord length knot distribution.
        /// </summary>
        public const int ChordLength = 2;
        /// <summary>
        /// Centrepital knot  distribution.
        /// </summary>
        public const int Centrepital = 3;
        /// <summary>
        /// Alternate term for arc length distribution.
        /// </summary>
        public const int ArcLength = ChordLength;
    }

    }
