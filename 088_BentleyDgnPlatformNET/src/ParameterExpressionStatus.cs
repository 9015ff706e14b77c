/*
 * Expression result codes: 0 is success, and 1 to 13 each name a distinct failure.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Describes the status of a parameter expression.
    /// </summary>
    /// <see cref="ParameterExpression.Status" />
    /// <see cref="CellElement.UpdateParametricProperties"/>
    public enum ParameterExpressionStatus: int
    {
        /// <summary>
        /// Zero, the same as ParameterStatus.Success, so success compares equal across both enums.
        /// </summary>
        Success = 0,
        IncompatibleType = 1,
        IncompatibleUnits = 2,
        WrongNumberOfArguments = 3,
        DivisionByZero = 4,
        NullValue = 5,
        FailedToObtainParameterValue = 6,
        UnexpectedEndOfInput = 7,
        UnknownSymbol = 8,
        MismatchedDelimiters = 9,
        MaxArgumentCountExceeded = 10,
        FailedToParseValue = 11,
        CircularDependency = 12,
        FailedToAssignValue = 13,
        /// <summary>
        /// Takes its value from ParameterStatus.Error, 0x8000 (32768), so both enums report a
        /// general error with the same integer.
        /// </summary>
        Error = (int) ParameterStatus.Error
    }
}
