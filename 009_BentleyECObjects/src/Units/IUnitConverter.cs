using Bentley.Collections;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Instance.Standards;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Utility;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Implemented by classes that handle converting from one unit to another.
    /// </summary>
    public interface IUnitConverter
        {
        /// <summary>
        /// Converts a value from base units to this unit type.
        /// </summary>
        double FromBaseUnit(double valueInBaseUnit);
        /// <summary>
        /// Converts a value from this unit type to base units.
        /// </summary>
        double ToBaseUnit(double valueInThisUnit);
        /// <summary>
        /// Gets the expression to use in an ECExpression.
        /// </summary>
        string ECExpressionString { get; }
        }
    }
