using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// The status of an operation relating to parameters.
    /// </summary>
    /// <see cref="Parameter"/>
    /// <see cref="ParameterSet.AddParameter"/>
    public enum ParameterStatus : int
    {
        /// <summary>
        /// Operation successful.
        /// </summary>
        Success = 0x00,
        /// <summary>
        /// A parameter with that name already exists.
        /// </summary>
        DuplicateName = 0x01,
        /// <summary>
        /// A parameter with that name cannot be created.
        /// </summary>
        InvalidName = 0x02,
        /// <summary>
        /// The definition used to create a parameter is invalid.
        /// </summary>
        InvalidParameterDefinition = 0x03,
        /// <summary>
        /// Parameter not found.
        /// </summary>
        ParameterNotFound = 0x04,
        /// <summary>
        /// The desired operation cannot be performed on this domain parameter.
        /// </summary>
        OperationInvalidForDomainParameter = 0x05,
        /// <summary>
        /// The definition is valid but the values used to definie the parameter are not.
        /// </summary>
        InvalidParameterValues = 0x06,
        /// <summary>
        /// Constraints not found.
        /// </summary>
        ParameterSetNotFound = 0x07,
        /// <summary>
        /// An invalid value was specified for a <see cref="CellelementParameter"/>.
        /// </summary>
        InvalidCellDefinition = 0x08,
        /// <summary>
        /// The types of the values do not match.
        /// </summary>
        MismatchedTypes = 0x09,
        /// <summary>
        /// The cell that contained this parameter requested its own definition.
        /// </summary>
        RecursiveCellDefinition = 0x0B,
        /// <summary>
        /// A general error occurred.
        /// </summary>
        Error = unchecked((int)0x8000)
    }
}
