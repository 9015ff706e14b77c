namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Implements a class to manage several tolerances.
    /// </summary>
    public class ToleranceManager
    {
        // System-wide default
        static private DInterval1d sDistanceToleranceRange = new DInterval1d(1.0e-15, 1.0e-4);
        /// <summary>
        /// Fraction tolerance is clamped to this range in the FractionTolerance setter, so callers
        /// can never widen the 0..1 acceptance band by more than 1e-6 at each end.
        /// </summary>
        static private DInterval1d sFractionToleranceRange = new DInterval1d(1.0e-15, 1.0e-6);
        private double mDistanceTolerance;
        private double mFractionTolerance;
        private DInterval1d mTolerancedFractionInterval;
        /// <summary>
        /// Lazily created on first read of Default; not guarded by a lock, so concurrent first
        /// reads may each build an instance.
        /// </summary>
        static ToleranceManager mDefaultToleranceManager = null;

        /// <summary>
        /// Simple property getter and setter for ToleranceManager class.
        /// </summary>
        public static ToleranceManager Default
        {
            get
            {
                // Assigning null to Default means the next read creates a fresh instance with the
                // constructor defaults.
                if (mDefaultToleranceManager == null) { mDefaultToleranceManager = new ToleranceManager(); }
                return mDefaultToleranceManager;
            }
            set{mDefaultToleranceManager=value;}
        }
        /// <summary>
        /// Initializes the ToleranceManager instance.
        /// </summary>
        public ToleranceManager()
        {
            // Assigned through the properties, not the fields, so the range clamp runs and
            // mTolerancedFractionInterval is built; 1e-10 and 1e-12 both lie inside their ranges.
            DistanceTolerance = 1.0e-10;
            FractionTolerance = 1.0e-12;
        }
        #region DistanceTolerance
        /// <summary>
        /// Property to get and set mDistanceTolerance value.
        /// </summary>
        public double DistanceTolerance
        {
            // restricts input value to certain min and max values.
            get { return mDistanceTolerance; }
            // Out-of-range values are clamped, not rejected: setting 1.0 stores 1.0e-4, and
            // setting 0 or a negative stores 1.0e-15.
            set { mDistanceTolerance = sDistanceToleranceRange.Restrict(value); }
        }
        /// <summary>
        /// Property that return square of mDistanceTolerance value.
        /// </summary>
        public double DistanceToleranceSquared {get {return mDistanceTolerance * mDistanceTolerance;}}
        /************************************************************************
         * @group "Tolerances" 
         * Return -1 if the number is negative by more than "distance" tolerance
         * Return +1 if the number is positive by more than "distance" tolerance
         * Return 0 if the number is within "distance" tolerance
         * @param a INPUT The number.
         * @indexAll tolerance @eh SignOfTolerancedDistance
         ***********************************************************************/
        /// <summary>
        /// Return -1 if the number is negative by more than "distance" tolerance; 1 if positive by more than distance tolerance and 0 otherwise
        /// </summary>
        /// <param name="a">The number.</param>
        /// <returns>Integer indicating sign</returns>
        public int SignOfTolerancedDistance(double a)
        {
            // Strict comparisons, so a value exactly equal to plus or minus the tolerance counts
            // as zero.
            if (a < -mDistanceTolerance)
                return -1;
            if (a > mDistanceTolerance)
                return 1;
            return 0;
        }
        #endregion DistanceTolerance
        #region FractionTolerance
        /// <summary>
        /// Property to get and set mFractionTolerance value.
        /// </summary>
        public double FractionTolerance
        {
            // restricts input value to certain min and max values 
            // and also calculates tolerated limits as mTolerancedFractionInterval value.
            get { return mFractionTolerance; }
            set
            {
                // The interval must be rebuilt whenever the tolerance changes; the validity checks
                // read only the interval. With 1e-12 it spans -1e-12 to 1 + 1e-12.
                mFractionTolerance = sFractionToleranceRange.Restrict(value);
                mTolerancedFractionInterval = new DInterval1d(-mFractionTolerance, 1.0 + mFractionTolerance);
            }
        }
        /// <summary>
        /// Return true if the input fraction is valid.
        /// </summary>
        /// <param name="fraction">Fraction to check.</param>
        /// <param name="code">Flag for extension or no extension.</param>
        /// <returns>True if the fraction is within the toleranced (possibly extended) interval.</returns>
        public bool ValidFraction(double fraction, ParameterExtensionCode code)
        {
            // Extension handling is delegated to the interval, so the code decides which side, if
            // any, may run past 0 or 1.
            return mTolerancedFractionInterval.ExtensionContains(fraction, code);
        }
        /// <summary>
        /// Check if the given interval is valid.
        /// </summary>
        /// <param name="fraction0">First fraction.</param>
        /// <param name="fraction1">Second fraction.</param>
        /// <param name="code">Flag for extension or no extension.</param>
        /// <returns>True if the input fraction interval is valid.</returns>
        public bool ValidFractionInterval(double fraction0, double fraction1, ParameterExtensionCode code)
        {
            return mTolerancedFractionInterval.ExtensionOverlaps(fraction0, fraction1, code);
        }
        /// <summary>
        /// Return a copy of the overall allowable range, extended if requested.
        /// </summary>
        /// <param name="code">Flag for extension or no extension.</param>
        /// <returns>The allowable fraction interval.</returns>
        public DInterval1d ExtendedFractionInterval(ParameterExtensionCode code)
        {
            // Built from the toleranced interval, so even without extension its ends lie slightly
            // outside 0 and 1.
            return mTolerancedFractionInterval.Extend(code);
        }
        #endregion FractionTolerance
    }
}
