/*
 * View group result codes: zero is success, and the failures run without gaps from 0x01C001 to
 * 0x01C011, seventeen codes in all.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Describes the result of an operation performed on a <see cref="ViewGroup"/>.
    /// </summary>
    public enum ViewGroupStatus : int
    {
        /// <summary>
        /// Only zero is success, so test for equality with Success rather than by sign or range.
        /// </summary>
        Success = 0x00,
        NameTooShort = 0x01C001,
        NameTooLong = 0x01C002,
        NameNotUnique = 0x01C003,
        NameIllegalCharacter = 0x01C004,
        OwningDgnFileUnknown = 0x01C005,
        WrongFile = 0x01C006,
        CannotCreateElement = 0x01C007,
        CannotWriteToFile = 0x01C008,
        TransientNotSaved = 0x01C009,
        CannotDeleteFromFile = 0x01C00A,
        NotInCollection = 0x01C00B,
        ActivateRejected = 0x01C00C,
        NoReplacementActiveFound = 0x01C00D,
        CannotSetElementId = 0x01C00E,
        BadArgument = 0x01C00F,
        ViewGroupNotFound = 0x01C010,
        /// <summary>
        /// The last code is 0x01C011; because the run has no gaps, subtracting 0x01C000 from any
        /// failure code gives 1 to 17.
        /// </summary>
        OpenViewNotFound = 0x01C011
    } ;
}
