using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// This takes care of posting warning messages.
    /// </summary>
    public interface IWarningListener : IDisposable
    {
        /// <summary>
        /// Take a warning message, generate the appropriate warning
        /// information and post the warning.
        /// </summary>
        /// <param name="code">The warning code.</param>
        /// <param name="nativeErrorCode">The native error code to use (driver
        /// specific).</param>
        /// <param name="message">The warning message.</param>
        void PostWarning(WarningCode code, int nativeErrorCode, string message);

        /// <summary>
        /// Take a warning message, generate the appropriate warning
        /// information and post the warning. This will also include the row
        /// and column number of the error, if appropriate. This will fill out
        /// the current row number and current column number for the error.
        /// </summary>
        /// <param name="code">The warning code.</param>
        /// <param name="nativeErrorCode">The native error code to use (driver
        /// specific).</param>
        /// <param name="message">The warning message.</param>
        /// <param name="rowNumber">The row number of the warning (0 indexed).
        /// Set to -1 to use the row number of the current row for the
        /// statement or -2 to omit the row number from the message.</param>
        /// <param name="columnNumber">The column number of the warning (0
        /// indexed). Set to -1 to use the column number of the current
        /// column for the statement or -2 to omit the column number from the
        /// message.</param>
        void PostWarning(WarningCode code, int nativeErrorCode, string message,
            int rowNumber, int columnNumber);
    }
}
