using System;
using System.Runtime.Serialization;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// DSIException contains the base class for all exceptions in the .NET Data Source Interface (DSI).
    /// </summary>
    [Serializable]
    public class DSIException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor with message parameter.
        /// </summary>
        /// <param name="message">Error message description.</param>
        public DSIException( ErrorCode errorCode, string message, int nativeErrorCode )
            : base( message )
        {
            // Row and column start as the "unknown" markers (-2), not the "no number" markers
            // (-1), so readers can tell "not determinable" apart from "not applicable".
            ErrorCode = errorCode;
            NativeErrorCode = nativeErrorCode;
            RowNumber = Constants.ROW_NUMBER_UNKNOWN;
            ColumnNumber = Constants.COLUMN_NUMBER_UNKNOWN;
        }

        /// <summary>
        /// Constructor with message, row number, and column number parameters.
        /// </summary>
        /// <param name="message">Error message description.</param>
        /// <param name="rowNumber">Indicates which row caused the exception.</param>
        /// <param name="columnNumber">Indicates which column caused the exception.</param>
        public DSIException( ErrorCode errorCode, string message, int nativeErrorCode, long rowNumber, long columnNumber )
            : base( message )
        {
            ErrorCode = errorCode;
            NativeErrorCode = nativeErrorCode;
            RowNumber = rowNumber;
            ColumnNumber = columnNumber;
        }

        /// <summary>
        /// Constructor with SerializationInfo and StreamingContext parameters.
        /// </summary>
        /// <param name="info">Serialized object data.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
        protected DSIException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            // The keys read here must match the ones written in GetObjectData; renaming either
            // side breaks deserializing exceptions already written.
            ColumnNumber = info.GetInt64( "ColumnNumber" );
            ErrorCode = (ErrorCode)info.GetValue( "ErrorCode", typeof( ErrorCode ) );
            NativeErrorCode = info.GetInt32( "NativeErrorCode" );
            RowNumber = info.GetInt64( "RowNumber" );
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Column number
        /// </summary>
        public long ColumnNumber { get; private set; }

        /// <summary>
        /// The error code that describes this exception
        /// </summary>
        public ErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// The native error code that describes this exception
        /// </summary>
        public int NativeErrorCode { get; private set; }

        /// <summary>
        /// Row number
        /// </summary>
        public long RowNumber { get; private set; }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Used for serialization.
        /// </summary>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // The null check comes before any AddValue so a null info fails at once rather than
            // partway through filling it.
            Utilities.NullCheck( "info", info );

            // These four members are added before the base call; the key names are the contract
            // with the serialization constructor.
            info.AddValue( "ColumnNumber", ColumnNumber );
            info.AddValue( "ErrorCode", ErrorCode, typeof( ErrorCode ) );
            info.AddValue( "NativeErrorCode", NativeErrorCode );
            info.AddValue( "RowNumber", RowNumber );

            // Finally, let the base class serialize the remaining members
            base.GetObjectData( info, context );
        }

        #endregion Public Methods
    }
}
