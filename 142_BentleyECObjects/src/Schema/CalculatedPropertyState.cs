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
        DoNotCalculate = 3
        }
    }
