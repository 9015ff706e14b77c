/*
 * Carries one warning's native code and message, optionally with row and column numbers, to
 * handlers of RenbeviaConnection.Warning.
 */
using System;
using System.ComponentModel;

namespace Renbevia.Net
{
    public sealed class RenbeviaWarningEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves ColumnNumber and RowNumber at 0. The DefaultValue(-1) attributes inform designers
        /// and serializers only and never set the stored value.
        /// </summary>
        internal RenbeviaWarningEventArgs(Int32 nativeError, String message)
        {
            this.Message = message;
            this.NativeError = nativeError;
        }

        internal RenbeviaWarningEventArgs(Int32 nativeError, String message,
                                       Int64 rowNumber, Int64 columnNumber)
        {
            this.Message = message;
            this.NativeError = nativeError;
            this.ColumnNumber = columnNumber;
            this.RowNumber = rowNumber;
        }

        [DefaultValue(-1)]
        public Int64 ColumnNumber { get; private set; }

        public String Message { get; private set; }

        public Int32 NativeError { get; private set; }

        [DefaultValue(-1)]
        public Int64 RowNumber { get; private set; }
    }
}
