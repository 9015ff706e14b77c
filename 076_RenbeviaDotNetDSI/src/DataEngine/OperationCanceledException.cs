using System;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// OperationCanceledException class contains exception information for the Statement.cancel method.
    /// </summary>
    public class OperationCanceledException : DSIException
    {
        /// <summary>
        /// The message resource is parsed twice, once for its text and once for its numeric key,
        /// which becomes the native error code.
        /// </summary>
        public OperationCanceledException()
            : base( ErrorCode.DIAG_OPER_CANCELED, ExceptionBuilder.ExtractMessage( Properties.Resources.OPERATION_CANCELED ).Value, ExceptionBuilder.ExtractMessage( Properties.Resources.OPERATION_CANCELED ).Key )

        {
        }
    }
}
