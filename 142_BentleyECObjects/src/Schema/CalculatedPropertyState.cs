namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// State of a calculated property.
    /// </summary>
    public enum CalculatedPropertyState
        {
        /// <summary>
        /// Not calculated yet.
        /// </summary>
        NotCalculatedYet = 0,

        /// <summary>
        /// Calculated.
        /// </summary>
        Calculated = 1,

        /// <summary>
        /// Calculation failed.
        /// </summary>
        FailedToCalculate = 2,

        /// <summary>
        /// Not to be calculated.
        /// </summary>
        DoNotCalculate = 3,

        /// <summary>
        /// Only a default value was assigned; a later calculation may still replace it.
        /// </summary>
        CalculatedDefaultValueAssigned = 4,

        /// <summary>
        /// The names the calculated values of the other copies use for the states above.
        /// </summary>
        NotCalculated = NotCalculatedYet,
        /// <summary>Same as <see cref="NotCalculatedYet"/>.</summary>
        Uninitialized = NotCalculatedYet,
        /// <summary>Same as <see cref="Calculated"/>.</summary>
        HadValidCalculatedValue = Calculated,
        /// <summary>Same as <see cref="FailedToCalculate"/>.</summary>
        CalculationFailedOnce = FailedToCalculate,
        }
    }
