using Bentley.Logging;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The tolerance for comparing properties when determining the shadow entities that match entities in another view manager.
    /// </summary>
    internal struct ShadowPropertyTolerance
    {
        #region constructors
        /// <summary>
        /// Creates a new instance that has an absolute tolerance and no proportional tolerance.
        /// </summary>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance New(double absoluteTolerance)
        {
            // The proportional tolerance is passed as 0.0, so only the absolute tolerance applies.
            // Note the argument order: proportional first, absolute second, which is the reverse
            // of this overload's single parameter.
            return New(0.0, absoluteTolerance);
        }

        /// <summary>
        /// Creates a new instance that has an absolute tolerance and proportional tolerance.
        /// </summary>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance New(double proportionalTolerance, double absoluteTolerance)
        {
            // Both null flags are false, so a null property here matches nothing, not even another
            // null. Use NewNullMatchesNull or NewNullMatchesAll when empty values should pair up.
            return new ShadowPropertyTolerance
            {
                m_absoluteTolerance = absoluteTolerance,
                m_proportionalTolerance = proportionalTolerance,
                m_nullMatchesNonNull = false,
                m_nullMatchesNull = false
            };
        }

        /// <summary>
        /// Creates a new instance that has an absolute tolerance and no proportional tolerance.
        /// In addition, null-valued properties will match any non-null property and any other null-valued property.  
        /// </summary>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance NewNullMatchesAll(double absoluteTolerance)
        {
            // Passes 0.0 as the proportional tolerance; argument order is proportional, then
            // absolute.
            return NewNullMatchesAll(0.0, absoluteTolerance);
        }

        /// <summary>
        /// Creates a new instance that has an absolute tolerance and proportional tolerance.
        /// In addition, null-valued properties will match any non-null property and any other null-valued property.  
        /// </summary>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance NewNullMatchesAll(double proportionalTolerance, double absoluteTolerance)
        {
            // Both null flags are set because a null that matches any non-null value would be
            // inconsistent if it failed to match another null.
            return new ShadowPropertyTolerance
            {
                m_absoluteTolerance = absoluteTolerance,
                m_proportionalTolerance = proportionalTolerance,
                m_nullMatchesNonNull = true,
                m_nullMatchesNull = true
            };
        }

        /// <summary>
        /// Creates a new instance that has an absolute tolerance and no proportional tolerance.
        /// However, null-valued properties will only match other properties that are null.   
        /// </summary>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance NewNullMatchesNull(double absoluteTolerance)
        {
            // Passes 0.0 as the proportional tolerance; argument order is proportional, then
            // absolute.
            return NewNullMatchesNull(0.0, absoluteTolerance);
        }

        /// <summary>
        /// Creates a new instance that has an absolute tolerance and proportional tolerance.
        /// However, null-valued properties will only match other properties that are null.   
        /// </summary>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>A new ShadowPropertyTolerance object.</returns>
        public static ShadowPropertyTolerance NewNullMatchesNull(double proportionalTolerance, double absoluteTolerance)
        {
            // Null may match only null here; the non-null flag stays false, so a null value never
            // pairs with a set value under this tolerance.
            return new ShadowPropertyTolerance
            {
                m_absoluteTolerance = absoluteTolerance,
                m_proportionalTolerance = proportionalTolerance,
                m_nullMatchesNonNull = false,
                m_nullMatchesNull = true
            };
        }
        #endregion // constructors


        #region state
        /// <summary>
        /// A value indicating whether null values match with non-null values.
        /// </summary>
        bool m_nullMatchesNonNull;

        /// <summary>
        /// A value indicating whether null values match with other null values.
        /// </summary>
        bool m_nullMatchesNull;

        /// <summary>
        /// Gets the absolute tolerance.
        /// </summary>
        /// <value>The absolute tolerance.</value>
        public double AbsoluteTolerance
        {
            // The factory methods store this value without checking it, so a negative or NaN
            // tolerance is kept as given.
            get { return m_absoluteTolerance; }
        }

        /// <summary>
        /// The absolute tolerance.
        /// </summary>
        double m_absoluteTolerance;

        /// <summary>
        /// Gets the proportional tolerance.
        /// </summary>
        /// <value>The proportional tolerance.</value>
        public double ProportionalTolerance
        {
            // Zero unless set through a two-argument factory method. A default-constructed struct
            // also yields zero for both tolerances and false for both null flags, the same as
            // New(0.0, 0.0).
            get { return m_proportionalTolerance; }
        }

        /// <summary>
        /// The proportional tolerance.
        /// </summary>
        double m_proportionalTolerance;

        /// <summary>
        /// Gets a value indicating whether null-valued properties will match any non-null property.
        /// </summary>
        /// <value>Whether null matches non-null.</value>
        public bool NullMatchesNonNull
        {
            // Only NewNullMatchesAll sets this to true, and it always sets NullMatchesNull to true
            // with it.
            get { return m_nullMatchesNonNull; }
        }

        /// <summary>
        /// Gets a value indicating whether null-valued properties will match other null-valued properties.
        /// </summary>
        /// <value>Whether null matches null.</value>
        public bool NullMatchesNull
        {
            get { return m_nullMatchesNull; }
        }
        #endregion // state
    }
}
