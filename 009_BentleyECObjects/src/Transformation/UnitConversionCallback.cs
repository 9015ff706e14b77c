using Bentley.ECObjects.Units;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Allows the source and target units of a conversion to be replaced.
    /// </summary>
    /// <param name="sourceUnit">The original source unit.</param>
    /// <param name="targetUnit">The original target unit.</param>
    /// <param name="newSourceUnit">The source unit to use instead.</param>
    /// <param name="newTargetUnit">The target unit to use instead.</param>
    /// <returns><c>true</c> if the new units should be used; otherwise <c>false</c>.</returns>
    public delegate bool UnitConversionCallback(Unit sourceUnit, Unit targetUnit, out Unit newSourceUnit, out Unit newTargetUnit);
    }
