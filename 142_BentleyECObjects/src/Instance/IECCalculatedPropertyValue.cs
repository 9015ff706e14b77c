using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A property value that is calculated.
    /// </summary>
    public interface IECCalculatedPropertyValue : IECPropertyValue
        {
        /// <summary>
        /// Gets or sets the calculation state.
        /// </summary>
        CalculatedPropertyState State { get; set; }

        /// <summary>
        /// Calculates the value with the given evaluator.
        /// </summary>
        /// <param name="evaluator">The evaluator.</param>
        /// <returns>True if the value was calculated.</returns>
        bool Calculate (CalculatedECPropertyEvaluator evaluator);
        }
    }
