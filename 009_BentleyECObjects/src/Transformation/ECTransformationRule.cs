using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// When it is necessary to also copy calculated properties in addition to the ones supplied by
    /// the transformation rules, this enum can be set to specify which kind of calculated
    /// properties should be copied.
    /// </summary>
    [Flags]
    public enum CalculatedECPropertyCopyOptions
        {
        /// <summary>
        /// Copy no calculated properties
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Copy the calculated property if its value was set by transformation rules
        /// </summary>
        CopyIfDefaultValue = 0x01,
        /// <summary>
        /// Copy the calculated property if it has Use Last Value On Failure set
        /// </summary>
        CopyIfUseLastValueOnFailure = 0x02,
        /// <summary>
        /// Copy the calculated property if it has a Parser Expression
        /// </summary>
        CopyIfParserExpressionExists = 0x04,
        /// <summary>
        /// Copy the calculated property if it has UseForPreviousValue set
        /// </summary>
        CopyIfHasUseForPreviousValue = CopyIfDefaultValue|CopyIfUseLastValueOnFailure,
        /// <summary>
        /// Copy the calculated property if it can be set
        /// </summary>
        CopyIfCanBeSet = CopyIfHasUseForPreviousValue|CopyIfParserExpressionExists
        }

    /// <summary>
    /// The kind of change needed for a data type.
    /// </summary>
    public enum DataTypeChange
        {
        /// <summary>
        /// A custom transformation is needed.
        /// </summary>
        CustomTransform,
        /// <summary>
        /// A transformation is needed.
        /// </summary>
        Transform,
        /// <summary>
        /// A conversion is needed.
        /// </summary>
        Conversion,
        /// <summary>
        /// No change is needed.
        /// </summary>
        NoChange,
        CompatibleChange,
        }
    }
