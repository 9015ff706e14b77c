/*
 * Declares a converter that maps a double to and from its base unit and exposes an expression
 * string, plus an enum of unit-library element kinds.
 */
using System.Resources;

namespace Bentley.Units.Core
    {
    public interface IUnitConverter
        {
        double FromBaseUnit(double adouble);
        double ToBaseUnit(double adouble);
        string ECExpressionString { get; }
        }

    public enum UnitsElementType
        {
        Unit,
        KindOfQuantity,
        Dimension
        }
    }
